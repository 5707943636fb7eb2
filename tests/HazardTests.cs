using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using static Play;

/// <summary>The rules the play jobs rest on: pads, blocks, skills, zones, enemies, shots and the respawn.</summary>
public class HazardTests
{
    static LevelManager LM => LevelManager.Instance;

    [Theory]
    [InlineData(0, 0f, 0.95f, 0, 1)]   // up: from above, bounced up
    [InlineData(90, -0.9f, 0f, -1, 0)] // left side: pushed left
    [InlineData(180, 0f, -0.95f, 0, -1)] // down: from below, thrown down
    [InlineData(270, 0.9f, 0f, 1, 0)]  // right side: pushed right
    public void ElasticBlock_PushesTheWayItsZRotationFaces(int z, float dx, float dy, int sx, int sy)
    {
        Level.Play(Level.Floor(("floatupPos", "pad=10=5=" + z + "=")));
        Put(10 + dx, 5 + dy);
        Panda.GetComponent<Rigidbody2D>().velocity = new Vector2(-dx, -dy) * 3; // pressed against it
        Engine.Run(4);
        var v = Panda.GetComponent<Rigidbody2D>().velocity;
        Assert.Equal(sx, Math.Sign((int)(v.x / 5)));
        Assert.Equal(sy, Math.Sign((int)(v.y / 10)));
        Engine.Run(30);
        Assert.NotNull(GameObject.Find("pad")); // it stays after its bounce animation
    }

    [Fact]
    public void BonusBlock_GivesItsChildrenOutLastFirstThenShowsEmpty()
    {
        Level.Play(Level.Floor(("hidePos", "box=10=3=3=")));
        var box = GameObject.Find("box").GetComponent<BonusBlock>();
        var kids = Enumerable.Range(0, 3).Select(i => box.transform.GetChild(i).GetComponent<Renderer>()).ToArray();
        foreach (var shown in new[] { 2, 1, 0 })
        {
            Assert.False(kids[shown].enabled);
            box.Tirgger();
            Assert.True(kids[shown].enabled);
            Assert.Equal(shown, kids.Count(k => !k.enabled));
        }
        box.Tirgger(); // nothing left: no throw
        Assert.Equal(box.EmptyBoxSprite, box.GetComponent<SpriteRenderer>().sprite);
        Engine.Run(60);
        Assert.Equal(3, LM.Points);
    }

    [Theory]
    [InlineData(false, 3.6f)]
    [InlineData(true, 2.6f)] // a block above stops the push
    public void PushBlock_RisesFromBelowUnlessABlockSitsAboveIt(bool blocked, float y)
    {
        Level.Play(Level.Floor(("pushPos", "pb=3=2.6="), ("roadsPos", Level.Floor()["roadsPos"] + (blocked ? "ground=3=3.6=" : ""))));
        RunTo(2.9f);
        Press("Jump", 10);
        Engine.Run(40);
        Assert.Equal(y, GameObject.Find("pb").transform.position.y, 3);
    }

