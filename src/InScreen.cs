/*
 * Update sets isRendering when OnWillRenderObject has stamped a new time since the previous frame,
 * so the flag trails rendering by one frame.
 */
using UnityEngine;

public class InScreen : MonoBehaviour
{
    public bool isRendering = false;
    float lastTime;
    float curtTime;
    // Update is called once per frame
    void Update()
    {
        if (curtTime != lastTime)
        {
            isRendering = true;
        }
        else
        {
            isRendering = false;
        }
        lastTime = curtTime;
    }
    void OnWillRenderObject()
    {
        curtTime = Time.time;
    }

}
