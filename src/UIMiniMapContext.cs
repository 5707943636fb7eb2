/*
 * Context for the MiniView screen; passes only its UI type to the base.
 */
using UnityEngine;

public class UIMiniMapContext : BaseContext
{
    public UIMiniMapContext() : base(UIType.MiniView)
    {
    }
}
