/// <summary>
/// Stack entry naming, by UIType, which view ContextManager shows.
/// </summary>
public class BaseContext
{
    public BaseContext(UIType viewType)
    {
        this.ViewType = viewType;
    }

    public UIType ViewType { get; private set; }
}
