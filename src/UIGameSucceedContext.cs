/*
 * Context for the game succeed screen, built with UIType.GameSucceed.
 */
using UnityEngine;

public class UIGameSucceedContext : BaseContext
{
	public UIGameSucceedContext() : base(UIType.GameSucceed)
	{

	}
}
