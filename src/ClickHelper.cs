/*
 * Handles clicks on small control objects attached to placed pieces. It checks the clicked
 * object's tag and name to choose an action on its parent: showing extension controls through
 * GenerateCell, rotating, flipping, reversing child animations and speeds, growing or shrinking a
 * stacked column, mirroring, or spawning a sliding child. Awake takes GenerateCell from the main
 * camera, so the camera must carry one before clicks arrive. InvokeMouse runs the same path from
 * code.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;

using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Linq;

public class ClickHelper : MonoBehaviour
{
    private Vector3 _vec3TargetScreenSpace;
    private Vector3 _vec3TargetWorldSpace;
    private Transform _trans;

    private Vector3 _vec3MouseScreenSpace;
    private Vector3 _vec3Offset;

    private bool needAdjust;
    GenerateCell gene;
    Vector3 scale;
    string name;
    public GameObject dnTemplate;
    void Awake()
    {
        _trans = transform;
        gene = Camera.main.GetComponent<GenerateCell>();
        scale = this.transform.localScale;
    }
    IEnumerator OnMouseDown()
    {
        // This early exit skips setting swallowInput, so other input code still sees the click.
        if (!gene.addToggleIsOn && GameManager.Instance.InEditNew)
        {
            yield return new WaitForFixedUpdate();
            yield break;
        }
        if (transform.tag.Contains("ExtCord"))
        {
            gene.ShowExtCord(transform.parent);
        }
        else
        {
            if (transform.name == "rotatefire")
            {
                // Each click adds 90 degrees around Z, so four clicks return to the starting
                // angle.
                transform.parent.rotation = Quaternion.Euler(transform.parent.rotation.eulerAngles + new Vector3(0, 0, 90f));
            }

            else if (transform.name == "rotatestart")
            {
                transform.parent.GetComponent<SpriteRenderer>().flipX = !transform.parent.GetComponent<SpriteRenderer>().flipX;
            }
            else if (transform.name == "rotatetank")
            {
                if (transform.parent && transform.parent.parent)
                {
                    // Acts on the grandparent and reverses every SpriteAnim and every Chuansongdai
                    // speed beneath it, so animation and movement direction flip together.
                    var animList = transform.parent.parent.GetComponentsInChildren<SpriteAnim>();
                    foreach (var spriteAnim in animList)
                    {
                        spriteAnim.ReverseSprites();
                    }

                    var speedList = transform.parent.parent.GetComponentsInChildren<Chuansongdai>();
                    foreach (var speed in speedList)
                    {
                        speed.ChangeDir();
                    }
                }
            }

            else if (transform.name == "rotatelen")
            {
                var start = transform.parent.Find("down0").position;
                // Children are counted as up, this button, and the down segments. With down0, up
                // and the button, n is 1, so the copy goes one unit above down0, is named down1,
                // and up moves up one unit.
                var n = transform.parent.childCount - 2;
                var go = GameObject.Instantiate(dnTemplate);
                go.transform.SetParent(transform.parent);
                go.transform.position = start + new Vector3(0, n);
                transform.parent.Find("up").position += Vector3.up;
                go.name = "down" + n;
            }
            else if (transform.name == "rotatelen1")
            {
                var start = transform.parent.parent.Find("down0").position;
                // This button sits one level deeper, so three non-segment children are subtracted.
                // The n>0 check always keeps down0.
                var n = transform.parent.parent.childCount - 3;
                if(n>0)
                {
                    GameObject.Destroy(transform.parent.parent.Find("down" + n).gameObject);
                    transform.parent.parent.Find("up").position -= Vector3.up;
                }
            }
            else if (transform.name == "gravityrotate")
            {
                // Negating the Y scale mirrors the parent vertically, and a second click restores
                // it.
                transform.parent.localScale = new Vector3(transform.parent.localScale.x, transform.parent.localScale.y * -1, transform.parent.localScale.z);
            }
            else if(transform.name == "hidecointmp")
            {
                var go = GameObject.Instantiate(dnTemplate);
                // The child count is read before parenting, so successive copies get increasing
                // suffixes.
                go.name=transform.parent.name+"_"+transform.parent.childCount;
                go.GetComponent<CircleCollider2D>().enabled = false;
                go.transform.SetParent(transform.parent);
                // Starts 1.5 units above the parent's origin and tweens down to it in 0.2 seconds.
                go.transform.localPosition = Vector3.up*1.5f;
                go.transform.DOLocalMove(Vector3.zero,0.2f);
            }
        }

        // Marks the click as consumed for other input code.
        CacheHandler.Instance().swallowInput = true;
        yield return new WaitForFixedUpdate();
    }
    public void InvokeMouse()
    {
        StartCoroutine(OnMouseDown());
    }
}
