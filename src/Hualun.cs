/*
 * Grows the side of a two-part platform that is stood on and shrinks its sibling, so that after
 * each call their x scales sum to 7.5.
 */
using UnityEngine;

public class Hualun : MonoBehaviour {

	public void StandOn()
	{
		// Each call adds 0.03, capped at 6, so the sibling is left at 1.5 or more.
		float scalex = transform.localScale.x + 0.03f;
		if (scalex > 6) {
			scalex = 6;
		}

		transform.localScale = new Vector3 (scalex, 1, 1);
		if (transform.name == "l") {

			transform.parent.Find ("r").localScale = new Vector3 (7.5f - transform.localScale.x, 1, 1);
			// Board children get a y scale of 1 over their parent's x scale, so at x 6 the board
			// gets 1/6.
			transform.parent.Find ("r").Find ("rban").localScale = new Vector3 (1, 1/(7.5f - transform.localScale.x), 1);
			transform.Find ("lban").localScale = new Vector3 (1, 1 / transform.localScale.x, 1);
		} else {
			transform.parent.Find ("l").localScale = new Vector3 (7.5f - transform.localScale.x, 1, 1);
			transform.parent.Find ("l").Find ("lban").localScale = new Vector3 (1, 1 / (7.5f - transform.localScale.x), 1);
			transform.Find ("rban").localScale = new Vector3 (1, 1 / transform.localScale.x, 1);

		}
	}
}
