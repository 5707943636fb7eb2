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
        // Replaces the player's current velocity with a straight upward 10.
        if (collider.tag != "Player")
            return;
        panda.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 10f);
    }

}
