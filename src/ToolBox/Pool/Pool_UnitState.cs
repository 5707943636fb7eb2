namespace ToolBox.Pool
{
	/// <summary>
	/// Whether a pooled unit is free (Idle) or in use (Work).
	/// </summary>
	public class Pool_UnitState {
		public Pool_Type InPool = Pool_Type.Idle;
	}
}