    [Theory]
    [InlineData(true)]  // lands on top: the contact is above the stomp line
    [InlineData(false)] // runs into its side: below the line
    public void GiveDamageToPlayer_StompedFromAboveElseHurts(bool fromAbove)
    {
        var p = Level.Play(Level.Floor(("bazz1Pos", "enemy=5=1=")));
        var enemy = GameObject.Find("enemy");
        if (fromAbove) Put(5, 2.5f);
        else InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        for (int i = 0; i < 120 && enemy.activeSelf && !p.BehaviorState.IsDead; i++) Engine.Step();
        Assert.Equal(!fromAbove, enemy.activeSelf);
        Assert.Equal(fromAbove ? 10 : 0, LM.Points);
        Assert.Equal(!fromAbove, p.BehaviorState.IsDead);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Respawn_BlocksGoBackOnlyWhenTheLevelFailedThePushBlockAlways(bool failed)
    {
        var p = Level.Play(Level.Floor(("hidePos", "bonus=4=4=1="), ("cubeePos", "elastic=6=4="), ("clockPos", "time=8=4="), ("pushPos", "push1=10=4=")));
        var blocks = new[] { "bonus", "elastic", "time", "push1" }.Select(GameObject.Find).ToArray();
        foreach (var b in blocks) b.transform.position += Vector3.up;
        var time = (blocks[2].GetComponent<SpriteRenderer>(), blocks[2].GetComponent<Collider2D>());
        time.Item1.enabled = time.Item2.enabled = false; // vanished, as the end of its shake leaves it
        if (failed) { LM.KillPlayer(); Engine.Run(15); }
        else LM.CurrentCheckPoint.SpawnPlayer(p);
        Assert.Equal(new[] { failed, failed, failed, true }, blocks.Select(b => b.transform.position.y == 4f));
        Assert.Equal(failed, time.Item1.enabled && time.Item2.enabled);
    }

    [Theory]
    [InlineData(RoleType.E_ROLE_ROLL)]   // rolls on at RollSpeed without the run button
    [InlineData(RoleType.E_ROLE_GLIDE)]  // jumping into a grab bar with Fire held, hangs from it
    [InlineData(RoleType.E_ROLE_SHIELD)] // runs through a spike unhurt while Fire is held
    public void Fire_ActsByTheRole(RoleType role)
    {
        var p = Level.Play(Level.Floor(("shengsuoPos", "bar=3=3="), ("hurtPos", "spike=6=1=")));
        PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex = role;
        if (role == RoleType.E_ROLE_GLIDE) { RunTo(2.9f); InputScript.Tap("Jump", "SetDownState", "Jump"); Engine.Run(3); }
        if (role == RoleType.E_ROLE_SHIELD) InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        InputScript.Tap("Fire", "SetDownState", "Fire");
        Engine.Run(20);
        if (role == RoleType.E_ROLE_ROLL) Assert.InRange(p.transform.position.x, 3.5f, 4.5f);
        Engine.Run(40);
        if (role == RoleType.E_ROLE_GLIDE) Assert.True(p.BehaviorState.GrabBaring && p.transform.position.y > 2.5f);
        if (role == RoleType.E_ROLE_SHIELD) Assert.True(p.transform.position.x > 4.5f && p.Health == 3 && !p.BehaviorState.IsDead);
    }

    [Theory]
    [InlineData("twoheightPos", "z=3=1=")]  // Spring throws it up
    [InlineData("zhouyuPos", "z=3=1=")]     // GravityStone turns its gravity, the camera goes grey
    [InlineData("kaiguan3Pos", "z=3=1=1=")] // WaterArea: in water, slowed to 0.3 of the run
    [InlineData("liushaPos", "z=3=1=")]     // SlowArea: it may jump from inside
    public void Zones_ActOnThePandaRunningIn(string list, string record)
    {
        var p = Level.Play(Level.Floor((list, record)));
        RunTo(2f);
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(6);
        var v = p.GetComponent<Rigidbody2D>().velocity;
        if (list == "twoheightPos") Assert.True(v.y > 5f);
        if (list == "zhouyuPos") Assert.True(p.GravityConfuse && v.y > 0f && Object.FindObjectOfType<BWEffect>().intensity == 1f);
        if (list == "kaiguan3Pos") Assert.True(p.InWater && Math.Abs(v.x - 1.5f) < 0.01f);
        if (list == "liushaPos") Assert.True(p.BehaviorState.WallClinging);
    }

    [Theory]
    [InlineData("liushaPos", "z=3=1=")]     // SlowArea: run out of it, no more clinging
    [InlineData("kaiguan3Pos", "z=3=1=1=")] // WaterArea: jumped out, no more in water
    [InlineData("twoheightPos", "z=3=1=")]  // Spring: the walker going in throws no one
    public void Zones_AWalkerComingInLeavesThePandaToThem(string list, string record)
    {
        var p = Level.Play(Level.Floor((list, record), ("monsterPos", "walker=7=1=")));
        if (list != "twoheightPos") RunTo(2.5f);
        var walker = GameObject.Find("walker").transform;
        while (walker.position.x > 4.1f) Engine.Step(); // about to come in from the right
        InputScript.Tap("Left", "SetAxisNegativeState", "Horizontal");
        if (list == "kaiguan3Pos") InputScript.Tap("Jump", "SetDownState", "Jump");
        float top = 0;
        for (int i = 0; i < 30; i++, Engine.Step()) top = Math.Max(top, p.transform.position.y);
        Assert.False(p.InWater || p.BehaviorState.WallClinging);
        Assert.True(p.transform.position.x < 2f && top < (list == "kaiguan3Pos" ? 3.5f : 1.5f)); // only its own jump lifts it
    }

    [Fact]
    public void WaterArea_StillLetsThePandaGoAfterAMinimapPause()
    {
        var p = Level.Play(Level.Floor(("kaiguan3Pos", "z=3=1=1=")));
        RunTo(2.5f);
        InputScript.Tap("MiniMap", "OnMiniMapClick");
        Engine.Run(5);
        InputScript.Tap("Space", "ClickSpace");
        InputScript.Tap("Left", "SetAxisNegativeState", "Horizontal");
        InputScript.Tap("Jump", "SetDownState", "Jump");
        Engine.Run(30);
        Assert.False(p.InWater);
    }

    [Fact]
    public void Tumbleweed_HopsTowardThePandaAndBreaksOnIt()
    {
        var p = Level.Play(Level.Floor(("fengguncaoPos", "weed=10=1=")));
        var weed = GameObject.Find("weed");
        float top = 0;
        for (int i = 0; i < 300 && weed; i++, Engine.Step()) top = Math.Max(top, weed.transform.position.y);
        Assert.True(top > 1.8f); // hops
        Assert.True(weed == null);
        Assert.True(p.BehaviorState.IsDead);
    }

    [Theory]
    [InlineData(true, false)]  // stays against it: bitten again, and the fish stays after its bites
    [InlineData(false, false)] // leaves while a bite plays: that bite lands, no other comes
    [InlineData(false, true)]  // leaves and comes back while it plays: bitten as if it stayed, not twice as often
    public void DangerFish_BitesThePandaOnlyWhileItTouchesIt(bool stays, bool comesBack)
    {
        var p = Level.Play(Level.Floor(("eyuPos", "fish=3=1=")));
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(50); // the bite starts 0.5 s after the touch
        if (!stays) InputScript.Tap("Left", "SetAxisNegativeState", "Horizontal");
        Engine.Run(15);
        if (!stays) InputScript.Tap(comesBack ? "Right" : "Left", comesBack ? "SetAxisPositiveState" : "SetAxisNeutralState", "Horizontal");
        Engine.Run(35);
        Assert.Equal(3, p.Health); // the bite hurts 2 s after the touch
        Engine.Run(40);
        Assert.Equal(2, p.Health);
        Engine.Run(stays || comesBack ? 210 : 300);
        Assert.Equal((stays || comesBack ? 1 : 2, true), (p.Health, GameObject.Find("fish") != null));
    }

    [Theory]
    [InlineData("huopaoPos", "shooter=-3=1=180=")] // a cannon turned to fire right, at the panda
    [InlineData("guaiwu5Pos", "shooter=3.5=1=0=")] // a thrower: its shot falls on the panda
    [InlineData("jiguangPos", "shooter=4=1=90=")]   // a laser turned 90: a beam to the left
    public void Shots_FromTheMapFireOnceTheLevelRunsKillThePandaAndAreGoneAfterTheDeath(string list, string record)
    {
        Level.Load(Level.Floor((list, record)));
        Engine.Run(60);
        Assert.Empty(Shots());
        InputScript.Tap("Go", "OnGoCallback");
        Engine.Run(2);
        Assert.All(Shots(), s => Assert.Equal(GameObject.Find("shooter"), s.Owner));
        Assert.Equal(list == "jiguangPos", !Shots().Any());
        for (int i = 0; i < 150 && !Panda.BehaviorState.IsDead; i++) Engine.Step();
        Assert.True(Panda.BehaviorState.IsDead);
        Engine.Run(1);
        Assert.Empty(Shots());
    }

    static Projectile[] Shots() => Object.FindObjectsOfType<Projectile>().Where(s => !(s is LaserProjectile)).ToArray();

    [Fact]
    public void Cannonball_StompedGoesBackToItsCannonWhichFiresItAgain()
    {
        Level.Play(Level.Floor(("huopaoPos", "cannon=8=1=0=")));
        var ball = Object.FindObjectOfType<Cannonball>();
        for (int i = 0; i < 100 && ball.transform.position.x > 3f; i++) Engine.Step();
        Press("Jump", 10);
        for (int i = 0; i < 40 && ball.gameObject.activeSelf; i++) Engine.Step();
        Assert.False(ball.gameObject.activeSelf);
        Assert.False(Panda.BehaviorState.IsDead);
        for (int i = 0; i < 150 && !ball.gameObject.activeSelf; i++) Engine.Step();
        Assert.True(ball.gameObject.activeSelf && ball.transform.position.x > 7.5f); // fired again
    }

    [Fact]
    public void PathedProjectile_FliesToItsEndAndIsGone()
    {
        Level.Play(Level.Floor());
        var end = new GameObject("end").transform;
        end.position = new Vector3(8, 1, 0);
        var shot = new GameObject("shot").AddComponent<PathedProjectile>();
        shot.transform.position = new Vector3(2, 1, 0);
        shot.Initialize(end, 6f);
        Engine.Run(30);
        Assert.Equal(5f, shot.transform.position.x, 1);
        Engine.Run(32);
        Assert.True(shot == null);
    }

    [Fact]
    public void CollisionDetector_AHeadHittingABoxMakesItFlyAway()
    {
        Level.Play(Level.Floor(("xiangziPos", "box=5=1=")));
        var head = SceneBuilder.Obj("head", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(CollisionDetector));
        head.tag = "Head";
        head.transform.position = new Vector3(5, 3, 0);
        var box = GameObject.Find("box");
        Engine.Run(30);
        Assert.True(box.transform.position.y > 1.5f);
        Engine.Run(20);
        Assert.True(box == null);
    }
}
