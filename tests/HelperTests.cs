/*
 * Checks the helper components used around play: the simple character controllers, the follow
 * camera rig, the image and sprite animations, one-off effects, the parallax background and small
 * utilities. Each test builds a scene with SceneBuilder, places objects with At, moves time with
 * Engine, and reads positions, velocities, colors and logged calls. The ranges assume 60 frames to
 * a second, as the 90 frames for the fish's 1.5 s show.
 */
using System.Linq;
using Prime31;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using UnityStandardAssets.Cameras;
using Xunit;

public class HelperTests
{
    /// <summary>
    /// A subclass made only to read the protected m_Pivot, so the test can check which child the
    /// rig took as its pivot.
    /// </summary>
    class Rig : PivotBasedCameraRig { public Transform Pivot => m_Pivot; }

    /// <summary>
    /// Creates a root object with the given components at (x, y), with z 0.
    /// </summary>
    static GameObject At(string name, float x, float y, params System.Type[] comps)
    {
        var go = SceneBuilder.Obj(name, null, comps);
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }

    [Fact]
    public void SimpleControllersMoveAndJumpOnTheirInput()
    {
        SceneBuilder.Build();
        // A ground 30 wide centred at x 10 spans -5 to 25. It is on layer 8 with the Ground tag,
        // under all three movers.
        var ground = At("Ground", 10, 0, typeof(BoxCollider2D));
        ground.GetComponent<BoxCollider2D>().size = new Vector2(30, 1);
        ground.layer = 8;
        ground.tag = "Ground";
        // The three inputs below line up with three movers: D with Walker's Player, the RightBtn
        // press with Runner (tagged Player), and RightArrow with Demo.
        var walker = At("Walker", 2, 1, typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Player));
        var runner = At("Runner", 8, 1, typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Animator));
        runner.tag = "Player";
        SceneBuilder.Obj("RightBtn", SceneBuilder.Canvas, typeof(RectTransform), typeof(Image), typeof(PlayerController)).GetComponent<PlayerController>().right = true;
        var demo = At("Demo", 14, 1, typeof(BoxCollider2D), typeof(Animator), typeof(CharacterController2D), typeof(DemoScene));
        // User gets only Platformer2DUserControl; the check at the end finds a
        // PlatformerCharacter2D on it as well.
        var user = At("User", 0, 3, typeof(Platformer2DUserControl));
        // The hierarchy Rig, then Pivot, then RigCamera exists before the Rig component is added,
        // and the last check expects Pivot as its pivot.
        var pivot = SceneBuilder.Obj("Pivot", At("Rig", 0, 3).transform);
        SceneBuilder.Obj("RigCamera", pivot.transform, typeof(Camera));
        var rig = pivot.transform.parent.gameObject.AddComponent<Rig>();
        Engine.Run(20); // everyone lands
        int f = Time.frameCount;
        // All three inputs start on the same frame and are held for 30 frames.
        InputScript.Run(new[] { $"{f} key down D", $"{f} ui RightBtn OnPointerDown", $"{f} key down RightArrow", $"{f + 30} end" });
        var wb = walker.GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(3, 0), wb.velocity);
        // The main camera follows the walker 2 units behind it on x, at y 0 and z -10.
        Assert.Equal(new Vector3(walker.transform.position.x - 2, 0, -10), Camera.main.transform.position);
        Assert.InRange(runner.GetComponent<Rigidbody2D>().velocity.x, 2.95f, 3.05f); // 2, growing 2 a second
        Assert.InRange(demo.transform.position.x, 17f, 18f);

        // D is released and A pressed at frame 30. One frame later each mover gets its jump: W,
        // the RightBtn's Jump, and UpArrow.
        InputScript.Run(new[] { $"{f + 30} key up D", $"{f + 30} key down A", $"{f + 31} key down W", $"{f + 31} ui RightBtn Jump",
            $"{f + 31} key down UpArrow", $"{f + 40} end" });
        // Walking left turns the walker 180 degrees about y and gives it a velocity of -3.
        Assert.Equal(180f, walker.transform.eulerAngles.y, 3);
        Assert.Equal(-3f, wb.velocity.x);
        Assert.True(walker.transform.position.y > 1.5f && runner.transform.position.y > 1.5f && demo.transform.position.y > 2f);
        Assert.NotNull(user.GetComponent<PlatformerCharacter2D>());
        Assert.Same(pivot.transform, rig.Pivot);
    }

    [Fact]
    public void EffectsAndHelpersPlayInALevel()
    {
        // Play starts a level with a ghost mask at (2,2) and a sky background at (-7,3), and
        // returns the player.
        var player = Level.Play(Level.Floor(("maskPos", "ghost=2=2="), ("bgPos", "sky=-7=3=")));
        var star = Object.Instantiate(SceneBuilder.Prefab("Star", typeof(RectTransform), typeof(Image), typeof(ImageAnim)), SceneBuilder.Canvas).GetComponent<ImageAnim>();
        var fish = At("Fish", 10, 2, typeof(FishJump));
        var saw = At("Saw", 5, 3, typeof(RotateSelf));
        var shard = At("Shard", 6, 3, typeof(Fracture));
        // Effect 1 is placed at (7,3). Both it and the shard are gone after 90 frames.
        var smoke = PersistentSingleton<GameManager>.Instance.PlayEffect(1, new Vector3(7, 3, 0), Quaternion.identity);
        var bg = GameObject.Find("sky").transform;
        // A trigger at the player's x, so the player overlaps it on the first step.
        var video = At("Video", player.transform.position.x, 1, typeof(BoxCollider2D), typeof(PlayVideo));
        video.GetComponent<BoxCollider2D>().isTrigger = true;
        Engine.Step();
        bool played = false;
        star.Play(() => played = true);
        // LogAtFrame prefixes the message with the current frame count in brackets.
        ToolBox.Util.Debugger.LogAtFrame("hi");
        Assert.Contains("[" + Time.frameCount + "]hi", string.Join("\n", Debug.Lines));

        Engine.Run(90);
        Assert.True(played);
        // Going to frame 99 ends on m_sprites[7].
        star.Goto(99);
        Assert.Same(star.m_sprites[7], star.image.sprite);
        Assert.Equal(4f, fish.transform.position.y, 1);          // up 2 in 1.5 s
        Assert.InRange(saw.transform.eulerAngles.z, 100f, 115f); // 72 degrees a second
        Assert.False(shard);
        Assert.False(smoke);
        Assert.Equal(0f, GameObject.Find("ghost").GetComponent<SpriteRenderer>().color.a); // the mask clears near the panda
        // The child's local x ends near 20.4, which is 2.6 below 23.
        Assert.Equal(-2.6f, bg.GetChild(1).localPosition.x - 23, 1);                      // the background drifts left
        var part = bg.GetChild(0).GetComponent<SpriteRenderer>();
        Assert.Equal(0f, part.color.a);                                                     // and its part off view is hidden
        part.transform.position = (Vector2)Camera.main.transform.position;                 // until a wrap brings it back
        Engine.Step();
        Assert.True(part.enabled && part.color.a == 1f);
        // Touching the Video trigger played test.mp4 once and removed the trigger.
        Assert.Equal(new[] { "test.mp4" }, Handheld.Played);
        Assert.False(video);
        Engine.Run(95);
        // After 95 more frames the bridge has recorded exactly one call, getAvailMemory.
        Assert.Equal(new[] { "getAvailMemory" }, AndroidBridge.Calls);
        star.ManualStart();
        Engine.Run(12);
        star.ManualStart(); // restarted halfway: the first run stops, and its end hides nothing
        Engine.Run(12);
        // After the restart the image ends fully opaque, so the first run's end hid nothing.
        Assert.Equal(1f, star.image.color.a);
    }

    /// <summary>
    /// At 1/60 s a frame, a speed of -12 moves 0.2: -22.9 reaches -23.1, past the edge, and 46 is
    /// added to give 22.9. From -22.7 the cloud only reaches -22.9 and stays. A speed of -6000
    /// moves 100 in one step, so 0 goes to -100, and a single wrap of 46 leaves -54 even though
    /// that is still past the edge.
    /// </summary>
    [Theory]
    [InlineData(-12f, -22.9f, 22.9f)]  // leaving left comes back right, twice the width over
    [InlineData(12f, 22.9f, -22.9f)]
    [InlineData(-12f, -22.7f, -22.9f)] // still inside
    [InlineData(-6000f, 0f, -54f)]     // one wrap a frame, even when still past
    public void ParallaxChildrenWrapByTwiceTheWidth(float speed, float x, float expected)
    {
        SceneBuilder.Build();
        // The bg slot's prefab; its first child is the cloud that gets moved.
        var bg = Object.Instantiate(SceneBuilder.SlotPrefab("bg")).GetComponent<ParallaxElementAutoMove>();
        bg.HorizontalSpeed = speed;
        var cloud = bg.transform.GetChild(0);
        cloud.localPosition = new Vector3(x, 1, 0);
        Engine.Step();
        Assert.Equal(expected, cloud.localPosition.x, 3);
    }

    [Theory]
    [InlineData(AnimPalyStyle.Once, "Untagged", true, "destroyed")]
    [InlineData(AnimPalyStyle.Once, "Untagged", false, "hidden")]
    [InlineData(AnimPalyStyle.Once, "Save", false, "last")]
    [InlineData(AnimPalyStyle.Loop, "Untagged", true, "looping")]
    public void SpriteAnimEndsByItsStyle(AnimPalyStyle style, string tag, bool autoDestroy, string end)
    {
        SceneBuilder.Build();
        var prefab = SceneBuilder.Prefab("anim", typeof(SpriteRenderer), typeof(SpriteAnim));
        prefab.tag = tag;
        var sa = prefab.GetComponent<SpriteAnim>();
        sa.playStyle = style;
        sa.OnecAutoDestory = autoDestroy;
        sa.autoStart = true;
        var go = Object.Instantiate(prefab);
        Engine.Run(30);
        Assert.Equal(end, !go ? "destroyed" : !go.activeSelf ? "hidden" : go.GetComponent<SpriteRenderer>().sprite == sa.m_sprites[7] ? "last" : "looping");
    }

    [Fact]
    public void DestroyChildrenTakesEffectAtTheFrameEnd()
    {
        SceneBuilder.Build();
        var parent = new GameObject("parent").transform;
        for (int i = 0; i < 3; i++) new GameObject("c" + i).transform.SetParent(parent);
        // The call returns with all three children still attached; they are gone only after the
        // next step.
        parent.DestroyChildren();
        Assert.Equal(3, parent.childCount);
        Engine.Step();
        Assert.Equal(0, parent.childCount);
    }
}
