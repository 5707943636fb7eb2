/*
 * When this toggle is switched on, maps the GameObject's name to a list type and passes it to the
 * scene's UIOnline.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnlineToggle : MonoBehaviour {
    public Sprite sel;
    public Sprite unsel;
    Image back;
    Text text;
    Color selc = Color.white;
    Color unselc = new Color(0x16 / (float)0xff, 0x90 / (float)0xff, 0x16 / (float)0xff);
    void Start () {
        back = transform.Find("Background").Find("Image").GetComponent<Image>();
        text = transform.Find("Background").Find("Text").GetComponent<Text>();
    }
	
    public void ToggleValueChanged(bool value) {
        // Only a change to on is handled, so a toggle being switched off sends nothing.
        if (!value)
            return;
        UIOnline uiOnline = FindObjectOfType<UIOnline>();
        // Any other name sends 0; a toggle named NEW sends 1.
        int type = 0;
        if (transform.name == "NEW") type = 1;
        if (transform.name == "Recommend") type = 2;
        if (transform.name == "mymap") type = 3;
        uiOnline.SetChoose (type);
    }
}
