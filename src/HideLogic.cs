using UnityEngine;

public class HideLogic : MonoBehaviour {

	Transform player;
	// Use this for initialization
	void Start () {
		// Depends on the spawned player keeping its default clone name; if no such object exists,
		// Find returns null and this line throws.
		player = GameObject.Find ("PlayerController(Clone)").transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Once the player is within 3 units the sprite goes fully transparent, and nothing here
		// ever restores it.
		if (Vector3.Distance (transform.position, player.position) < 3) {
			transform.GetComponent<SpriteRenderer> ().color=new Color(1,1,1,0);
				}
	}
}
