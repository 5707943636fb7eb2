/*
 * Carries a pop-up dialog's title, content and button label plus an optional bool callback, under
 * the PopDialog UI type.
 */
using System;
using UnityEngine;

public class UIPopDialogContext:BaseContext
{
    public string TxtTitle;
    public string TxtContent;
    public string TxtButton;
    public Action<bool> OnCallback;

    public UIPopDialogContext(string title,string content,string button,Action<bool> callback=null) :base(UIType.PopDialog)
    {
        TxtTitle = title;
        TxtContent = content;
        TxtButton = button;
        OnCallback = callback;
    }
}
