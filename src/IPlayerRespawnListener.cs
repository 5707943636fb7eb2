/// <summary>
/// Callback for objects told a player respawned at a given checkpoint.
/// </summary>
public interface IPlayerRespawnListener {
	void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player);
}
