/*
 * A switch the player opens by touching it from the side opposite gravity while the level is
 * running. Opening gives each gathered child the target sprite and an effect. It then either turns
 * the child into a looping animated coin trigger or, when blocktocoin is off, turns an untriggered
 * coin back into a solid block. Afterwards the switch shows openState, which makes every later
 * attempt return early.
 */
using UnityEngine;

public class Kaiguan2 : MonoBehaviour
{

	CharacterBehavior panda;
	Transform[] children;
    public Sprite target;
    public bool blocktocoin = false;
	public Sprite openState;
	Sprite recover;

	public Sprite[] sps;
	GenerateCell gene;
	SpriteRenderer render;
    // Use this for initialization
	void Start()
    {
		gene = Camera.main.GetComponent<GenerateCell> ();
		render = GetComponent<SpriteRenderer> ();
		panda = PersistentSingleton<GameManager>.Instance.Player;
        if (transform.childCount > 1)
        {
            children = new Transform[transform.childCount - 1];
            int j = 0;
            for (int i = 0; i < transform.childCount; i++)
            {
                if (transform.GetChild(i).name != "template")
                {
                    children[j] = transform.GetChild(i);
                    j++;
                }
            }
        }
    }

	private void OnCollisionEnter2D(Collision2D collision)
	{
		// Solid collisions take the same path and checks as trigger contacts.
		OnTriggerEnter2D (collision.collider);
	}

    private void OnTriggerEnter2D(Collider2D collider)
    {
		if (render.sprite == openState || children == null)
		    return;			
		if (collider.tag != "Player")
			return;	
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
			return;
		CharacterBehavior ch = collider.GetComponent<CharacterBehavior> ();
		if (ch == null)
			return;
			float disX = collider.transform.position.x - transform.position.x;
		// Passes only when the player is at least 0.6 below the switch, or above it with
		// GravityConfuse, and within 0.75 sideways; for example, switch y 2 and player y 1 give 1,
		// which opens.
		if ((-collider.transform.position.y + transform.position.y) * (ch.GravityConfuse ? -1 : 1) < 0.6f || Mathf.Abs(disX) > 0.75f)
			return;
			
				OpenKaiguan ();
    }

	public void OpenKaiguan()
	{

		// Public, so it repeats the open check; a second call does nothing.
		if (render.sprite == openState || children == null)
			return;
		
		PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_kaiguan");
            for (int i = 0; i < children.Length; i++)
            {
				children[i].GetComponent<SpriteRenderer> ().sprite = target;
				PersistentSingleton<GameManager>.Instance.PlayEffect(1, children[i].position, Quaternion.identity);
				if (blocktocoin) {
					children [i].gameObject.layer = 0;
					children [i].gameObject.AddComponent<Coin> ();
					children [i].gameObject.transform.DestroyChildren ();
					Destroy (children [i].gameObject.GetComponent<BoxCollider2D> ());
					children [i].gameObject.AddComponent<CircleCollider2D> ().isTrigger = true;
					children [i].gameObject.AddComponent<SpriteAnim> ().image = children [i].GetComponent<SpriteRenderer> ();
					SpriteAnim sa = children [i].gameObject.GetComponent<SpriteAnim> ();
					sa.MaxFrame = sps.Length;
					sa.autoStart = true;
					sa.playSpeed = 0.1f;
					sa.playStyle = AnimPalyStyle.Loop;
					sa.m_sprites = sps;
					// Turning the new component off and on makes Unity run its OnDisable and then
					// OnEnable with these settings.
					sa.started = false;
					sa.enabled = false;
					sa.enabled = true;
						
				} else if (!children [i].gameObject.GetComponent<Coin> ().IsTrigger ()) {
					Destroy (children [i].gameObject.GetComponent<Coin> ());
			children [i].gameObject.layer = 8;
					Destroy (children [i].gameObject.GetComponent<CircleCollider2D> ());
					children [i].gameObject.AddComponent<BoxCollider2D> ();
					if (children [i].gameObject.GetComponent<SpriteAnim> () != null) {
						Destroy (children [i].gameObject.GetComponent<SpriteAnim> ());
					}
				}
            }
		recover = transform.GetComponent<SpriteRenderer> ().sprite;
        transform.GetComponent<SpriteRenderer>().sprite = openState;
	}
}
