/*
 * Health pickup: the first CharacterBehavior to enter gets HealthToGive, then an optional Effect
 * prefab, a sound and a blood sign effect play and the object is deactivated.
 */
using UnityEngine;
//血量收集
public class Stimpack : MonoBehaviour, IPlayerRespawnListener
{
    /// <summary>
    /// 血量收集点
    /// </summary>
    public int HealthToGive = 1;

    /// <summary>
    /// 获取血量的粒子效果
    /// </summary>
    public GameObject Effect;

    protected bool _FirstRespawn;
    protected Vector2 _startPosition;

    /// <summary>
    /// 血量获取的回调
    /// </summary>
    /// <param name="collider"></param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // HealthToGive of 0 marks the pack as spent, which stops a second touch from healing
        // again; setting it to 0 in the inspector makes the pack inert.
        if (HealthToGive == 0)
        {
            return;
        }

        CharacterBehavior behavior = collider.GetComponent<CharacterBehavior>();

        if (behavior == null)
        {
            return;
        }

        behavior.GiveHealth(HealthToGive, gameObject);
        // Zeroed right after healing so a repeated trigger stops at the check above.
        HealthToGive = 0;

        if (Effect)
        {
            Instantiate(Effect, transform.position, transform.rotation);
        }

        //各种提示
        SoundManager.Instance.PlaySound("blood");
        GameManager.Instance.PlayEffect((int)PublicDefinition.signType.SIGN_TYPE_BLOOD, transform.position, transform.rotation, 1);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing when the player respawns.
    /// </summary>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {}
}
