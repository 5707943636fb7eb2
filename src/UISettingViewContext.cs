/*
 * Binds the settings view UI type to a context with no data.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UISettingViewContext : BaseContext
{
    public UISettingViewContext()
        : base(UIType.SettingView)
    {
        
    }
}
