/*
 * A trigger that flips a character's gravity-confused state, with its y scale choosing the
 * direction: a stone with positive y scale only confuses, and one with negative y scale only
 * restores. A black-and-white screen effect follows the new state, and a 1.5-second cooldown
 * blocks repeat triggers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GravityStone : MonoBehaviour
{
    private BWEffect bwEffect;
    private bool valid = true;

    // Use this for initialization
    void Start()
    {
        bwEffect = GameObject.FindObjectOfType<BWEffect>();
    }
    void OnDestroy()
    {
        // Destroying the stone resets the screen effect's intensity.
        if ( bwEffect == null)
        { return; }

        bwEffect.intensity = 0f;
    }

    void OnTriggerEnter2D(Collider2D collider)
    {
        if (!valid) { return; }

        var controller = collider.GetComponent<CharacterBehavior>();
        if (controller == null)
        { return; }

        if (controller.GravityConfuse)
        {
            if (transform.localScale.y > 0) { return; }
        }

        if (!controller.GravityConfuse)
        {
            if (transform.localScale.y < 0) { return; }
        }


        valid = false;
        controller.GravityConfused(!controller.GravityConfuse);

        if (bwEffect != null)
        {
            if (controller.GravityConfuse)
            {
                bwEffect.intensity = 1;
                bwEffect.enabled = true;
            }
            else
            {
                bwEffect.intensity = 0;
                bwEffect.enabled = false;
            }
        }

        // Stopping earlier coroutines leaves only one cooldown timer running.
        StopAllCoroutines();
        StartCoroutine(Valid());
    }

    IEnumerator Valid()
    {
        yield return new WaitForSeconds(1.5f);
        valid = true;
    }
}
