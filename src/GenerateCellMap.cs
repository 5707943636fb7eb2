using System;
using System.Globalization;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Loading a MapConfig: the fields the stages read, the bounds, ShowMap1 and ShowMap5 to ShowMap7.
/// </summary>
public partial class GenerateCell
{
    public MapConfig CurMapconfig;
    // Slot k of the map: prefabs[k] is placed under parents[k] (see the stages for the order).
    public GameObject[] prefabs;
    public Transform[] parents;
    public GameObject[] effs;
    public GameObject dnwater;
    public Sprite water;
    public Sprite hideSprite;
    public List<List<string>> hideList = new List<List<string>>();
    public int loadednum;
    public bool backedit;
    public string npcMapName;
    public Vector3 firstNpcPos;

    Vector2 min, max;
    bool hasBound;

    public void LoadMap(string json)
    {
        CurMapconfig = JsonUtility.FromJson<MapConfig>(json);
        npcMapName = CurMapconfig.mapName;
        // The world picks the music; a map without one plays world 0's.
        int.TryParse(CurMapconfig.worldIndex, out LevelManager.Instance.CurSceneSkinID);
        StartCoroutine(LoadStages());
    }

    public int LoadSucc()
    {
        return loadednum;
    }

    IEnumerator LoadStages()
    {
        loadednum = 0;
        hasBound = false;
        hideList = new List<List<string>>();
        firstNpcPos = Vector3.zero;
        foreach (var stage in new[] { ShowMap1(), ShowMap2(), ShowMap3(), ShowMap4(), ShowMap5(), ShowMap6(), ShowMap7() })
            while (stage.MoveNext()) yield return stage.Current;
        // Padded so the bottom bar stays under the lowest cell and the top bar above any jump.
        var bounds = new Bounds();
        bounds.SetMinMax(new Vector3(min.x - 1, min.y - 2, 0), new Vector3(max.x + 1, max.y + 10, 0));
        if (LevelManager.Instance.Limits) LevelManager.Instance.Limits.ResetLimit(bounds);
    }

    public void SetBound(float x, float y)
    {
        if (!hasBound)
        {
            min = max = new Vector2(x, y);
            hasBound = true;
        }
        min = Vector2.Min(min, new Vector2(x, y));
        max = Vector2.Max(max, new Vector2(x, y));
    }

    public GameObject GoByName(string name)
    {
        foreach (var list in new[] { prefabs, effs })
            if (list != null)
                foreach (var go in list)
                    if (go && go.name == name) return go;
        return null;
    }

    /// <summary>
    /// Places the first group of object types, slots 0 through 6. Records are name=x=y.
    /// </summary>
    IEnumerator ShowMap1()
    {
        if (CurMapconfig == null) yield break;
        var c = CurMapconfig;
        int index = 0;
        foreach (var list in new[] { c.roadsPos, c.monsterPos, c.goldPos, c.bazzPos, c.bloodPos, c.crossPos, c.endPos })
            PlaceList(list, index++);
        loadednum++;
        yield return null;
    }

    /// <summary>
    /// Places one list from prefabs[index] under parents[index]: records name=x=y, or
    /// name=x=y=angle (a Z rotation in degrees) when turned, or name=x=y=role (the RoleType a
    /// SkillObject gives) for a role.
    /// </summary>
    void PlaceList(string list, int index, bool turned = false, bool role = false)
    {
        int n = turned || role ? 4 : 3;
        string[] a = list.Split(new char[] { '=' }, StringSplitOptions.RemoveEmptyEntries);
        for (int i = 0; i + n - 1 < a.Length; i = i + n)
        {
            float x = float.Parse(a[i + 1], CultureInfo.InvariantCulture);
            float y = float.Parse(a[i + 2], CultureInfo.InvariantCulture);

            SetBound(x, y);
            GameObject b = Instantiate(prefabs[index]);
            b.transform.position = new Vector3(x, y, 0);
            if (turned) b.transform.rotation = Quaternion.Euler(0, 0, float.Parse(a[i + 3], CultureInfo.InvariantCulture));
            if (role) b.GetComponent<SkillObject>().AnimatorControllerIndex = int.Parse(a[i + 3]);
            b.name = a[i];
            b.transform.SetParent(parents[index]);
        }
    }

    // Slots 38 through 47; kaiguan5 (the skill object) carries its role.
    IEnumerator ShowMap5()
    {
        if (CurMapconfig == null) yield break;
        var c = CurMapconfig;
        int index = 38;
        foreach (var list in new[] { c.routePos, c.kaiguan5Pos, c.linemovePos, c.movingplatfPos, c.bgPos, c.maskPos, c.spiderPos, c.horiLinePos, c.dir1Pos, c.dir2Pos })
        {
            PlaceList(list, index, false, index == 39);
            index++;
        }
        loadednum++;
        yield return null;
    }

    // Slots 48 through 57; huopao (cannon) and jiguang (laser) carry an angle.
    IEnumerator ShowMap6()
    {
        if (CurMapconfig == null) yield break;
        var c = CurMapconfig;
        int index = 48;
        foreach (var list in new[] { c.fukuaiPos, c.lvdaiPos, c.yanjiangPos, c.fengguncaoPos, c.liushaPos, c.zhouyuPos, c.huopaoPos, c.jiguangPos, c.xiangziPos, c.twoheightPos })
        {
            PlaceList(list, index, index == 54 || index == 55);
            index++;
        }
        loadednum++;
        yield return null;
    }

    // Slots 58 through 66.
    IEnumerator ShowMap7()
    {
        if (CurMapconfig == null) yield break;
        var c = CurMapconfig;
        int index = 58;
        foreach (var list in new[] { c.hualunPos, c.fakePos, c.fanzhuanbanPos, c.penquanPos, c.pubuPos, c.eyuPos, c.xiaotouPos, c.shengsuoPos, c.npcCheckPos })
            PlaceList(list, index++);
        loadednum++;
        yield return null;
    }

    /// <summary>
    /// Back from a test play: edit mode again, the placed cells cleared and the map loaded anew.
    /// </summary>
    public void BackEdit()
    {
        editState = true;
        backedit = true;
        LevelManager.Instance.SetLevelState(ELevelState.E_LEVEL_S_EDIT);
        foreach (var p in parents)
            if (p) p.DestroyChildren();
        StartCoroutine(LoadStages());
    }

    /// <summary>
    /// The player appears at the start point (LevelManager's current check point).
    /// </summary>
    public void ShowBirthEffect()
    {
        var player = PersistentSingleton<GameManager>.Instance.Player;
        var point = LevelManager.Instance.CurrentCheckPoint;
        if (player == null || point == null) return;
        PersistentSingleton<GameManager>.Instance.PlayEffect(1, point.transform.position, Quaternion.identity);
        player.GetComponent<SpriteRenderer>().enabled = true;
        point.SpawnPlayer(player);
    }

    /// <summary>
    /// The eye prop: every mask of a hidden group shows what it covers.
    /// </summary>
    public void MaskProp()
    {
        var masks = FindObjectsOfType<MaskLogic>();
        foreach (var group in hideList)
            foreach (var m in masks)
                if (m.InGroup(group)) m.ShowMask();
    }
}
