/*
 * Finds the line for this NPC's talkId on the map named by the main camera's GenerateCell, shows
 * it in the first child Text (found even if inactive), and logs it. ShowText schedules HideText
 * after showTime, and a left click in Update ends it sooner. HideText cancels the pending Invoke
 * so that it cannot fire later during a new display.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An NPC of the guide maps. ShowText shows its line (NpcData.json, lines in TalkStrings.txt)
/// and holds the player's input (showMaster) until it is tapped away or showTime passes.
/// </summary>
public class MasterLogic : MonoBehaviour
{
    public float showTime = 3f;
    int talkId;
    bool showing;
    Text text;

    public void SetTalkId(int id)
    {
        talkId = id;
    }

    public void ShowText()
    {
        var map = Camera.main.GetComponent<GenerateCell>().npcMapName;
        var data = JsonUtility.FromJson<NpcData>(Resources.Load<TextAsset>("NpcData").text);
        var lines = Resources.Load<TextAsset>("TalkStrings").text.Split('\n');
        foreach (var info in data.npcDatas)
        {
            if (info.mapName != map) continue;
            foreach (var talk in info.talkDatas)
            {
                if (talk.talkId != talkId) continue;
                // talkStringIndex is a zero-based index into TalkStrings split on newlines, and
                // Trim drops the carriage return that CRLF files leave at the end of each line.
                string line = talk.roleName + ": " + lines[talk.talkStringIndex].Trim();
                AgentTools.DebugLogTime(line);
                text = GetComponentInChildren<Text>(true);
                if (text)
                {
                    text.text = line;
                    text.gameObject.SetActive(true);
                }
                showing = true;
                LevelManager.Instance.showMaster = true;
                Invoke("HideText", showTime);
                // Only the first matching talk entry is shown; if no entry matches, nothing is
                // shown and showMaster keeps its value.
                return;
            }
        }
    }

    void Update()
    {
        if (showing && Input.GetMouseButtonDown(0)) HideText();
    }

    void HideText()
    {
        if (!showing) return;
        CancelInvoke("HideText");
        showing = false;
        LevelManager.Instance.showMaster = false;
        if (text) text.gameObject.SetActive(false);
    }
}
