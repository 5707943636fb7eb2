/*
 * Fires once: the first time a Player-tagged collider enters, it scans every MasterLogic in the
 * scene for the one nearest the player and calls its ShowText.
 */
using UnityEngine;
using UnityEngine.Events;


public class NpcCheck : MonoBehaviour {
	bool valid = true;

	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		if (collider.tag != "Player" || !valid)
			return;

		valid = false;

		MasterLogic[] allMasters = FindObjectsOfType<MasterLogic>();
		float nearestDistance = 10000000;
		MasterLogic nearestMaster = null;
		Vector3 playerPos = collider.transform.position;
		foreach (MasterLogic master in allMasters) {
			if (Vector3.Distance(playerPos, master.transform.position) < nearestDistance) {
				nearestDistance = Vector3.Distance(playerPos, master.transform.position);
				nearestMaster = master;
			}
		}

		// Stays null when no MasterLogic lies within the starting distance.
		if (nearestMaster) {
			nearestMaster.ShowText();
		}
	}
}
