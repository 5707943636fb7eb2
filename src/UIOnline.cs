using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The online-maps screen; OnlineToggle's tabs choose the list it shows, as the map server answers it.
/// </summary>
public class UIOnline : MonoBehaviour
{
    /// <summary>
    /// Asks the map server for the tab's list (1 new, 2 recommended, 3 this device's maps) and shows
    /// the names on the Text children of "List", one map each, in the server's order; the children
    /// beyond the list are hidden.
    /// </summary>
    public void SetChoose(int type)
    {
        MapAtrr[] shown = JsonUtility.FromJson<MyList>(MapServer.List(type, SystemInfo.deviceUniqueIdentifier)).maplist;
        AgentTools.DebugLogTime("online maps " + type + ": " + string.Join(", ", shown.Select(m => m.name)));
        Transform list = transform.Find("List");
        for (int i = 0; i < list.childCount; i++)
        {
            Transform item = list.GetChild(i);
            item.gameObject.SetActive(i < shown.Length);
            if (i < shown.Length)
            {
                item.GetComponent<Text>().text = shown[i].name;
            }
        }
    }
}
