/*
 * Initialization stages, from nothing inited through first and second.
 */
namespace ToolBox.Comp
{
	public enum InitState {
		NothingInited = 0,
		FirstInited = 1,
		SecondInited = 2,
	}
}
