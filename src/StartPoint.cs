/*
 * A CheckPoint subclass whose Start and Update do nothing.
 */
using UnityEngine;

/// <summary>
/// 起始点
/// </summary>
public class StartPoint : CheckPoint
{
    void Start()
    {
    }

    void Update()
    {
    }
}
