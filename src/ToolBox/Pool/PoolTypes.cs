/*
 * Pool slot states and the interface each pooled unit implements, including restore.
 */
namespace ToolBox.Pool
{
	public enum Pool_Type {
		Idle = 0,
		Work = 1,
	}

	public interface Pool_Unit {
		Pool_UnitState state();
		void setParentList(object parentList);
		void restore();
	}
}
