/// <summary>
/// UI view identifiers; E_UI_NONE is -1 and the rest count up from 0.
/// </summary>
public enum UIViewType {
	E_UI_NONE = -1,
	E_UI_START = 0,
	E_UI_GAME,
	E_UI_LOADING,
	E_UI_EDITE,
	E_UI_GAMEOVER,
	E_UI_GAMEREDAY,
}
