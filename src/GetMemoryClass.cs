/*
 * About every three seconds, resets its timer and asks the Android side for available memory.
 */
using UnityEngine;

public class GetMemoryClass : MonoBehaviour
{
    private float time;

    // Update is called once per frame
    void Update()
    {
        time += Time.deltaTime;
        if (time > 3)
        {
            time = 0;
            MessageRecver.CallAndroidStatic("getAvailMemory");
        }
    }
}
