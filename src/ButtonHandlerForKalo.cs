/*
 * Keeps one "gou" mark visible among a group of buttons, using scale rather than activation:
 * choosing a button shows its mark, records it on the main camera's GenerateCell and hides the
 * marks of the other buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonHandlerForKalo : MonoBehaviour {
    private Transform gou;
    GenerateCell cell;
    // Use this for initialization
    void Start () {
        cell = Camera.main.GetComponent<GenerateCell>();
        gou = transform.Find("gou");
        // With exactly four children the mark keeps its scene scale at start instead of being
        // shrunk.
        if (transform.childCount == 4)
        {
            return;
        }
        gou.localScale =Vector3.zero;
    }
    public  void Choosed()
    {
        // curNewEditTex must already be set; the old mark is shrunk before the reference moves to
        // this one.
        cell.curNewEditTex.localScale = Vector3.zero;
        cell.curNewEditTex = gou;
        gou.localScale = Vector3.one;
        gou.GetComponent<Image>().SetNativeSize();
        ButtonHandlerForKalo[] btnKalos = GameObject.FindObjectsOfType<ButtonHandlerForKalo>();
        foreach (var item in btnKalos)
        {
            // Buttons are told apart by GameObject name, so a button sharing this name keeps its
            // mark.
            if (item.name!=transform.name)
            {
                item.HideGou();
            }
        }
        cell.AddToggleSetOn();
    }
    public void HideGou()
    {
        if (gou==null)
        {
            return;
        }
        gou.localScale = Vector3.zero;
    }
    //预留代码，可能还需要调用也说不定~（自己更新了地图代码的时候，用到了~）
    public void CodeInvoke()
    {
        Button thisbtn = GetComponent<Button>();
        // Runs the button's onClick listeners from code, as a click would.
        thisbtn.onClick.Invoke();
    }
}
