/*
 * Skill pickup: when a Player-tagged collider with CharacterBehavior enters, it sets the game's
 * current role from AnimatorControllerIndex, swaps the player's skin, plays the grab-skill effect
 * and deactivates itself.
 */
using UnityEngine;

public class SkillObject : MonoBehaviour {
    /// <summary>
    /// Used both as a RoleType value and as the skin index, so the two must match.
    /// </summary>
    public int AnimatorControllerIndex;
	// Use this for initialization
	void Start () {
	    
	}
	
	//只是做碰撞效果
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        AgentTools.DebugLogTime("Coin collider.tag = " + collider.tag);
        CharacterBehavior player = collider.GetComponent<CharacterBehavior>();
        if (collider.GetComponent<CharacterBehavior>() == null || collider.tag != PublicDefinition.COLL_TAG_PLAYER)
        {
            return;
        }
        GameManager.Instance.CurrentPlayerIndex = (RoleType)AnimatorControllerIndex;
        //替换掉动画
        player.ChangeSkin(AnimatorControllerIndex, 0);
        //播放粒子效果
        GameManager.Instance.PlayEffect((int)PublicDefinition.signType.SIGN_TYPE_GRAB_SKILL, transform.position, transform.rotation, 1);
        gameObject.SetActive(false);

    }
}
