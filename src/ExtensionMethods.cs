/*
 * Adds an Animator check for whether its controller declares a parameter with both a given name
 * and a given type.
 */
using UnityEngine;

/// <summary>
/// 动画基础库扩展
/// </summary>
public static class ExtensionMethods
{
    /// <summary>
    /// 判读一个动画是否有 参数
    /// </summary>
    /// <param name="self"></param>
    /// <param name="name"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public static bool HasParameterOfType
        (this Animator self, string name, AnimatorControllerParameterType type)
    {
        var p = self.parameters;
        foreach (var currParam in p)
        {
            // Both fields must match, so a Float named Speed does not answer a query for a Bool
            // named Speed.
            if (currParam.type == type && currParam.name == name)
            {
                return true;
            }
        }

        return false;
    }
}
