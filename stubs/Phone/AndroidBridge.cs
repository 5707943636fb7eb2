// It stands in for the Android side of the bridge (the phone's Java plugin), which is not rebuilt.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

/// <summary>
/// Records every call made through MessageRecver and answers the ones that return a value.
/// </summary>
public static class AndroidBridge
{
    /// <summary>
    /// The calls received, in order, e.g. "getAvailMemory" or "rate".
    /// </summary>
    public static List<string> Calls = new List<string>();

    // The free memory the phone reports, in MB: here this machine's (MemAvailable in Linux's /proc/meminfo, in kB).
    static long AvailMemory() =>
        long.Parse(File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemAvailable:")).Split(' ', StringSplitOptions.RemoveEmptyEntries)[1]) / 1024;

    // Each scene starts with no calls recorded, like Handheld.Played.
    static AndroidBridge()
    {
        UnityEngine.Engine.OnReset += () => Calls.Clear();
    }

    public static string CallStatic(string method)
    {
        Calls.Add(method);
        return method == "getAvailMemory" ? AvailMemory().ToString() : string.Empty;
    }
}
