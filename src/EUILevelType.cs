/// <summary>
/// Two UI level kinds: stage is 0, level is 1.
/// </summary>
public enum EUILevelType {
	E_UILEVEL_STAGE = 0,
	E_UILEVEL_LEVEL = 1
}
