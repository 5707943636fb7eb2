/*
 * A bar trigger that lets a gliding character hang from it: entering from below while the current
 * player role is the glide role sets the grab state and stores the bar's height.
 */
using UnityEngine;
using UnityEngine.UI;
public class GrabBar : MonoBehaviour
{
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// Triggers the grab.
    /// </summary>
    /// <param name="collider">Collider.</param>
    void OnTriggerEnter2D(Collider2D collider)
    {
        CharacterBehavior controller = collider.GetComponent<CharacterBehavior>();

        if (controller != null)
        {
            if( controller.transform.position.y < this.transform.position.y
                && PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex == RoleType.E_ROLE_GLIDE)
            {//进入横梁的高度在横梁下方 则可以抓住
                controller.BehaviorState.GrabBaring = true;
                controller.GrabBarPosY = this.transform.position.y;
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        CharacterBehavior controller = collider.GetComponent<CharacterBehavior>();

        if (controller != null)
        {
            //exit grabbing
            controller.BehaviorState.GrabBaring = false;
            controller.BehaviorState.Glideing = false;
            AgentController agentController = collider.GetComponent<AgentController>();
            agentController.m_Rigidbody2D.isKinematic = false;
        }
    }
}
