// It stands in for the online-map server, which is not rebuilt: the maps it holds and the lists it
// keeps of them are in MapServer.json beside this file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

/// <summary>
/// Answers the maps of an online-maps tab as the server's text, {"maplist":[...]}, in the server's order.
/// </summary>
public static class MapServer
{
    static readonly JsonNode data = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "MapServer.json")));
    static JsonArray Maps => data["maps"].AsArray();

    /// <summary>
    /// Tab 1: the new maps, 2: the recommended ones, 3: the maps sent from deviceId; any other tab has none.
    /// </summary>
    public static string List(int tab, string deviceId)
    {
        IEnumerable<JsonNode> list = tab switch
        {
            1 => Kept("new"),
            2 => Kept("recommend"),
            3 => Maps.Where(m => (string)m["device_id"] == deviceId),
            _ => Enumerable.Empty<JsonNode>(),
        };
        return new JsonObject { ["maplist"] = new JsonArray(list.Select(m => m.DeepClone()).ToArray()) }.ToJsonString();
    }

    // A list the server keeps: the ids of its maps, in order.
    static IEnumerable<JsonNode> Kept(string name) =>
        data[name].AsArray().Select(id => Maps.First(m => (string)m["id"] == (string)id));
}
