/*
 * Hides the object on any collision, restores it at its start position after 3 seconds, and pushes
 * a Player-tagged agent down.
 */
using UnityEngine;

public class PubuLogic : MonoBehaviour {
    Vector3 oldPos;
    void Start () {
        oldPos = transform.position;
    }

    void OnCollisionEnter2D(Collision2D collision) {
        gameObject.SetActive(false);
        Invoke("Show", 3f);
        AgentController agent = collision.collider.GetComponent<AgentController>();
        if (agent == null || collision.collider.tag != "Player") return;
        agent.SetVerticalForce(-10f);
    }

    void Show () {
        transform.position = oldPos;
        gameObject.SetActive(true);
    }
}
