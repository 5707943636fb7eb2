/*
 * Drives a four-way ground texture picker. Start finds the GenerateCell on the main camera and the
 * TexPad that holds the sprites. When GameManager's iphonex flag is set, it also scales the
 * background by GlobalScale. Clicked highlights the chosen entry and stores its index as the
 * current ground.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TexController : MonoBehaviour
{
    public Image background;
    private string[] names = new string[] { "Tex1", "Tex2", "Tex3", "Tex4" };
    public Transform[] trans;//边框
    public Image[] images;
    private TexPad pad;
    private GenerateCell cell;
    // Use this for initialization
    void Start()
    {
        cell = Camera.main.GetComponent<GenerateCell>();
        AgentTools.DebugLogTime(background.transform.GetSiblingIndex());
        AgentTools.DebugLogTime(transform.name + transform.GetSiblingIndex());
        pad = FindObjectOfType<TexPad>();

        if (PersistentSingleton<GameManager>.Instance.iphonex)
        {
            background.rectTransform.localScale = Vector3.one * PersistentSingleton<GameManager>.Instance.GlobalScale;
        }
    }
    public void Clicked(string ret)
    {
        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_button");
        // Compares ret with Tex1 to Tex4. The match shows its border and up sprite, and every
        // other entry shows its down sprite. A ret that matches none deselects all four and leaves
        // curGroundIndex as it was. trans, images and the pad's sprite arrays need at least four
        // entries.
        for (int i = 0; i < 4; i++)
        {
            if (names[i] == ret)
            {
                trans[i].gameObject.SetActive(true);
                images[i].sprite = pad.upSps[i];
                cell.curGroundIndex = i;
            }
            else
            {
                trans[i].gameObject.SetActive(false);
                images[i].sprite = pad.dnSps[i];
            }
        }

    }
}
