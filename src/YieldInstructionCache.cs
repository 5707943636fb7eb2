using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one WaitForSeconds per duration, so coroutines don't allocate a new one each time.
/// </summary>
public static class YieldInstructionCache
{
    private static readonly Dictionary<float, UnityEngine.WaitForSeconds> _waits = new Dictionary<float, UnityEngine.WaitForSeconds>();

    public static UnityEngine.WaitForSeconds WaitForSeconds(float seconds)
    {
        UnityEngine.WaitForSeconds wait;
        if (!_waits.TryGetValue(seconds, out wait))
        {
            wait = new UnityEngine.WaitForSeconds(seconds);
            _waits.Add(seconds, wait);
        }
        return wait;
    }
}
