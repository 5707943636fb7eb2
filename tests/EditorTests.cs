/*
 * Drives the level editor through scripted input. Each test loads a map in edit mode, feeds mouse,
 * key and UI events through InputScript, lets frames pass with Engine, and then checks positions,
 * children, colliders, sprites or the saved map strings. Press and Run both turn relative timings
 * into absolute frame numbers taken from Time.frameCount. The assertions after a Press or Run rely
 * on that script having run to its end frame. Gene gives the GenerateCell of whichever scene was
 * built last.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static System.FormattableString;

public class EditorTests
{
    /// <summary>
    /// Expression-bodied, so SceneBuilder.Cell is read on every use and is never cached; each test
    /// gets the GenerateCell of the scene it has just built.
    /// </summary>
    static GenerateCell Gene => SceneBuilder.Cell;

    // Presses the mouse at a world point, holds it `hold` frames (moved to tx, ty if given), releases.
    static void Press(float x, float y, int hold = 2, float tx = float.NaN, float ty = 0)
    {
        // Frames count from the current one. With hold 6 the pointer goes down at f, moves at f+1,
        // comes up at f+6 and the script ends at f+8. A hold of 1 puts the move and the release on
        // the same frame.
        int f = Time.frameCount;
        // NaN marks a press held still: the move event then goes to the pressed point itself, so
        // the pointer never leaves it.
        if (float.IsNaN(tx)) { tx = x; ty = y; }
        // Invariant writes the floats with a dot whatever the current culture, so 7.3 stays 7.3
        // and not 7,3 in the script line. The end line comes two frames after the release.
        InputScript.Run(new[] { Invariant($"{f} mouse down {x} {y}"), Invariant($"{f + 1} mouse move {tx} {ty}"),
            Invariant($"{f + hold} mouse up {tx} {ty}"), $"{f + hold + 2} end" });
    }

    /// <summary>
    /// Each line starts with a frame offset, which is added to Time.frameCount; the rest of the
    /// line, from its first space on, is kept. At frame 100, "40 key up D" becomes "140 key up D".
    /// A line with no space makes IndexOf return -1, and Substring then throws.
    /// </summary>
    static void Run(params string[] lines) =>
        InputScript.Run(lines.Select(l => Time.frameCount + int.Parse(l.Split(' ')[0]) + l.Substring(l.IndexOf(' '))).ToArray());

    [Fact]
    public void EditingMovesRotatesPlacesAndATestPlayGoesBackToEditing()
    {
        // Edit mode, with the box at (5,3), the pad at (15,3) with angle 0, and the crate at (3,3)
        // added to the floor map.
        Level.Load(Level.Floor(("msPos", "box=5=3="), ("floatupPos", "pad=15=3=0="), ("xiangziPos", "crate=3=3=")), edit: true);
        // Handles and the palette act only once a texture is chosen, so the third texture is
        // picked before any press.
        InputScript.Tap("Tex3", "CodeInvoke"); // the button's onClick: TexController.Clicked, ButtonHandlerForKalo.Choosed
        // Dropped at (7.3, 1.8), the box rounds to the grid point (7, 2), which is checked below.
        Press(5, 3, 6, 7.3f, 1.8f);       // drag the box: it snaps to the grid
        Press(15.5f, 3.5f);               // the pad's rotatefire handle
        // Starting at (-3,4) takes a block from the palette. The drop at (3.4, 5.6) rounds to (3,
        // 6), and the new burlap clone takes upSps[2], the sprite of the third texture button.
        Press(-3, 4, 6, 3.4f, 5.6f);      // a ground block from the palette, dropped and snapped

        Assert.Equal(new Vector3(7, 2, 0), GameObject.Find("box").transform.position);
        // One press on the handle turns the pad from its loaded 0 to 90 degrees.
        Assert.Equal(90f, GameObject.Find("pad").transform.eulerAngles.z, 3);
        var placed = GameObject.Find("burlap(Clone)");
        Assert.Equal(new Vector3(3, 6, 0), placed.transform.position);
        Assert.Same(Object.FindObjectOfType<TexPad>().upSps[2], placed.GetComponent<SpriteRenderer>().sprite);
        Assert.NotNull(placed.GetComponent<DragHelper>());
        // Tex1 to Tex4 in order. Only the chosen third one shows its gou at full x scale and its
        // frame.
        var buttons = Enumerable.Range(1, 4).Select(i => GameObject.Find("Tex" + i).transform).ToArray();
        Assert.Equal(new[] { 0f, 0, 1, 0 }, buttons.Select(b => b.Find("gou").localScale.x));
        Assert.Equal(new[] { false, false, true, false }, buttons.Select(b => b.Find("frame").gameObject.activeSelf));

        // The test play: the Player body at the start point walks (D) under the crate and jumps (W):
        // its head makes the crate fly away; the touch button runs it on. BackEdit places the map again.
        GameObject.Find("TestPlay").GetComponent<Button>().onClick.Invoke();
        var body = GameObject.Find("Player").transform;
        // Offsets are from the current frame: D is held for 40 frames, then W for 2 frames, and
        // the script ends at 80.
        Run("0 key down D", "40 key up D", "45 key down W", "47 key up W", "80 end");
        // Checked to one decimal, the body stands at x 3, where the crate was loaded, and the
        // crate itself is gone.
        Assert.Equal(3f, body.position.x, 1);
        Assert.False(GameObject.Find("crate"));
        // The touch Move button keeps the body going, so it is past 3.5 within 20 frames.
        InputScript.Tap("Move", "OnPointerDown");
        Engine.Run(20);
        Assert.True(body.position.x > 3.5f);
        // BackEdit ends the play. After 10 frames the state is edit again and the body is hidden.
        // The box, the pad and the crate are back as loaded: (5,3), 0 degrees, and present. The
        // edited places are not kept.
        InputScript.Tap("Player", "BackEdit");
        Engine.Run(10);
        Assert.Equal(ELevelState.E_LEVEL_S_EDIT, LevelManager.Instance.LevelState);
        Assert.False(body.gameObject.activeSelf);
        Assert.Equal(new Vector3(5, 3, 0), GameObject.Find("box").transform.position);
        Assert.Equal(0f, GameObject.Find("pad").transform.eulerAngles.z);
        Assert.True(GameObject.Find("crate"));
    }

    /// <summary>
    /// Each axis rounds to the nearest whole unit, and an exact half goes to the even neighbour. So
    /// 2.4 gives 2, -0.6 gives -1, 2.5 gives 2 and 3.5 gives 4. The z of 3 is left as it is.
    /// </summary>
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
    public void ThePalettesBallStacksCoinsOneUnitLowerAndIsFullPastSeven()
    {
        SceneBuilder.Build(true);
        // The palette's ball is found through its CoinCreator child, which holds the collider and
        // sprite that take the presses.
        var creator = Object.FindObjectsOfType<CoinCreator>().First(c => c.transform.parent.name == "ball");
        var ball = creator.transform.parent;
        // Each press moves the pointer to (2,1) before the release, so no clone is dragged away.
        // After six presses the creator still takes presses.
        for (int i = 0; i < 6; i++) Press(-5, 4, 4, 2, 1); // the pointer moves off: the clones stay stacked
        Assert.True(creator.GetComponent<BoxCollider2D>().enabled);
        // Presses seven and eight. The ball ends with 8 children: the creator and seven clones, so
        // the eighth press adds no clone.
        Press(-5, 4);
        Press(-5, 4);
        Assert.Equal(8, ball.childCount);
        // The clones stand one unit apart, from y 3 down to -3. They carry no DragHelper, and once
        // the stack is full the creator's collider and sprite are switched off.
        Assert.Equal(new float[] { 3, 2, 1, 0, -1, -2, -3 }, Enumerable.Range(1, 7).Select(i => ball.GetChild(i).position.y));
        Assert.Null(ball.GetChild(1).GetComponent<DragHelper>());
        Assert.False(creator.GetComponent<BoxCollider2D>().enabled);
        Assert.False(creator.GetComponent<SpriteRenderer>().enabled);
    }

    [Fact]
    public void ClickHelperHandlesActOnlyOnceATextureIsChosen()
    {
        // Edit mode with a stone at (4,3), a jet at (7,3), and a block at (10,3) whose last field,
        // the hidden coin count, is 0.
        Level.Load(Level.Floor(("zhouyuPos", "stone=4=3="), ("penquanPos", "jet=7=3="), ("hidePos", "block=10=3=0=")), edit: true);
        // The start's flip, the stone's gravity, the jet's length, the block's hidden coin.
        void PressAll() { Press(1.5f, 1.5f); Press(4.5f, 3.5f); Press(7.75f, 3); Press(10.5f, 3.5f); }
        // With no texture chosen, these four presses change nothing: the jet keeps its three
        // children and the stone keeps its scale.
        PressAll();
        var (jet, block) = (GameObject.Find("jet").transform, GameObject.Find("block").transform);
        Assert.Equal(3, jet.childCount);
        Assert.Equal(Vector3.one, GameObject.Find("stone").transform.localScale);

        // With Tex1 chosen, the same presses act. The start flips, the stone's y scale becomes -1,
        // and the block gains one hidden coin, block_1. The jet's handle at (7.75,3) is pressed
        // three times, and its cap at (7.75,6) once.
        InputScript.Tap("Tex1", "CodeInvoke");
        PressAll();
        Press(7.75f, 3);
        Press(7.75f, 6); // rotatelen1, on the cap: the last segment goes
        Engine.Run(15);
        Assert.True(Object.FindObjectOfType<StartPoint>().GetComponent<SpriteRenderer>().flipX);
        Assert.Equal(new Vector3(1, -1, 1), GameObject.Find("stone").transform.localScale);
        // The jet ends with one down segment at (7,4) and its up cap at (7,5), one unit above it.
        Assert.Equal(new Vector3(7, 4, 0), jet.Find("down1").position);
        Assert.Null(jet.Find("down2"));
        Assert.Equal(new Vector3(7, 5, 0), jet.Find("up").position);
        var hidden = block.Find("block_1");
        // The hidden coin sits on the block's own point with its collider off.
        Assert.False(hidden.GetComponent<CircleCollider2D>().enabled);
        Assert.Equal(Vector3.zero, hidden.localPosition);
    }

    [Fact]
    public void ALongPressHeldStillDeletesACell()
    {
        // One goldPos list with two records: coin at (3,3) and moved at (6,3).
        Level.Load(Level.Floor(("goldPos", "coin=3=3=moved=6=3=")), edit: true);
        // The mouse goes down at offset 1 and the script ends at 116 with no release, so the
        // button stays held. The coin is still there at that point and is gone ten frames later.
        Run("1 mouse down 3 3", "116 end");
        Assert.True(GameObject.Find("coin"));
        Engine.Run(10);
        Assert.False(GameObject.Find("coin"));

        // The held button is released first. The press on moved slides to (7,3) two frames later,
        // and more than 140 frames of holding still do not delete it.
        Run("1 mouse up 3 3", "2 mouse down 6 3", "3 mouse move 7 3", "150 end");
        Assert.True(GameObject.Find("moved")); // moved away from the press: no long press
    }

    [Fact]
    public void StretchGrowsATankOnTheHandlesSideUnlessTheNextCellIsTakenAndThePulleyKeepsTwo()
    {
        // A belt piece 0_2 at (0,2), a platform LineMove10_2 at (10,2) with the line cell
        // LineMove11_2 beside it, and a pulley at (5,6).
        Level.Load(Level.Floor(("chuansongdaiPos", "0_2=0=2="), ("movingplatfPos", "LineMove10_2=10=2="),
            ("linemovePos", "LineMove11_2=11=2="), ("hualunPos", "pulley=5=6=")), edit: true);
        new GameObject("-2_2");        // a cell already left of the belt's left piece
        new GameObject("LineMove13_2"); // any object but a line cell stops the platform
        Press(0, 2);                    // a press on a tank shows its handles
        // Presses on the belt's right handle at 1.75 and 2.75, then one on its left handle at
        // -1.75, which -2_2 already blocks.
        Press(1.75f, 2);
        Press(2.75f, 2);
        Press(-1.75f, 2);
        var belt = GameObject.Find("0_2").transform;
        // The children are in child order, not x order. The belt's right piece 3_2 ends at x 3,
        // and its collider is 5 by 1, offset 1 to the right.
        Assert.Equal(new[] { "left", "3_2", "1_2", "2_2" }, belt.Cast<Transform>().Select(t => t.name));
        Assert.Equal(3f, belt.Find("3_2").position.x);
        Assert.Equal((new Vector2(5, 1), new Vector2(1, 0)), (belt.GetComponent<BoxCollider2D>().size, belt.GetComponent<BoxCollider2D>().offset));

        // Show the platform's handles, then press at 10.75, 11.75 and 12.75. LineMove13_2 stops
        // the growth, so the second stretch handle stays at 12.75.
        Press(10, 2);
        for (int x = 0; x < 3; x++) Press(x + 10.75f, 2);
        var platform = GameObject.Find("LineMove10_2").transform;
        Assert.Equal(new[] { "stretch", "stretch", "LineMove11_2", "LineMove12_2" }, platform.Cast<Transform>().Select(t => t.name));
        Assert.Equal(12.75f, platform.GetChild(1).position.x);
        // The grown cell LineMove12_2 has its collider off, and the platform's own collider
        // becomes 3 wide with the given offset.
        Assert.False(platform.Find("LineMove12_2").GetComponent<BoxCollider2D>().enabled);
        Assert.Equal((new Vector2(3, 0.63f), new Vector2(1, 0.183f)), (platform.GetComponent<BoxCollider2D>().size, platform.GetComponent<BoxCollider2D>().offset));

        var pulley = GameObject.Find("pulley").GetComponent<HuaLunAdjuster>();
        Press(4.5f, 7);                 // stretch_l: not below 2
        Press(5.5f, 7);
        // Only the right press counts. The length goes from 2 to 3, the right core ends at (7,6),
        // and the line's x scale equals the length.
        Assert.Equal(3, pulley.length);
        Assert.Equal(new Vector3(7, 6, 0), pulley.rightCore.position);
        Assert.Equal(new Vector3(3, 1, 1), pulley.HoriLine.localScale);
    }

    [Fact]
    public void AHideBlocksCoinsArePressedOnlyWhileShown()
    {
        // A block at (5,3) with two hidden coins, and a cell m at (8,3) to press afterwards.
        Level.Load(Level.Floor(("hidePos", "block=5=3=2="), ("msPos", "m=8=3=")), edit: true);
        var block = GameObject.Find("block").transform;
        Press(5, 3, 6, 6.2f, 4.1f); // the block, not a hidden coin: its coins come along, then show above it
        var coins = block.GetComponentsInChildren<Coin>().Select(c => c.transform).ToArray();
        // The block snaps from (6.2,4.1) to (6,4). Its shown coins stack above it at y 5 and 6,
        // with colliders on.
        Assert.Equal(new Vector3(6, 4, 0), block.position);
        Assert.Equal(new[] { 5f, 6f }, coins.Select(c => c.position.y));
        Assert.All(coins, c => Assert.True(c.GetComponent<CircleCollider2D>().enabled));
        Press(8, 3);                // another cell: the coins go back in, hidden
        Assert.All(coins, c => Assert.False(c.GetComponent<CircleCollider2D>().enabled || c.GetComponent<SpriteRenderer>().enabled));
        // Hidden again, each coin has its collider and sprite off and sits on the block's point.
        Assert.All(coins, c => Assert.Equal(block.position, c.position));
    }

    [Fact]
    public void ARoutePointIsLinkedOnce()
    {
        // Two route points, at (3,3) and (4,3).
        Level.Load(Level.Floor(("routePos", "r=3=3=r=4=3=")), edit: true);
        // The pointer only moves and never presses. It passes over (3,3) and (4,3) twice, yet the
        // saved linemovePos holds the pair only once.
        Run("0 mouse move 3 3", "2 mouse move 4 3", "4 mouse move 3 3", "6 mouse move 4 3", "8 end");
        Assert.Equal("LineMove3_3=3=3=LineMove4_3=4=3=", Gene.CurMapconfig.linemovePos);
        Assert.True(GameObject.Find("LineMove4_3"));
    }

    [Fact]
    public void AHideBlocksHandleIsNoRewardInAPlay()
    {
        // A Go play: the handle's coins and the map's are the rewards, last first; then nothing.
        Level.Load(Level.Floor(("hidePos", "HA=3=2=1=HB=6=2=0=")), edit: true);
        // With Tex1 chosen, HA's handle is pressed twice and HB's once before Go.
        InputScript.Tap("Tex1", "CodeInvoke");
        Press(3.5f, 2.5f);
        Press(3.5f, 2.5f);
        Press(6.5f, 2.5f);
        InputScript.Tap("Go", "OnGoCallback");
        Engine.Run(40);
        var (ha, hb) = (GameObject.Find("HA").GetComponent<BonusBlock>(), GameObject.Find("HB").GetComponent<BonusBlock>());
        // Eight triggers, four on each block, end with 4 points. Once a block's rewards are used
        // up, its further triggers add nothing.
        for (int i = 0; i < 4; i++) { ha.Tirgger(); hb.Tirgger(); }
        Engine.Run(60);
        Assert.Equal(4, LevelManager.Instance.Points);

        // The test play: each head hit sends one hidden coin flying; the last leaves the empty block.
        Level.Load(Level.Floor(("hidePos", "HideA=1=2.2=2=HideB=4=2.2=0=")), edit: true);
        GameObject.Find("TestPlay").GetComponent<Button>().onClick.Invoke();
        var hide = GameObject.Find("HideA").transform;
        // One jump, and one head hit takes one coin, leaving one child.
        Run("0 key down W", "2 key up W", "40 end");
        Assert.Equal(1, hide.childCount);
        // A second jump takes HideA's last coin, and walking right and jumping again then reaches
        // HideB. HideA is left showing the Head's empty sprite, and no exception line may be
        // logged along the way.
        Run("0 key down W", "2 key up W", "40 key down D", "100 key up D", "102 key down W", "104 key up W", "160 end");
        Assert.Equal(0, hide.childCount);
        Assert.Same(GameObject.Find("Head").GetComponent<CollisionDetector>().empty, hide.GetComponent<SpriteRenderer>().sprite);
        Assert.DoesNotContain(Debug.Lines, l => l.StartsWith("Exception"));
    }

    [Fact]
    public void StretchedPlatformsLevelWithTheFloorCarryThePandaOn()
    {
        // Two platforms at x 3 and x 6 on y 0, with the start at (-2,1) and the end at (10,1). The
        // roads list is then set to ground from -3 to 0 and from 7 to 10, leaving a gap from 1 to
        // 6.
        var lists = Level.Floor(("movingplatfPos", "LineMove3_0=3=0=LineMove6_0=6=0="), ("startPos", "start=-2=1="), ("endPos", "end=10=1="));
        lists["roadsPos"] = "g=-3=0=g=-2=0=g=-1=0=g=0=0=g=7=0=g=8=0=g=9=0=g=10=0=";
        Level.Load(lists, edit: true);
        // For each platform: one press shows its handles, then presses at x-0.75 and x-1.75
        // stretch it toward the left.
        foreach (var x in new[] { 3, 6 }) { Press(x, 0); Press(x - 0.75f, 0); Press(x - 1.75f, 0); }
        InputScript.Tap("Go", "OnGoCallback");
        Engine.Run(40);
        // Right is held through the touch axis, and within 200 frames the panda must cross the
        // platforms and reach the end.
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(200);
        Assert.Equal(ELevelState.E_LEVEL_S_SUCCEED, LevelManager.Instance.LevelState);
    }
}
