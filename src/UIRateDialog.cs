/*
 * Shows a rating prompt whose board scales in on entry. Each of its three button handlers leads to
 * the game-succeeded screen, pushed through the ContextManager singleton. Rating and refusing both
 * store the "RateMyGame" preference as 1; rating does so only when a MessageRecver is found. After
 * rating, the dialog stays up until the application regains focus, and only then moves on.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class UIRateDialogContext : BaseContext
{
    public UIRateDialogContext()
        : base(UIType.RateDialog)
    {

    }
}
public class UIRateDialog : AnimateView
{
    /// <summary>
    /// Set only by a successful RateGame and reset on each OnEnter; it gates the move on in
    /// OnApplicationFocus.
    /// </summary>
    bool clickRate = false;

    protected float AnimateIn()
    {
        // The fixed duration goes back to the caller as the enter time; nothing here passes it to
        // the animation call.
        float time = 0.3f;
        AgentTools.AnimateScaleIn(transform.Find("Image_board"), 0, 1);
        return time;
    }
    public override float OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        clickRate = false;
        return AnimateIn();
    }

    public override float OnExit(BaseContext context)
    {
        base.OnExit(context);
        gameObject.SetActive(false);

        return 0;
    }
    public override void OnPause(BaseContext context)
    {
    }

    public override void OnResume(BaseContext context)
    {
    }
    public void RateGame()
    {
        MessageRecver thisRecver = GameObject.FindObjectOfType<MessageRecver>();
        if (thisRecver)
        {
            clickRate = true;
            thisRecver.ToRate();
            PlayerPrefs.SetInt("RateMyGame", 1);
        }
    }
    void OnApplicationFocus(bool focusStatu)
    {
        // Ignores focus loss and any focus change that does not follow a rate tap.
        if (!clickRate || !focusStatu)
        {
            return;
        }
        gameObject.SetActive(false);
        PersistentSingleton<ContextManager>.Instance.Push(new UIGameSucceedContext());
    }
    /// <summary>
    /// Unlike the other two handlers, this one stores no preference.
    /// </summary>
    public void RateLater()
    {
        gameObject.SetActive(false);
        PersistentSingleton<ContextManager>.Instance.Push(new UIGameSucceedContext());
    }
    public void RefuseRate()
    {
        PlayerPrefs.SetInt("RateMyGame", 1);
        gameObject.SetActive(false);
        PersistentSingleton<ContextManager>.Instance.Push(new UIGameSucceedContext());
    }
}
