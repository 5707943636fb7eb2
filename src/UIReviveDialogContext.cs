/*
 * Binds the revive dialog UI type to a context with no data.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class UIReviveDialogContext : BaseContext
{
    public UIReviveDialogContext() : base(UIType.ReviveDialog)
    {
    }
}
