/*
 * When any collider enters this object's trigger, the Player-tagged character found in Start
 * performs the skill picked by skillIndex.
 */
using UnityEngine;

public class SkillShow : MonoBehaviour
{
    private SuperPandaCharacter panda;
    public int skillIndex = 0;
    // Use this for initialization
    void Start()
    {
        panda = GameObject.FindGameObjectWithTag("Player").GetComponent<SuperPandaCharacter>();
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        // Any collider triggers it: 0 calls JumpDrop, 1 calls GlideStart, and other values do
        // nothing.
        if (skillIndex == 0)
            panda.JumpDrop();
        else if (skillIndex == 1)
        {
            AgentTools.DebugLogTime("HUAXIANG");
            panda.GlideStart();
        }

    }
}
