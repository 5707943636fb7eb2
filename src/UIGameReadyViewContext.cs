/*
 * Context for the game ready menu, built with UIType.GameReadyMenu.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UIGameReadyViewContext : BaseContext
{
    public UIGameReadyViewContext() : base(UIType.GameReadyMenu)
    {

    }
}
