/*
 * Drives an optional Animator through the view lifecycle: each of the four hooks fires a trigger
 * named after the hook when an Animator is assigned.
 */
using UnityEngine;

public abstract class AnimateView : BaseView
{
    [SerializeField]
    protected Animator _animator;

    public override float OnEnter(BaseContext context)
    {
        if (_animator)
        {
            _animator.SetTrigger("OnEnter");
        }

        // Returning zero makes ContextManager.AnimateReplace skip its wait, even while the exit
        // animation is still playing.
        return 0f;
    }

    public override float OnExit(BaseContext context)
    {
        if (_animator)
        {
            _animator.SetTrigger("OnExit");
        }

        return 0f;
    }

    public override void OnPause(BaseContext context)
    {
        if (_animator)
        {
            _animator.SetTrigger("OnPause");
        }
    }

    public override void OnResume(BaseContext context)
    {
        if (_animator)
        {
            _animator.SetTrigger("OnResume");
        }
    }
}
