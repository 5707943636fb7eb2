using UnityEngine;

public class Spring : MonoBehaviour
{
    private SuperPandaCharacter panda;
    // Use this for initialization
    void Start()
    {
        panda = GameObject.FindGameObjectWithTag("Player").GetComponent<SuperPandaCharacter>();
    }
    void OnTriggerEnter2D(Collider2D collider)
    {
        // Replaces any current velocity with a straight upward 10, whatever touched the trigger.
        panda.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10f);
    }

}
