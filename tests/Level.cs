using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine stand-in is one static scene: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Builds a level the way the start does: the scene, a map made of the given MapConfig lists
/// ("goldPos" -> "coin=5=1="), the loading stages, and the ready screen.
/// </summary>
public static class Level
{
    public static void Load(Dictionary<string, string> lists, bool edit = false)
    {
        SceneBuilder.Build(edit);
        // GenerateCell reads the lists left out as empty.
        var map = new MapConfig { mapName = "test" };
        foreach (var kv in lists) typeof(MapConfig).GetField(kv.Key).SetValue(map, kv.Value);
        SceneBuilder.LoadMap(JsonUtility.ToJson(map));
        Engine.Run(30);
    }

    /// <summary>Loads the lists, taps the ready screen's Go and runs until the player is born.</summary>
    public static CharacterBehavior Play(Dictionary<string, string> lists)
    {
        Load(lists);
        InputScript.Tap("Go", "OnGoCallback");
        Engine.Run(40);
        return PersistentSingleton<GameManager>.Instance.Player;
    }

    /// <summary>A flat floor from x = 0 to 20 at y = 0, with the start point at (1, 1).</summary>
    public static Dictionary<string, string> Floor(params (string list, string records)[] more)
    {
        var floor = "";
        for (int x = 0; x <= 20; x++) floor += "ground=" + x + "=0=";
        var lists = new Dictionary<string, string> { { "roadsPos", floor }, { "startPos", "start=1=1=" } };
        foreach (var (list, records) in more) lists[list] = records;
        return lists;
    }
}
