/*
 * Destroys its own GameObject on Del, and activates btnFire on ShowBtnFire.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnEffect : MonoBehaviour {

    public GameObject btnFire;
    void Del()
    {
        Destroy(this.gameObject);
    }
    void ShowBtnFire()
    {
        btnFire.SetActive(true);
    }
}
