/*
 * Scrolls every child along local x at HorizontalSpeed units per second and wraps it across a span
 * of twice HorizontalWidth, giving an endless loop.
 */
using UnityEngine;

public class ParallaxElementAutoMove : MonoBehaviour
{
    public float HorizontalSpeed;
    public float HorizontalWidth = 23f;

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
        foreach (Transform child in transform)
        {
            child.localPosition += new Vector3(HorizontalSpeed * Time.deltaTime, 0f, 0f);
            // At most one wrap per frame: with width 23, x = -23.5 becomes 22.5.
            if (child.localPosition.x < -HorizontalWidth)
            {
                child.localPosition += new Vector3(HorizontalWidth * 2, 0f, 0f);
            }
            else if (child.localPosition.x > HorizontalWidth)
            {
                child.localPosition -= new Vector3(HorizontalWidth * 2, 0f, 0f);
            }
        }
    }
}
