using UnityEngine;

/// <summary>
/// The bridge to the phone: calls go to the Android side (AndroidBridge stands in for it).
/// </summary>
public class MessageRecver : MonoBehaviour
{
    /// <summary>
    /// Calls a static method of the Android side and returns its answer, which is also logged.
    /// </summary>
    public static string CallAndroidStatic(string method)
    {
        string answer = AndroidBridge.CallStatic(method);
        AgentTools.DebugLogTime(method + ": " + answer);
        return answer;
    }

    /// <summary>
    /// Opens the store's rate page of this game.
    /// </summary>
    public void ToRate()
    {
        CallAndroidStatic("rate");
    }
}
