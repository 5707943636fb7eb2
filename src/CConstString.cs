/// <summary>
/// Holds three mutable static tip strings, each initialized to an empty string.
/// </summary>
public static class CConstString
{
    public static string Tips_BuySucceed = string.Empty;
    public static string Tips_BuyFailed = string.Empty;
    public static string Tips_FullPower = string.Empty;
}
