/*
 * DestroyChildren destroys every child object of a transform. AddChildFromPrefab instantiates a
 * prefab, parents it while keeping its local transform values, and renames it only when a name is
 * given.
 */
using System;
using UnityEngine;

public static class TransformExtension
{
    public static void DestroyChildren(this Transform trans)
    {
        foreach (Transform child in trans)
        {
            UnityEngine.Object.Destroy(child.gameObject);
        }
    }

    public static Transform AddChildFromPrefab(this Transform trans, Transform prefab, string name = null)
    {
        Transform newChild = UnityEngine.Object.Instantiate<Transform>(prefab);
        newChild.SetParent(trans, false);
        if (name != null)
        {
            newChild.gameObject.name = name;
        }
        return newChild;
    }
}
