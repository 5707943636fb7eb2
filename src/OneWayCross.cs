/*
 * While the level is running, turns the box collider solid once the player's agent leaves it, so
 * it is crossed only one way.
 */
using UnityEngine;

public class OneWayCross : MonoBehaviour {
	BoxCollider2D _box;
	// Use this for initialization
	void Start () {
		_box = GetComponent<BoxCollider2D>();
	}
	
	void OnTriggerEnter2D(Collider2D collision) {
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
			return;
	}

	void OnTriggerExit2D(Collider2D collision) {
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
			return;
		
		AgentController agent = collision.gameObject.GetComponent<AgentController>();
		if (agent == null || agent.tag != "Player")
			return;
		// Nothing here restores the trigger.
		_box.isTrigger = false;
	}
}
