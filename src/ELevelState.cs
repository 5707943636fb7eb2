/// <summary>
/// Level states; cannonballs and cast projectiles survive only in E_LEVEL_S_RUNING.
/// </summary>
public enum ELevelState {
	E_LEVEL_S_EDIT = 0,
	E_LEVEL_S_RUNING,
	E_LEVEL_S_DEATH,
	E_LEVEL_S_SUCCEED,
	E_LEVEL_S_FAILED,
	E_LEVEL_S_PAUSE,
	E_LEVEL_S_REVIVE,//复活
}
