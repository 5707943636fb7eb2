/*
 * Base for views that ContextManager drives. AnimateReplace waits for the number of seconds that
 * OnExit returns, and the default hooks do nothing and return zero.
 */
using UnityEngine;

public abstract class BaseView : MonoBehaviour
{
    public virtual float OnEnter(BaseContext context)
    {
        return 0f;
    }

    public virtual float OnExit(BaseContext context)
    {
        return 0f;
    }

    public virtual void OnPause(BaseContext context)
    {
    }

    public virtual void OnResume(BaseContext context)
    {
    }

    public void DestroySelf()
    {
        Destroy(gameObject);
    }
}
