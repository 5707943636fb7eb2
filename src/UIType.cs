/// <summary>
/// A kind of UI view: Index picks its prefab in ContextManager.UIContextViews, Name names the instance.
/// </summary>
public class UIType
{
    public string Name { get; private set; }
    public int Index { get; private set; }

    /// <summary>
    /// The constructor is public, so other kinds can be made, and nothing here checks that a name
    /// or index is unique.
    /// </summary>
    public UIType(string name, int index)
    {
        Name = name;
        Index = index;
    }

    /// <summary>
    /// Returns Name, so a UIType prints as its name; for example, UIType.ShopMenu reads as
    /// ShopMenu.
    /// </summary>
    public override string ToString()
    {
        return Name;
    }

    /// <summary>
    /// These are the predefined kinds: the indices run from 0 to 10 with no gaps, and each Name
    /// matches its field name.
    /// </summary>
    public static readonly UIType StartMenu = new UIType("StartMenu", 0);
    public static readonly UIType GameReadyMenu = new UIType("GameReadyMenu", 1);
    public static readonly UIType GameOverMenu = new UIType("GameOverMenu", 2);
    public static readonly UIType GameSucceed = new UIType("GameSucceed", 3);
    public static readonly UIType MiniView = new UIType("MiniView", 4);
    public static readonly UIType PopDialog = new UIType("PopDialog", 5);
    public static readonly UIType RateDialog = new UIType("RateDialog", 6);
    public static readonly UIType ReviveDialog = new UIType("ReviveDialog", 7);
    public static readonly UIType SettingView = new UIType("SettingView", 8);
    public static readonly UIType ShopMenu = new UIType("ShopMenu", 9);
    public static readonly UIType StarEffect = new UIType("StarEffect", 10);
}
