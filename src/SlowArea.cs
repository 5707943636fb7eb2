using UnityEngine;

/// <summary>
/// A zone that slows falling and can hurt the player while it stays low in it.
/// </summary>
public class SlowArea : MonoBehaviour
{
    public float SlowRate = 0.3f;
    public int Damage;

    protected BoxCollider2D _boxCollider2d;
    private AgentController controller;
    private CharacterBehavior player;
    private CanTakeDamage takeDamage;
    // Use this for initialization
    void Start()
    {
        _boxCollider2d = this.transform.GetComponent<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (controller != null)
        {
            controller.SlowFall(new Vector2(0, SlowRate));
        }
    }

    /// <summary>
    /// When something enters the trigger, we check if we're supposed to do something with it
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Colliders with "DropHurt" in the name pass through without being tracked.
        if (collider.name.Contains("DropHurt"))
            return;
        // Only the player is tracked, so another collider entering leaves it as it is.
        if (collider.tag != "Player")
            return;
        controller = collider.GetComponent<AgentController>();
        if ((controller == null) || (collider.tag != "Player"))
        {
            return;
        }

        player = collider.GetComponent<CharacterBehavior>();
        takeDamage = controller.GetComponent<CanTakeDamage>();
        // Wall clinging is set here and on every stay so the player can hold on inside the zone.
        player.BehaviorState.WallClinging = true;
    }

    public virtual void OnTriggerStay2D(Collider2D collider)
    {
        if (controller == null ||collider.tag != "Player")        {            return;        }
        player.BehaviorState.WallClinging = true;
        if (controller != null && Damage > 0)
        {
            // Damage is dealt every physics step while the player's bottom is at or below the
            // zone's centre.
            if (controller.BottomPosition.y <= transform.position.y)
            {
                takeDamage.TakeDamage(Damage, gameObject);
                if (player.Health <= 0)
                    player.GetComponent<SpriteRenderer>().sortingOrder = 1;
            }
        }
    }

    /// <summary>
    /// When something exits the trigger, we check if we're supposed to do something with it
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerExit2D(Collider2D collider)
    {
        if (controller == null || collider.tag != "Player")    {  return;     }
        player.BehaviorState.WallClinging = false;
        // if the agent is one of our registered controllers, we make him stop being slowed
        if (controller != null)
        {
            // Sending zero ends the slow fall before the reference is dropped.
            controller.SlowFall(Vector2.zero);
            controller = null;
        }
    }
}
