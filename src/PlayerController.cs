/*
 * Drives the Player-tagged rigidbody from pointer events. A press starts horizontal motion at
 * speed 2 toward the facing side. Holding adds 2 per second while the magnitude is under 5. Jump
 * pushes up with a force.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour {
    float initialHorSpeed = 2f;
    float horSpeedRate = 2f;
    float maxHorSpeed = 5f;
    float curSpeed;
    Rigidbody2D playerRigid;
    public bool right;
    bool fingerDown;
    bool validHor;
    Animator playerAni;
	// Use this for initialization
	void Start () {
        if (playerRigid == null)
        {
            playerRigid = GameObject.FindGameObjectWithTag("Player").GetComponent<Rigidbody2D>();
            playerAni = GameObject.FindGameObjectWithTag("Player").GetComponent<Animator>();
            playerAni.SetBool("Grounded", true);
        }
	}
	
	// Update is called once per frame
	void Update () {
        // The cap is checked before adding, so speed can pass 5 by one frame's step.
        if (Mathf.Abs(curSpeed) < maxHorSpeed && validHor)
            curSpeed += horSpeedRate * Time.deltaTime * (right ? 1 : -1);
        // Velocity is set every frame even after release, because OnPointerUp only stops
        // acceleration and curSpeed keeps its last value.
        playerRigid.velocity = new Vector2 (curSpeed, playerRigid.velocity.y);
        AgentTools.DebugLogTime(curSpeed);
    }

    public void OnPointerDown (BaseEventData data) {
        curSpeed = initialHorSpeed * (right ? 1 : -1);
        fingerDown = true;
        validHor = true;
        playerAni.SetFloat("Speed", curSpeed);
    }

    public void OnPointerUp (BaseEventData data) {
        fingerDown = false;
        validHor = false;
    }

    public void Jump (BaseEventData data) {
        playerRigid.AddForce(new Vector2(0f, 500f));
    }
}
