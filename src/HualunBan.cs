/*
 * Calls the parent's Hualun.StandOn on each physics step in which a Player-tagged body touching
 * this board is higher than it.
 */
using UnityEngine;

public class HualunBan : MonoBehaviour {
   
	Hualun _hualun;
    bool PlayerOn;
    Transform player;
    // Use this for initialization
    void Start () {
		_hualun = transform.parent.GetComponent<Hualun>();
	}

    private void OnCollisionStay2D(Collision2D collider)
    {
		Transform col = collider.collider.transform;
		if (col.tag == "Player") {
			if(col.position.y > transform.position.y)
				_hualun.StandOn ();
		}
	}
}
