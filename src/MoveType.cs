/// <summary>
/// Movement choices: none, up or down.
/// </summary>
public enum MoveType {
	E_MOVE_NONE,
	E_MOVE_UP,
	E_MOVE_DOWN
}
