// It stands in for the Umeng analytics service, which is not rebuilt.
using UnityEngine;

/// <summary>
/// Logs every event sent to the analytics service, e.g. "[Umeng] useminimap key=value".
/// </summary>
public static class Umeng
{
    public static void Event(string eventId, string key, string value)
    {
        Debug.Log("[Umeng] " + eventId + " " + key + "=" + value);
    }
}
