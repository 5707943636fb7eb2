/*
 * Runs the game without a screen by pressing its on-screen input buttons and stepping the engine
 * frame by frame, then checks running, the camera, skills, pickups, blocks, enemies and respawn on
 * small generated maps. Play's helpers build a map's lists, press and release buttons by naming
 * their states through InputScript.Tap, and place the panda. Each test starts a level with
 * Level.Play and then alternates input with Engine.Run or Engine.Step before asserting on the
 * shared GameManager and LevelManager singletons. An input stays held from its down tap until its
 * up tap, so each assertion sees every frame run in between.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnitySampleAssets.CrossPlatformInput;
using Xunit;
using static Play;

/// <summary>Input and map helpers of the play tests.</summary>
public static class Play
{
    /// <summary>
    /// Read from the GameManager singleton on every access rather than cached, so helpers always
    /// act on the player it holds at that moment.
    /// </summary>
    public static CharacterBehavior Panda => PersistentSingleton<GameManager>.Instance.Player;

    /// <summary>The floor of Level.Floor without the cells at the given x.</summary>
    public static Dictionary<string, string> Gaps(int[] gaps, params (string, string)[] more)
    {
        // Starts from the usual floor plus the extra lists, then overwrites its roadsPos entry, so
        // any ground Level.Floor put there is replaced.
        var lists = Level.Floor(more);
        // One ground cell per x from 0 to 20 at y 0, skipping the gap values; for gaps {8} the
        // string goes from ground=7=0= straight to ground=9=0=, leaving a one-cell hole at x 8.
        lists["roadsPos"] = string.Concat(Enumerable.Range(0, 21).Where(x => !gaps.Contains(x)).Select(x => "ground=" + x + "=0="));
        return lists;
    }

    /// <summary>Holds Right until the panda passes x, then lets go.</summary>
    public static void RunTo(float x)
    {
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        // Capped at 400 frames so a blocked or fallen panda never hangs the test; callers must
        // check where it actually ended.
        for (int i = 0; i < 400 && Panda.transform.position.x < x; i++) Engine.Step();
        InputScript.Tap("Right", "SetAxisNeutralState", "Horizontal");
    }

    /// <summary>Holds a button (Jump, Fire) for some frames.</summary>
    public static void Press(string button, int frames = 1)
    {
        // The button stays down for exactly the given number of Engine.Run frames, then is
        // released.
        InputScript.Tap(button, "SetDownState", button);
        Engine.Run(frames);
        InputScript.Tap(button, "SetUpState", button);
    }

    /// <summary>An object by name, inactive ones too.</summary>
    public static GameObject Find(string name) => Object.FindObjectsOfType<Transform>(true).First(t => t.name == name).gameObject;

    /// <summary>Puts the panda at (x, y), still.</summary>
    public static void Put(float x, float y)
    {
        Panda.transform.position = new Vector3(x, y, 0);
        // Velocity is cleared too, or the panda would keep the speed it had before the move.
        Panda.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
}

/// <summary>The play jobs, each run from the start on a small map with the on-screen buttons.</summary>
public class PlayTests
{
    static LevelManager LM => LevelManager.Instance;

    [Fact]
    public void RunAndJump_ButtonsMoveThePandaOnTheGroundAndTheCameraFollows()
    {
        // Level.Floor with no extra lists gives plain ground, and Level.Play returns the player it
        // started.
        var p = Level.Play(Level.Floor());
        var cam = Camera.main.transform;
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(60);
        Assert.InRange(p.transform.position.x, 5f, 7f); // 5 units a second
        Assert.InRange(p.transform.position.y, 0.9f, 1f);
        // The camera trails the panda by about one unit on x, within 0.1 either way.
        Assert.InRange(cam.position.x, p.transform.position.x - 1.1f, p.transform.position.x - 0.9f);

        // Jump is still held while the mid-air checks run and is released only afterwards.
        InputScript.Tap("Jump", "SetDownState", "Jump");
        Engine.Run(20);
        Assert.True(p.transform.position.y > 2.5f && !p.GetComponent<AgentController>().State.IsGrounded);
        Assert.True(cam.position.y > 0.5f);
        InputScript.Tap("Jump", "SetUpState", "Jump");
        InputScript.Tap("Right", "SetAxisNeutralState", "Horizontal");
        Engine.Run(60);
        // Sixty frames with no input let the panda land, so the slider check starts from standing.
        Assert.True(p.GetComponent<AgentController>().State.IsGrounded);

        // The slider at its left end is axis -1: the panda runs back.
        float x = p.transform.position.x;
        InputScript.Tap("AxisScrollbar", "set_value", "0.5");
        InputScript.Tap("AxisScrollbar", "set_value", "0");
        Engine.Run(30);
        // Sixty frames of running right covered 5 to 7 units, so thirty frames to the left should
        // cover about 2.5, checked as 2 to 3.
        Assert.InRange(p.transform.position.x, x - 3f, x - 2f);
    }

    [Theory]
    [InlineData("cubefPos", "t=8=0=0=")]          // crushed
    [InlineData("fanzhuanbanPos", "t=8=0=")]      // turns
    [InlineData("kaiguan2Pos", "t=8=0=c#gold#8#4=")] // opens: its coin turns into a block
    public void RoleSkill_TheSkillObjectMakesADropperWhoseFireSetsOffTheBlockBelow(string list, string record)
    {
        // The gap at x 8 leaves room under the tested record, which sits at x 8, and the skill
        // object starts at x 3.
        Level.Play(Gaps(new[] { 8 }, ("kaiguan5Pos", "skill=3=1=4="), (list, record))); // role 4: drop
        var skill = GameObject.Find("skill");
        var t = GameObject.Find("t");
        // Running to 7.9 passes the skill at x 3, which switches the role and hides the skill
        // object, and stops just short of the gap.
        RunTo(7.9f);
        Assert.Equal(RoleType.E_ROLE_DROP, PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex);
        Assert.False(skill.activeSelf);
        // The jump and 20 frames of waiting put the dropper in the air before Fire is pressed.
        Press("Jump");
        Engine.Run(20);
        Press("Fire");
        Engine.Run(40);
        // The expected effect is chosen by list name: cubefPos hides the block and plays
        // sfx_crush, fanzhuanbanPos turns off its collider, and kaiguan2Pos puts the coin c on
        // layer 8.
        if (list == "cubefPos") Assert.True(!t.activeSelf && Object.FindObjectsOfType<AudioSource>().Any(a => a.clip && a.clip.name == "sfx_crush"));
        else if (list == "fanzhuanbanPos") Assert.False(t.GetComponent<Collider2D>().enabled);
        else Assert.Equal(8, Find("c").layer);
    }

    [Fact]
    public void Collect_CoinsStarsStimpackSwitchAndTheBonusBlocksCoinsFromBelow()
    {
        // Two coins at x 3 and 4, stars 1 and 2 at x 6 and 6.5, a stimpack at 7, a switch at 8
        // naming its block k, and a box at x 10, y 2.6.
        var p = Level.Play(Level.Floor(("goldPos", "coin=3=1=coin=4=1="), ("bazzPos", "1=6=1=2=6.5=1="), ("bloodPos", "blood=7=1="),
            ("hidePos", "box=10=2.6=2="), ("kaiguan1Pos", "switch=8=1=k#8#4=")));
        // Health is set to 1, so the stimpack shows as a rise to 2.
        p.Health = 1;
        Assert.False(Find("k").activeSelf); // hidden until the switch is touched
        RunTo(9.9f);
        Assert.True(Find("k").activeSelf); // the switch shows its block
        Engine.Run(30);
        // The two coins give 2 points.
        Assert.Equal(2, LM.Points);
        Assert.Equal(2, LM.StarCount);
        Assert.IsType<UIStarEffectContext>(PersistentSingleton<ContextManager>.Instance.PeekOrNull());
        Assert.Equal(2, p.Health);
        // Each long jump under the box adds one coin, so points go from 2 to 4.
        Press("Jump", 10);
        Engine.Run(60);
        Press("Jump", 10);
        Engine.Run(60);
        Assert.Equal(4, LM.Points);

        Engine.Run(90); // both flights are done: each star is in its own slot, the view is gone
        // Star i + 1 is the object named "1" or "2"; comparing as Vector2 means only x and y must
        // match the slot.
        for (int i = 0; i < 2; i++) Assert.Equal((Vector2)LM.StarSlots[i].position, (Vector2)Find("" + (i + 1)).transform.position);
        Assert.Null(PersistentSingleton<ContextManager>.Instance.PeekOrNull());
    }

    [Fact]
    public void Blocks_PushBlockRisesBeltCarriesPubuDropsAndComesBackCrossClosesBehindPulleyTips()
    {
        // Floor gaps at 6 under the belt and at 16 to 18 under the pulley at x 17.
        var p = Level.Play(Gaps(new[] { 6, 16, 17, 18 }, ("pushPos", "pb=3=2.6="), ("lvdaiPos", "belt=6=0="),
            ("pubuPos", "fall=10=1="), ("crossPos", "oneway=13=1="), ("hualunPos", "hl=17=3.75=")));
        RunTo(2.9f);
        Press("Jump", 10);
        Engine.Run(40);
        // Jumping under the push block at y 2.6 lifts it one unit, to 3.6, checked to 3 decimal
        // places.
        Assert.Equal(3.6f, GameObject.Find("pb").transform.position.y, 3);
        RunTo(6f);
        // Two frames to settle on the belt, then six frames with no input in which a belt speed of
        // -2 carries the panda left by more than 0.1.
        Engine.Run(2);
        float x = p.transform.position.x;
        Engine.Run(6);
        Assert.Equal(-2f, p.RelativeSpeed.x);
        Assert.True(p.transform.position.x < x - 0.1f);
        // Running to 14.5 passes the fall block at 10, which drops away and is hidden, and the
        // one-way block at 13, whose collider is solid afterwards.
        RunTo(14.5f);
        var fall = Find("fall");
        Assert.False(fall.activeSelf);
        Assert.False(GameObject.Find("oneway").GetComponent<BoxCollider2D>().isTrigger);
        // After 180 frames the fall block is active again at its start, (10, 1).
        Engine.Run(180);
        Assert.True(fall.activeSelf);
        Assert.Equal(new Vector3(10, 1, 0), fall.transform.position);

        Put(16, 1f); // on the pulley's left board, hanging at the floor's height: that side goes down, the other up
        Engine.Run(30);
        float l = GameObject.Find("lban").transform.position.y, r = GameObject.Find("rban").transform.position.y;
        // A y gap of about 0.95 between the panda and the left board means it is standing on the
        // board.
        Assert.True(l < -0.2f && r > 0.2f && Mathf.Abs(p.transform.position.y - l - 0.95f) < 0.1f); // the panda rides it down
    }

    [Fact]
    public void Blocks_TimeBlockShakesUnderThePandaVanishesAndReturns()
    {
        var p = Level.Play(Level.Floor(("clockPos", "tb=5=1.5=")));
        var tb = GameObject.Find("tb");
        RunTo(3f);
        // Right is held again through the jump, then released at x 4.9 or after 30 frames.
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Press("Jump", 10);
        for (int i = 0; i < 30 && p.transform.position.x < 4.9f; i++) Engine.Step();
        InputScript.Tap("Right", "SetAxisNeutralState", "Horizontal");
        Engine.Run(20);
        Assert.True(p.transform.position.y > 2.5f); // on the block
        Assert.NotEqual(5f, tb.transform.position.x); // shaking
        // Two hundred frames on the block are enough for it to vanish and drop the panda.
        Engine.Run(200);
        Assert.False(tb.GetComponent<SpriteRenderer>().enabled);
        Assert.True(p.transform.position.y < 1f); // fell through
        RunTo(8f);
        // Away from the block, 260 frames later it is visible again at its start, (5, 1.5).
        Engine.Run(260);
        Assert.True(tb.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(new Vector3(5, 1.5f, 0), tb.transform.position);
    }

    [Fact]
    public void Enemies_AStompKillsTheWalkerTheThiefTakesThePoints()
    {
        var p = Level.Play(Level.Floor(("monsterPos", "walker=7=1="), ("xiaotouPos", "thief=19=1=")));
        var walker = GameObject.Find("walker");
        // Waits up to 300 frames for the walker to come within x 3, then a 25-frame jump lands on
        // it.
        for (int i = 0; i < 300 && walker.transform.position.x > 3f; i++) Engine.Step();
        Press("Jump", 25);
        Engine.Run(40);
        Assert.False(walker.activeSelf);
        Assert.Equal(10, LM.Points);

        var thief = GameObject.Find("thief");
        // The loop ends once the thief is destroyed, because Unity reports a destroyed object as
        // null.
        for (int i = 0; i < 400 && thief; i++) Engine.Step();
        Assert.True(thief == null);
        // The thief took the 10 points from the stomp, leaving 0, and the panda is still alive.
        Assert.Equal(0, LM.Points);
        Assert.False(p.BehaviorState.IsDead);
    }

    [Fact]
    public void DieAndRespawn_AFallKillsThePandaWhoComesBackAtTheCheckPointWithTheBlocksReset()
    {
        // Gaps at 9 and 10 make a hole past the checkpoint at 5, and the thief starts at x 25,
        // beyond the floor's last cell at 20.
        var p = Level.Play(Gaps(new[] { 9, 10 }, ("savePos", "cp=5=1="), ("pushPos", "pb=3=2.6="), ("xiaotouPos", "thief=25=3=")));
        var thief = Find("thief");
        Engine.Run(180); // the thief falls past the floor's end: the level limits put it away
        Assert.False(thief.activeSelf);
        RunTo(2.9f);
        Press("Jump", 10);
        Engine.Run(40);
        var pb = GameObject.Find("pb");
        Assert.Equal(3.6f, pb.transform.position.y, 3);
        // Running to 9.5 drops the panda into the hole: 20 frames later the level has failed, and
        // 40 more bring it back to running.
        RunTo(9.5f);
        Engine.Run(20);
        Assert.Equal(ELevelState.E_LEVEL_S_FAILED, LM.LevelState);
        Engine.Run(40);
        Assert.Equal(ELevelState.E_LEVEL_S_RUNING, LM.LevelState);
        // After respawn the panda is at the checkpoint's x of 5 with health 3, the push block is
        // back at 2.6, and the thief is active again.
        Assert.Equal(5f, p.transform.position.x, 1);
        Assert.Equal(3, p.Health);
        Assert.Equal(2.6f, pb.transform.position.y, 3);
        Assert.True(thief && thief.activeSelf);
    }
}
