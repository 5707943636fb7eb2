/*
 * Holds a velocity that defaults to (-2, 0, 0) when left at zero. It can be reset to that value or
 * reversed in place.
 */
using System;
using UnityEngine;

public class Chuansongdai : MonoBehaviour
{
    public Vector3 relativeSpeed = Vector3.zero;

    // Use this for initialization
    void Start()
    {
        if(relativeSpeed.Equals(Vector3.zero))
        {
            relativeSpeed = new Vector3(-2, 0, 0);
        }
    }

    public void Init()
    {
        relativeSpeed = new Vector3(-2, 0, 0);
    }
    public void ChangeDir()
    {
        relativeSpeed *= -1;
    }
}
