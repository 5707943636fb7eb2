using UnityEngine;

/// <summary>
/// The level editor's state and acts, called by DragHelper, ClickHelper, CoinCreator, Route,
/// ButtonHandlerForKalo and TexController.
/// </summary>
public partial class GenerateCell
{
    public bool editState, editHide, editBg, dragCell, addToggleIsOn;
    // The check mark of the chosen ground texture button.
    public Transform curNewEditTex;
    // Index of the ground texture chosen in TexController.
    public int curGroundIndex;

    Transform coinHide, tankExt;

    public void AddToggleSetOn()
    {
        addToggleIsOn = true;
    }

    // Snaps to the integer grid.
    public void AdjustLocation(Transform t)
    {
        t.position = new Vector3(Mathf.Round(t.position.x), Mathf.Round(t.position.y), t.position.z);
    }

    // True for the Hide block whose hidden coins are shown, and for those coins.
    public bool IsHideOne(Transform t)
    {
        return coinHide != null && (t == coinHide || t.parent == coinHide);
    }

    // Shows the hidden coins of a Hide block in a column above it, one unit apart; a shown coin can
    // be pressed, a hidden one not (its collider goes with its renderer).
    public void CoinMove(Transform hide)
    {
        CancelCoinMove();
        coinHide = hide;
        int k = 0;
        foreach (Transform c in hide)
        {
            var r = c.GetComponent<SpriteRenderer>();
            if (r == null || c.name.StartsWith("hidecoin")) continue;
            r.enabled = true;
            c.GetComponent<CircleCollider2D>().enabled = true;
            c.position = hide.position + Vector3.up * ++k;
        }
    }

    // Puts the shown coins back into their block, hidden.
    public void CancelCoinMove()
    {
        if (coinHide == null) return;
        foreach (Transform c in coinHide)
        {
            var r = c.GetComponent<SpriteRenderer>();
            if (r == null || c.name.StartsWith("hidecoin")) continue;
            r.enabled = false;
            c.GetComponent<CircleCollider2D>().enabled = false;
            c.position = coinHide.position;
        }
        coinHide = null;
    }

    // Shows the extension cells of a cross/center block (its children tagged ExtCordChild).
    public void ShowExtCord(Transform t)
    {
        foreach (Transform c in t)
            if (c.CompareTag("ExtCordChild")) c.gameObject.SetActive(true);
    }

    // Shows the stretch handles of this tank and hides those of the tank shown before.
    public void ShowTankExt(Transform t)
    {
        if (tankExt && tankExt != t) SetStretch(tankExt, false);
        tankExt = t;
        SetStretch(t, true);
    }

    void SetStretch(Transform t, bool on)
    {
        foreach (var c in t.GetComponentsInChildren<Transform>(true))
            if (c.name.StartsWith("stretch")) c.gameObject.SetActive(on);
    }

    // The pointer drawing a route entered a Route cell: a line cell (slot 40) is laid on its grid
    // point and kept in linemovePos, named LineMove<x>_<y> as Stretch looks line cells up; a point
    // that has its line cell already is not laid again.
    public void RouteLink(Vector3 position)
    {
        if (!editState || CurMapconfig == null) return;
        var p = new Vector3(Mathf.Round(position.x), Mathf.Round(position.y), 0);
        var name = "LineMove" + p.x + "_" + p.y;
        if (parents[40].Find(name)) return;
        var line = Instantiate(prefabs[40], p, Quaternion.identity);
        line.name = name;
        line.transform.SetParent(parents[40]);
        CurMapconfig.linemovePos += line.name + "=" + p.x + "=" + p.y + "=";
    }

    public Sprite GetCurrGroundSp()
    {
        var pad = FindObjectOfType<TexPad>();
        return pad ? pad.upSps[curGroundIndex] : null;
    }
}
