using UnityEngine;

/// <summary>
/// Where the player is born and comes back. Touching it makes it the level's current one.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		// The player's own collider only: its DropHurt child carries no CharacterBehavior.
		if (!collider.CompareTag(PublicDefinition.COLL_TAG_PLAYER) || collider.GetComponent<CharacterBehavior>() == null)
			return;
		if (LevelManager.Instance.CurrentCheckPoint != this)
		{
			LevelManager.Instance.CurrentCheckPoint = this;
			AgentTools.DebugLogTime("checkpoint " + name);
		}
	}

	/// <summary>
	/// Puts the player here, then tells every IPlayerRespawnListener of the scene, inactive ones
	/// included (some reset only while inactive).
	/// </summary>
	public virtual void SpawnPlayer(CharacterBehavior player)
	{
		player.RespawnAt(transform);
		foreach (MonoBehaviour mb in FindObjectsOfType<MonoBehaviour>(true))
		{
			IPlayerRespawnListener listener = mb as IPlayerRespawnListener;
			if (listener != null && mb != null)
				listener.onPlayerRespawnInThisCheckpoint(this, player);
		}
	}
}
