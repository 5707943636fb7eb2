/*
 * Reacts to 2D collisions based on the tags of this object and of the other collider. Boxes fly
 * away, and a head empties hiding spots one child at a time and breaks fragile pieces into
 * particles. A foot touching bamboo freezes the game, and save points record a respawn position.
 */
using UnityEngine;

public class CollisionDetector : MonoBehaviour
{
	
	public GameObject particle;

	public Sprite empty;
	void OnCollisionEnter2D(Collision2D collision)

	{
		AgentTools.DebugLogTime (transform.tag);
		AgentTools.DebugLogTime (collision.collider.tag);

		if (collision.collider.tag == "Box") {
				
				collision.collider.GetComponent<GoldFly> ().FlyAway ();
				
		}
		
		if (transform.tag == "Head" && collision.collider.tag == "Hide") {
				
				if (collision.collider.transform.childCount > 0) {
						collision.collider.transform.GetChild (0).GetComponent<GoldFly> ().FlyAway ();
						// The child count is read after FlyAway; at 1 the spot switches to the
						// empty sprite.
						if(collision.collider.transform.childCount == 1)
				collision.collider.GetComponent<SpriteRenderer>().sprite=empty;
				}
		}
		
		if (transform.tag == "Head" && collision.collider.tag == "Frac") {
				Instantiate (particle, collision.collider.transform.position, Quaternion.identity);
				Destroy (collision.collider.gameObject);
		}
		
		if (transform.tag == "Foot" && collision.collider.tag == "Bamboo") {
				
				// A time scale of zero stops physics and all scaled time.
				Time.timeScale = 0;
		}
		if (collision.collider.tag == "Damage") {
			
		}
		if (collision.collider.tag == "Blood") {
			
		}

		if (transform.tag == "Head" && collision.collider.tag == "Up") {
			
		}	
		
		if (collision.collider.tag == "Save") {
			
				Singleton<CacheHandler>.Instance ().vivePos = collision.collider.transform.position;
				Destroy (collision.collider.gameObject);
		}
		
		
		
	}
	void OnCollisionStay2D (Collision2D collision)
	{
		
		
	}

}
