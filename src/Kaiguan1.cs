/*
 * A touch switch whose Start gathers every child except the one named template, remembers their
 * positions and hides them unless the edit UI is open. The first Player trigger contact reveals
 * the children with an effect, saves the current sprite and shows openState, which makes later
 * contacts return early. RecoverState undoes this: the saved sprite returns, Box children regain
 * their colour, start position and collider, and Ground children are hidden again.
 */
using System.Collections;
using UnityEngine;

public class Kaiguan1 : MonoBehaviour
{

	CharacterBehavior panda;
	Transform[] children;
	public Sprite openState;
    private bool openy = false;
	Sprite recover;
	/// <summary>
	/// Start positions are stored in the same order as children, so index i matches in both.
	/// </summary>
	ArrayList posList = new ArrayList ();
    // Use this for initialization
    void Start()
    {
		panda = PersistentSingleton<GameManager>.Instance.Player;
        if (transform.childCount > 1)
        {
            // One slot fewer than the child count, because the template child is skipped.
            children = new Transform[transform.childCount - 1];
            int j = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name != "template")
                {
                    children[j] = transform.GetChild(i);
					posList.Add (children[j].position);
					// Hidden until the switch is touched, except while editing.
					children[j].gameObject.SetActive(PersistentSingleton<GameManager>.Instance.OpenEditUI);
                    j++;
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
		if (collider.tag != "Player")
            return;
        // An open switch is ignored until RecoverState swaps the sprite back.
        if (transform.GetComponent<SpriteRenderer>().sprite == openState)
            return;
		if (transform.childCount > 1)
        {
            for (int i = 0; i < children.Length; i++)
            {
                children[i].gameObject.SetActive(true);
				PersistentSingleton<GameManager>.Instance.PlayEffect(1, children[i].position, Quaternion.identity);
            }
        }
		recover = transform.GetComponent<SpriteRenderer> ().sprite;
        transform.GetComponent<SpriteRenderer>().sprite = openState;
        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_kaiguan");

    }
	public void RecoverState()
	{
		if (transform.GetComponent<SpriteRenderer> ().sprite == openState) {
			transform.GetComponent<SpriteRenderer> ().sprite = recover;
            if (transform.childCount > 1)
            {
                for (int i = 0; i < children.Length; i++)
                {
                    if (children[i].tag == "Box") {
                        children [i].GetComponent<SpriteRenderer> ().color= new Color(1, 1, 1, 1);
                        children [i].position = (Vector3)posList [i];
                        children [i].GetComponent<CircleCollider2D> ().enabled = true;
                    }
                    else if (children[i].tag == "Ground")
                        children[i].gameObject.SetActive(false);
				}
			}
		}
	}
}
