/// <summary>
/// GameOverMenu context carrying IsSucceed, the outcome its view can read.
/// </summary>
public class UIGameOverContext : BaseContext
{
    public bool IsSucceed;
    public UIGameOverContext(bool bSucceed):
     base(UIType.GameOverMenu)
    {
        IsSucceed = bSucceed;
    }

}
