// It stands in for the Umeng analytics service, which is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Records every event sent to the analytics service and logs it.
/// </summary>
public static class Umeng
{
    /// <summary>
    /// The events received, in order, e.g. "useminimap key=value".
    /// </summary>
    public static List<string> Events = new List<string>();

    public static void Event(string eventId, string key, string value)
    {
        string line = eventId + " " + key + "=" + value;
        Events.Add(line);
        Debug.Log("[Umeng] " + line);
    }
}
