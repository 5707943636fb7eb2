/*
 * Holds no fields of its own and only passes UIType.StartMenu to BaseContext.
 */
using UnityEngine;

public class UIStartContext : BaseContext
{
	public UIStartContext() : base(UIType.StartMenu)
    {
	}
}
