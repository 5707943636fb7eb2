using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online-maps screen; OnlineToggle's tabs choose the list it shows. The map server is not
/// rebuilt: the lists it would send come from Resources/OnlineMaps.json.
/// </summary>
public class UIOnline : MonoBehaviour
{
    [System.Serializable]
    class OnlineMaps
    {
        public MyList newMaps;
        public MyList recommendMaps;
    }

    /// <summary>
    /// The tab chosen last: 1 new, 2 recommended, 3 my maps, 0 none.
    /// </summary>
    public int Choose;
    // One list per tab type, index = type.
    private List<MapAtrr>[] lists;

    void Awake()
    {
        OnlineMaps maps = JsonUtility.FromJson<OnlineMaps>(Resources.Load<TextAsset>("OnlineMaps").text);
        // My maps are the ones this device saved, wherever the server lists them.
        var mine = maps.newMaps.maplist.Concat(maps.recommendMaps.maplist)
            .Where(m => m.device_id == SystemInfo.deviceUniqueIdentifier)
            .GroupBy(m => m.id).Select(g => g.First());
        lists = new List<MapAtrr>[] {
            new List<MapAtrr>(),
            maps.newMaps.maplist.ToList(),
            maps.recommendMaps.maplist.OrderByDescending(m => m.favorite).ThenByDescending(m => m.download).ToList(),
            mine.ToList()
        };
    }

    /// <summary>
    /// Shows the names of the chosen list on the Text children of "List", one map each; the
    /// children beyond the list are hidden.
    /// </summary>
    public void SetChoose(int type)
    {
        Choose = type;
        List<MapAtrr> shown = lists[type];
        AgentTools.DebugLogTime("online maps " + type + ": " + string.Join(", ", shown.Select(m => m.name)));
        Transform list = transform.Find("List");
        if (list == null)
        {
            return;
        }
        for (int i = 0; i < list.childCount; i++)
        {
            Transform item = list.GetChild(i);
            item.gameObject.SetActive(i < shown.Count);
            if (i < shown.Count)
            {
                item.GetComponent<Text>().text = shown[i].name;
            }
        }
    }
}
