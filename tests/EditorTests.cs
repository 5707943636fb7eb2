using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static System.FormattableString;

public class EditorTests
{
    static GenerateCell Gene => SceneBuilder.Cell;

    // Presses the mouse at a world point, holds it `hold` frames (moved to tx, ty if given), releases.
    static void Press(float x, float y, int hold = 2, float tx = float.NaN, float ty = 0)
    {
        int f = Time.frameCount;
        if (float.IsNaN(tx)) { tx = x; ty = y; }
        InputScript.Run(new[] { Invariant($"{f} mouse down {x} {y}"), Invariant($"{f + 1} mouse move {tx} {ty}"),
            Invariant($"{f + hold} mouse up {tx} {ty}"), $"{f + hold + 2} end" });
    }

    static GameObject Ui(string name, Transform parent, params System.Type[] comps) =>
        SceneBuilder.Obj(name, parent, new[] { typeof(RectTransform), typeof(Image) }.Concat(comps).ToArray());

    static GameObject Box(string name, Transform parent, Vector3 pos, params System.Type[] comps)
    {
        var go = SceneBuilder.Obj(name, parent, comps);
        go.AddComponent<BoxCollider2D>();
        go.transform.position = pos;
        return go;
    }

    [Fact]
    public void EditingMovesRotatesStacksLinksAndBackEditReloads()
    {
        Level.Load(Level.Floor(("msPos", "box=5=3=turn=-5=3="), ("routePos", "r=-3=-3=r=-2=-3=")), edit: true);
        // The ground texture buttons (choosing one marks it and turns the add toggle on) and tiles.
        var marks = new[] { "KaloA", "KaloB" }.Select(n => Ui("gou", Ui(n, SceneBuilder.Canvas, typeof(ButtonHandlerForKalo)).transform).transform).ToArray();
        var pad = SceneBuilder.Obj("TexPad", null, typeof(TexPad)).GetComponent<TexPad>();
        pad.upSps = Enumerable.Range(0, 4).Select(i => SceneBuilder.Blank("up" + i)).ToArray();
        pad.dnSps = Enumerable.Range(0, 4).Select(i => SceneBuilder.Blank("dn" + i)).ToArray();
        var tex = SceneBuilder.Obj("TexController", SceneBuilder.Canvas, typeof(RectTransform), typeof(TexController)).GetComponent<TexController>();
        tex.background = Ui("bg", tex.transform).GetComponent<Image>();
        tex.trans = Enumerable.Range(0, 4).Select(i => SceneBuilder.Obj("frame" + i, tex.transform).transform).ToArray();
        tex.images = Enumerable.Range(0, 4).Select(i => Ui("tex" + i, tex.transform).GetComponent<Image>()).ToArray();
        // A rotate handle above the second cell, and a coin palette whose coins take the ground texture.
        var turn = GameObject.Find("turn");
        Box("rotatefire", turn.transform, new Vector3(-5, 4, 0), typeof(ClickHelper));
        var coin = SceneBuilder.Prefab("burlap", typeof(SpriteRenderer), typeof(CircleCollider2D));
        var palette = new GameObject("coins").transform;
        palette.position = new Vector3(0, 4, 0);
        Box("creator", palette, new Vector3(0, 4, 0), typeof(SpriteRenderer), typeof(CoinCreator)).GetComponent<CoinCreator>().coin = coin;
        Gene.curNewEditTex = marks[0];
        Engine.Step();

        InputScript.Tap("KaloB", "Choosed");
        InputScript.Tap("TexController", "Clicked", "Tex3");
        Press(5, 3, 6, 7.3f, 1.8f);     // drag the box: it snaps to the grid
        Press(-5, 4);                    // rotate the other cell
        Press(0, 4, 6, 3.4f, 2.6f);     // a coin from the palette, dropped and snapped
        InputScript.Run(new[] { $"{Time.frameCount} mouse move -3 -3", $"{Time.frameCount + 2} mouse move -2 -3", $"{Time.frameCount + 4} end" });

        Assert.Equal(new Vector3(7, 2, 0), GameObject.Find("box").transform.position);
        Assert.Equal(90f, turn.transform.eulerAngles.z, 3);
        var placed = palette.GetChild(1);
        Assert.Equal(new Vector3(3, 3, 0), placed.position);
        Assert.Same(pad.upSps[2], placed.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(placed.GetComponent<DragHelper>());
        Assert.Equal(new[] { Vector3.zero, Vector3.one }, marks.Select(m => m.localScale));
        Assert.Equal(new[] { false, false, true, false }, tex.trans.Select(t => t.gameObject.activeSelf));
        Assert.Equal("LineMove-3_-3=-3=-3=LineMove-2_-3=-2=-3=", Gene.CurMapconfig.linemovePos);
        Assert.True(GameObject.Find("LineMove-2_-3"));

        // A test play, then back to editing: the map is placed again from the saved lists.
        InputScript.Tap("Go", "OnGoCallback");
        Engine.Run(10);
        SceneBuilder.Obj("Tester", null, typeof(Rigidbody2D), typeof(Player)).GetComponent<Player>().BackEdit();
        Engine.Run(10);
        Assert.Equal(ELevelState.E_LEVEL_S_EDIT, LevelManager.Instance.LevelState);
        Assert.Equal(new Vector3(5, 3, 0), GameObject.Find("box").transform.position);
        Assert.Equal(0f, GameObject.Find("turn").transform.eulerAngles.z);
    }

    [Theory]
    [InlineData(2.4f, -0.6f, 2f, -1f)]
    [InlineData(2.5f, 3.5f, 2f, 4f)] // halves go to the even number
    public void AdjustLocationSnapsToTheGridKeepingZ(float x, float y, float ex, float ey)
    {
        SceneBuilder.Build(true);
        var t = new GameObject("cell").transform;
        t.position = new Vector3(x, y, 3);
        Gene.AdjustLocation(t);
        Assert.Equal(new Vector3(ex, ey, 3), t.position);
    }

    [Fact]
    public void CoinCreatorUnderBallStacksOneUnitLowerAndIsFullPastSeven()
    {
        SceneBuilder.Build(true);
        var ball = new GameObject("ball1").transform;
        ball.position = new Vector3(0, 4, 0);
        var creator = Box("creator", ball, ball.position, typeof(SpriteRenderer), typeof(CoinCreator));
        creator.GetComponent<CoinCreator>().coin = SceneBuilder.Prefab("coin", typeof(SpriteRenderer), typeof(CircleCollider2D));
        for (int i = 0; i < 6; i++) Press(0, 4, 4, 2, 1); // the pointer moves off: the clones stay stacked
        Assert.True(creator.GetComponent<BoxCollider2D>().enabled);
        Press(0, 4);
        Press(0, 4);
        Assert.Equal(8, ball.childCount);
        Assert.Equal(new float[] { 3, 2, 1, 0, -1, -2, -3 }, Enumerable.Range(1, 7).Select(i => ball.GetChild(i).position.y));
        Assert.Null(ball.GetChild(1).GetComponent<DragHelper>());
        Assert.False(creator.GetComponent<BoxCollider2D>().enabled);
        Assert.False(creator.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ClickHelperHandlesActOnlyOnceTheAddToggleIsOn()
    {
        SceneBuilder.Build(true);
        var coin = SceneBuilder.Prefab("coin", typeof(SpriteRenderer), typeof(CircleCollider2D));
        var names = new[] { "rotatestart", "gravityrotate", "rotatelen", "hidecointmp" };
        var cells = names.Select((n, i) => Box("cell" + i, null, new Vector3(3 * i - 4, 0, 0), typeof(SpriteRenderer))).ToArray();
        for (int i = 0; i < 4; i++)
            Box(names[i], cells[i].transform, new Vector3(3 * i - 4, 1.5f, 0), typeof(ClickHelper)).GetComponent<ClickHelper>().dnTemplate = coin;
        var len = cells[2].transform;
        Box("up", len, new Vector3(-2, 1, 0)).GetComponent<BoxCollider2D>().enabled = false;
        Box("down0", len, new Vector3(-2, 0, 0)).GetComponent<BoxCollider2D>().enabled = false;
        Engine.Step();
        for (int i = 0; i < 4; i++) Press(3 * i - 4, 1.5f);
        Assert.Equal(3, len.childCount);
        Assert.Equal(Vector3.one, cells[1].transform.localScale);

        Gene.AddToggleSetOn();
        for (int i = 0; i < 4; i++) Press(3 * i - 4, 1.5f);
        Engine.Run(15);
        Assert.True(cells[0].GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new Vector3(1, -1, 1), cells[1].transform.localScale);
        Assert.Equal(new Vector3(-2, 1, 0), len.Find("down1").position);
        Assert.Equal(new Vector3(-2, 2, 0), len.Find("up").position);
        var hidden = cells[3].transform.Find("cell3_1");
        Assert.False(hidden.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(Vector3.zero, hidden.localPosition);
    }

    [Fact]
    public void ColliderEditHelperDeletesAfterTwoSecondsHeldStill()
    {
        SceneBuilder.Build(true);
        var wire = Box("wire", null, Vector3.zero, typeof(ColliderEditHelper));
        int f = Time.frameCount + 1;
        InputScript.Run(new[] { $"{f} mouse down 0 0", $"{f + 115} end" });
        Assert.True(wire);
        Engine.Run(10);
        Assert.False(wire);

        wire = Box("wire", null, Vector3.zero, typeof(ColliderEditHelper));
        f = Time.frameCount + 1;
        InputScript.Run(new[] { $"{f} mouse up 0 0", $"{f + 1} mouse down 0 0", $"{f + 2} mouse move 1 0", $"{f + 150} end" });
        Assert.True(wire); // moved away from the press: no long press
    }

    // A handle with Stretch (the tag and center set before it wakes, as a scene holds them).
    static GameObject Handle(string name, Transform parent, Vector3 pos, string tag, GameObject center = null)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        go.tag = tag;
        go.transform.SetParent(parent);
        go.transform.position = pos;
        go.AddComponent<BoxCollider2D>().size = Vector2.one * 0.5f;
        go.AddComponent<Stretch>().center = center;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void StretchAddsCellsOnTheHandlesSideUnlessTheNextGridCellIsTaken()
    {
        SceneBuilder.Build(true);
        var tank = Box("0_2", null, new Vector3(0, 2, 0)).transform;
        var center = SceneBuilder.Prefab("block", typeof(BoxCollider2D));
        foreach (var x in new[] { 1, -1 })
            Handle("stretch", Box(x + "_2", tank, new Vector3(x, 2, 0)).transform, new Vector3(1.5f * x, 2, 0), "Untagged", center);
        new GameObject("-2_2"); // a cell already left of the left end
        Press(1.5f, 2);
        Press(2.5f, 2);
        Press(-1.5f, 2);
        Assert.Equal(new[] { "3_2", "-1_2", "1_2", "2_2" }, Enumerable.Range(0, tank.childCount).Select(i => tank.GetChild(i).name));
        Assert.Equal(3f, tank.Find("3_2").position.x);
        Assert.Equal(-1f, tank.Find("-1_2").position.x);
        var box = tank.GetComponent<BoxCollider2D>();
        Assert.Equal(new Vector2(5, 1), box.size); // the tank's own cell, 3 right and the 1 left counted before
        Assert.Equal(new Vector2(1, 0), box.offset);
    }

    [Fact]
    public void StretchOfACrossTankTakesLineCellsAsFreeAndSizesByTheCountsBefore()
    {
        SceneBuilder.Build(true);
        var tank = Box("LineMove0_2", null, new Vector3(0, 2, 0)).transform;
        var handle = Handle("stretch", tank, new Vector3(0.5f, 2, 0), "Untagged", SceneBuilder.Prefab("cross", typeof(BoxCollider2D)));
        new GameObject("LineMove1_2").tag = "Line"; // a line cell: free space
        new GameObject("LineMove3_2");              // any other object: taken
        for (int x = 0; x < 3; x++) Press(x + 0.5f, 2);
        Assert.Equal(new[] { "stretch", "LineMove1_2", "LineMove2_2" }, Enumerable.Range(0, tank.childCount).Select(i => tank.GetChild(i).name));
        Assert.Equal(2.5f, handle.transform.position.x);
        Assert.False(tank.Find("LineMove2_2").GetComponent<BoxCollider2D>().enabled);
        var box = tank.GetComponent<BoxCollider2D>();
        Assert.Equal(new Vector2(2, 0.63f), box.size);
        Assert.Equal(new Vector2(1.5f, 0.183f), box.offset);
    }

    [Fact]
    public void HuaLunAdjusterKeepsTheLineAtLeastTwoLong()
    {
        SceneBuilder.Build(true);
        var adj = SceneBuilder.Obj("hualun", null, typeof(HuaLunAdjuster)).GetComponent<HuaLunAdjuster>();
        adj.HoriLine = new GameObject("line").transform;
        adj.rightCore = new GameObject("core").transform;
        adj.rightLine = new GameObject("rline").transform;
        adj.rightCore.position = new Vector3(3, 0, 0);
        Handle("stretch_l", adj.transform, new Vector3(-2, 0, 0), "HuaLun");
        Handle("stretch_r", adj.transform, new Vector3(2, 0, 0), "HuaLun");
        Press(-2, 0);
        Press(-2, 0);
        Assert.Equal(2, adj.length);
        Assert.Equal(new Vector3(2, 0, 0), adj.rightCore.position);
        Press(2, 0);
        Assert.Equal(3, adj.length);
        Assert.Equal(new Vector3(3, 1, 1), adj.HoriLine.localScale);
    }
}
