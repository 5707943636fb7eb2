/*
 * Runs a level from its map data through its screens. Maps are MapConfig lists of name=x=y=
 * records, loaded either as JSON through SceneBuilder or through the Level helpers. The tests then
 * check what was placed and where, the bounds, the level state and the stack of screens in
 * ContextManager. PlayerPrefs carry the money, props, volumes and rating between runs, so tests
 * that touch them clear them before and after. Screens, Data and Lm are read again on every use
 * and never cached.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The level's flow around the play: loading, the ready screen, the end, the in-level screens.</summary>
public class LevelFlowTests
{
    static ContextManager Screens => PersistentSingleton<ContextManager>.Instance;
    static DataManager Data => PersistentSingleton<DataManager>.Instance;
    static LevelManager Lm => LevelManager.Instance;

    // The parent a MapConfig list's objects go under ("gold" for goldPos).
    static Transform Parent(string slot) =>
        SceneBuilder.Cell.parents[Array.IndexOf(SceneBuilder.Cell.prefabs, SceneBuilder.SlotPrefab(slot))];

    /// <summary>
    /// Serializes a MapConfig named test. Each dictionary entry is written by reflection into the
    /// public field of the same name, so a mapName entry overrides test.
    /// </summary>
    static string Json(Dictionary<string, string> lists)
    {
        var map = new MapConfig { mapName = "test" };
        // A key with no matching public field makes GetField return null, and SetValue then
        // throws.
        foreach (var kv in lists) typeof(MapConfig).GetField(kv.Key).SetValue(map, kv.Value);
        return JsonUtility.ToJson(map);
    }

    [Fact]
    public void LoadingALevelPlacesEverySlotBoundsItAndOpensTheReadyScreen()
    {
        SceneBuilder.Build();
        var role = GameObject.Find("Role").transform;
        var mask = GameObject.Find("Mask");
        // Eight lists, one of them with two records. The map goes in as JSON, like a saved map.
        SceneBuilder.LoadMap(Json(new Dictionary<string, string>
        {
            { "roadsPos", "ground=0=0=ground=1=0=" }, { "goldPos", "coin=3=2=" }, { "startPos", "start=1=1=" },
            { "clockPos", "clock=2=4=" }, { "cubehPos", "cubeh=4=3=" }, { "xiangziPos", "box=-2=3=" }, { "fakePos", "fake=6=1=" },
            { "routePos", "route=0=3=" },
        }));
        // Three frames in, loading is still under way: fewer than 7 is reported, the mask is
        // shown, and the role is already past -4.7.
        Engine.Run(3);
        Assert.True(SceneBuilder.Cell.LoadSucc() < 7);
        Assert.True(mask.activeSelf);
        Assert.True(role.position.x > -4.7f);

        // After 30 more frames 7 is reported, and every record stands under its slot's parent at
        // its x, y.
        Engine.Run(30);
        Assert.Equal(7, SceneBuilder.Cell.LoadSucc());
        foreach (var (slot, name, x, y) in new[] { ("roads", "ground", 1, 0), ("gold", "coin", 3, 2), ("start", "start", 1, 1),
            ("clock", "clock", 2, 4), ("cubeh", "cubeh", 4, 3), ("xiangzi", "box", -2, 3), ("fake", "fake", 6, 1), ("route", "route", 0, 3) })
            Assert.Contains(Parent(slot).Cast<Transform>(), t => t.name == name && t.position == new Vector3(x, y, 0));
        var limits = Lm.Limits;
        // The bounds follow the placed points. The x range -2 to 6 is widened by one on each side.
        // The bottom is the lowest y, 0, minus 2, and the top is the highest y, 4, plus 10.
        Assert.Equal((-3f, 7f, -2f, 14f), (limits.LeftLimit, limits.RightLimit, limits.BottomLimit, limits.TopLimit));
        Assert.False(mask.activeSelf);
        // The ready screen is on top of the stack, and the level waits, paused.
        Assert.IsType<UIGameReadyViewContext>(Screens.PeekOrNull());
        Assert.Equal(ELevelState.E_LEVEL_S_PAUSE, Lm.LevelState);
    }

    [Fact]
    public void TheReadyScreenSellsAPropForCoinsAndGoStartsTheLevel()
    {
        PlayerPrefs.DeleteAll();
        try
        {
            // A dnsPos mask, Hide, at (5,3). The ready menu lists one item, the eye, and shows 100
            // coins to spend.
            Level.Load(Level.Floor(("dnsPos", "Hide=5=3=a#b=")));
            var items = GameObject.Find("GameReadyMenu").transform.Find("ScrollView/ScrollContent");
            Assert.Equal(1, items.childCount);
            var eye = items.GetChild(0).Find("Board");
            Assert.Equal("See what the masks hide", eye.Find("Image/Text").GetComponent<Text>().text);
            Assert.Equal("100", GameObject.Find("TextMoney").GetComponent<Text>().text);

            // The buy costs 50, marks the eye owned, and shows Hide at half alpha.
            InputScript.Tap("BtnBuyCoin", "onClick");
            Assert.Equal("50", GameObject.Find("TextMoney").GetComponent<Text>().text);
            Assert.True(eye.Find("Owne").gameObject.activeSelf);
            Assert.Equal(0.5f, GameObject.Find("Hide").GetComponent<SpriteRenderer>().color.a);

            // Go closes the ready screen. Forty frames later the player stands on the floor under
            // the start at x 1, and the level is running.
            InputScript.Tap("Go", "OnGoCallback");
            Engine.Run(40);
            var player = PersistentSingleton<GameManager>.Instance.Player;
            Assert.True(player.gameObject.activeSelf);
            Assert.Equal(1f, player.transform.position.x, 1);
            Assert.InRange(player.transform.position.y, 0.9f, 1.05f); // on the floor below the start
            Assert.Equal(ELevelState.E_LEVEL_S_RUNING, Lm.LevelState);
            Assert.Null(Screens.PeekOrNull());

            SceneBuilder.Build(); // the next run reads what was saved
            Assert.Equal((50, true), (Data.User.Money, Data.User.Props[0]));
        }
        finally { PlayerPrefs.DeleteAll(); }
    }

    [Fact]
    public void ABuyWithTooFewCoinsOrOfAnOwnedPropChangesNothing()
    {
        PlayerPrefs.DeleteAll();
        Level.Load(Level.Floor());
        var ready = UnityEngine.Object.FindObjectOfType<UIGameReadyView>();
        // 40 is below the eye's price of 50, so the call leaves both the money and the prop
        // unchanged.
        Data.User.Money = 40;
        ready.OnShopItemBuyCallBack(false, 0); // the eye costs 50
        Assert.Equal((40, false), (Data.User.Money, Data.User.Props[0]));
        // From 120, only one buy is charged, so 120 - 50 = 70 after both calls.
        Data.User.Money = 120;
        ready.OnShopItemBuyCallBack(false, 0);
        ready.OnShopItemBuyCallBack(false, 0); // owned already
        Assert.Equal((70, true), (Data.User.Money, Data.User.Props[0]));
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void BackClosesTheReadyScreenWithoutStartingTheLevel()
    {
        Level.Load(Level.Floor());
        // Back pops the ready screen. After 30 frames the menu object is gone, no screen is left,
        // and the level stays paused.
        InputScript.Tap("Back", "OnBackCallback");
        Engine.Run(30);
        Assert.Null(Screens.PeekOrNull());
        Assert.False(GameObject.Find("GameReadyMenu"));
        Assert.Equal(ELevelState.E_LEVEL_S_PAUSE, Lm.LevelState);
    }

    [Fact]
    public void TheFlagOpensTheRateDialogAndRatingLeadsToTheSuccessView()
    {
        PlayerPrefs.DeleteAll();
        // Cleared so that the only recorded call is the rate made in this test.
        AndroidBridge.Calls.Clear();
        Level.Play(Level.Floor(("goldPos", "coin=3=1="), ("endPos", "end=5=1=")));
        // Holding Right walks from the start to the end flag at x 5 within 60 frames. That wins
        // the level and pushes the rate dialog.
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(60);
        Assert.Equal(ELevelState.E_LEVEL_S_SUCCEED, Lm.LevelState);
        Assert.IsType<UIRateDialogContext>(Screens.PeekOrNull());

        Engine.SetApplicationFocus(true); // not rated yet: the dialog stays
        Assert.IsType<UIRateDialogContext>(Screens.PeekOrNull());
        InputScript.Tap("Rate", "RateGame");
        Assert.Equal(new[] { "rate" }, AndroidBridge.Calls);
        // RateGame stores the rating in RateMyGame. The next focus then swaps the dialog for the
        // success view, whose text shows the points.
        Assert.Equal(1, PlayerPrefs.GetInt("RateMyGame"));
        Engine.SetApplicationFocus(true);
        Assert.IsType<UIGameSucceedContext>(Screens.PeekOrNull());
        Assert.True(Lm.Points > 0);
        Assert.Equal(Lm.Points.ToString(), GameObject.Find("TextPoints").GetComponent<Text>().text);
        PlayerPrefs.DeleteAll();
    }

    [Theory]
    [InlineData("Later", "RateLater", 0)]
    [InlineData("Refuse", "RefuseRate", 1)]
    public void LaterAndRefuseShowTheSuccessViewAndOnlyRefusedSkipsTheNextDialog(string button, string method, int rated)
    {
        PlayerPrefs.DeleteAll();
        Level.Play(Level.Floor());
        // ResultLevel wins the level. Later keeps RateMyGame at 0, Refuse sets it to 1, and both
        // show the success view.
        Lm.ResultLevel();
        InputScript.Tap(button, method);
        Assert.IsType<UIGameSucceedContext>(Screens.PeekOrNull());
        Assert.Equal(rated, PlayerPrefs.GetInt("RateMyGame"));

        // On the next level the rate dialog comes back only while RateMyGame is 0. The double
        // ResultLevel leaves a single screen, so one Pop empties the stack.
        Level.Play(Level.Floor());
        Lm.ResultLevel();
        Lm.ResultLevel(); // once won, a second call pushes nothing
        Assert.IsType(rated == 1 ? typeof(UIGameSucceedContext) : typeof(UIRateDialogContext), Screens.PeekOrNull());
        Screens.Pop();
        Assert.Null(Screens.PeekOrNull());
        PlayerPrefs.DeleteAll();
    }

    [Fact]
    public void TheMinimapPausesTheLevelHoldsThePandaAndItsSpaceResumesIt()
    {
        // The end at x 19 makes the limits -1 to 21, which the marker check below relies on.
        var p = Level.Play(Level.Floor(("endPos", "end=19=1=")));
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        Engine.Run(5);
        InputScript.Tap("MiniMap", "OnMiniMapClick");
        InputScript.Tap("MiniMap", "OnMiniMapClick"); // paused: no second map
        Assert.Equal(ELevelState.E_LEVEL_S_PAUSE, Lm.LevelState);
        Assert.True(Lm.showMaster);
        var map = UnityEngine.Object.FindObjectOfType<UIMiniMapView>();
        // The map is 600 wide, centred on 0. The finish is 20 of the 22 units from the left limit,
        // so it sits at 600*20/22 - 300, about 245.5.
        Assert.Equal(600f * 20 / 22 - 300, map.Finish.localPosition.x, 2); // limits -1..21
        Assert.True(map.player.localPosition.x < -200);
        // While the map is open, the panda keeps its x for 60 frames even though Right is still
        // held.
        Engine.Run(5);
        float x = p.transform.position.x;
        Engine.Run(60); // Right still held: the panda stands under the map
        Assert.Equal(x, p.transform.position.x, 2);

        // ClickSpace resumes the level and closes the map. The panda walks on, and its marker
        // keeps the scale it had when the map closed.
        InputScript.Tap("Space", "ClickSpace");
        Assert.Equal(ELevelState.E_LEVEL_S_RUNING, Lm.LevelState);
        Assert.False(Lm.showMaster);
        Assert.Null(Screens.PeekOrNull());
        var scale = map.player.localScale;
        Engine.Run(20);
        Assert.True(p.transform.position.x > x + 1);
        Assert.Equal(scale, map.player.localScale); // its marker's pulse ended with the map
    }

    [Fact]
    public void AnNpcTalksAtItsCheckAndHoldsTheInputUntilTapped()
    {
        // On the map named help, a master at x 5 and its talk check at x 3.
        var lists = Level.Floor(("guaiwu7Pos", "master=5=1="), ("npcCheckPos", "talk=3=1="));
        lists["mapName"] = "help";
        var player = Level.Play(lists);
        InputScript.Tap("Right", "SetAxisPositiveState", "Horizontal");
        // Walking right reaches the check: the master shows and logs its line, and the player then
        // stays put for 20 frames.
        Engine.Run(60);
        Assert.True(Lm.showMaster);
        Assert.Contains(Debug.Lines, l => l.Contains("Master: Welcome, little panda!"));
        float x = player.transform.position.x;
        Engine.Run(20);
        Assert.Equal(x, player.transform.position.x, 2);

        // One click, down for a single step and then up, ends the talk and lets the held Right
        // move the player again.
        Input.SetMouseButton(0, true);
        Engine.Step();
        Input.SetMouseButton(0, false);
        Engine.Run(20);
        Assert.False(Lm.showMaster);
        Assert.True(player.transform.position.x > x + 0.5f);
    }

    [Theory]
    [InlineData("1_1", 3)]
    [InlineData("2_1", 0)]
    public void NpcsAndTheirBrosArePlacedOnlyOnTheGuideMaps(string mapName, int npcs)
    {
        // On 1_1 the three guaiwu7 records give three MasterLogic objects and the mirrored bros
        // Bro2 and Bro3, the first at (6,1). On 2_1 there are no MasterLogic objects and no bros.
        Level.Load(new Dictionary<string, string> { { "mapName", mapName }, { "guaiwu7Pos", "a=1=1=b=4=1=c=8=1=" } });
        var placed = Parent("guaiwu7").Cast<Transform>().ToList();
        Assert.Equal(npcs, placed.Count(t => t.GetComponent<MasterLogic>()));
        var bros = placed.Where(t => t.name.StartsWith("Bro")).ToList();
        Assert.Equal(npcs == 0 ? new string[0] : new[] { "Bro2", "Bro3" }, bros.Select(t => t.name));
        Assert.All(bros, b => Assert.Equal(-1, b.localScale.x));
        if (npcs > 0) Assert.Equal(new Vector3(6, 1, 0), bros[0].position);
    }

    [Fact]
    public void DeathFlickersTheFader()
    {
        Level.Play(Level.Floor());
        var fader = GUIManager.Instance.Fader;
        Assert.Equal((false, 0f, 0f), (fader.gameObject.activeSelf, fader.color.r, fader.color.a)); // transparent black
        InputScript.Tap("Left", "SetAxisNegativeState", "Horizontal"); // off the floor's left end
        // Steps at most 120 times, until the state is no longer running, while the panda walks off
        // the floor's left end.
        for (int i = 0; i < 120 && Lm.LevelState == ELevelState.E_LEVEL_S_RUNING; i++) Engine.Step();
        Assert.Equal(ELevelState.E_LEVEL_S_FAILED, Lm.LevelState);
        Assert.True(fader.gameObject.activeSelf);
        // Nine frames in, the fader is opaque black; twelve more make it clear again.
        Engine.Run(9);
        Assert.Equal((0f, 1f), (fader.color.r, fader.color.a));
        Engine.Run(12);
        Assert.Equal(0f, fader.color.a);
    }

    /// <summary>
    /// Records each screen call by name. Enter and exit return a time of 0.
    /// </summary>
    class RecordView : BaseView
    {
        public readonly List<string> Calls = new List<string>();
        public override float OnEnter(BaseContext c) { Calls.Add("enter"); return 0; }
        public override float OnExit(BaseContext c) { Calls.Add("exit"); return 0; }
        public override void OnPause(BaseContext c) => Calls.Add("pause");
        public override void OnResume(BaseContext c) => Calls.Add("resume");
    }

    [Fact]
    public void TheScreenStackPausesResumesOrdersAndEmpties()
    {
        SceneBuilder.Build();
        var types = new[] { UIType.PopDialog, UIType.SettingView, UIType.ShopMenu };
        // Each of the three types' view prefabs is replaced by a RecordView, so each view's calls
        // can be read.
        foreach (var t in types) Screens.UIContextViews[t.Index] = SceneBuilder.Prefab(t.Name, typeof(RectTransform), typeof(RecordView));
        var (a, b, c) = (new BaseContext(types[0]), new BaseContext(types[1]), new BaseContext(types[2]));
        // A context's view is found in _UIDict by the context's view type.
        RecordView View(BaseContext x) => Screens._UIDict[x.ViewType].GetComponent<RecordView>();

        Screens.Pop(); // an empty stack: nothing happens
        Assert.Null(Screens.PeekOrNull());
        Screens.Push(a);
        Screens.Push(b);
        Assert.Same(b, Screens.PeekOrNull());
        // Popping b makes it exit and resumes a, which b's push had paused.
        Screens.Pop();
        Assert.Equal(new[] { "enter", "pause", "resume" }, View(a).Calls);
        Assert.Equal(new[] { "enter", "exit" }, View(b).Calls);
        Assert.Same(a, Screens.PeekOrNull());

        Screens.Push(c); // drawn right above the top view, before the older b
        Assert.Equal(View(a).transform.GetSiblingIndex() + 1, View(c).transform.GetSiblingIndex());
        Assert.Equal(View(c).transform.GetSiblingIndex() + 1, View(b).transform.GetSiblingIndex());

        // Replace takes effect after a step: a and c exit, and b is on top.
        Screens.Replace(b);
        Engine.Step();
        Assert.Equal("exit", View(a).Calls.Last());
        Assert.Equal(new[] { "enter", "exit" }, View(c).Calls);
        Assert.Same(b, Screens.PeekOrNull());
        // Replace with null empties the stack; b has by then entered and exited twice.
        Screens.Replace(null);
        Engine.Step();
        Assert.Null(Screens.PeekOrNull());
        Assert.Equal(new[] { "enter", "exit", "enter", "exit" }, View(b).Calls);
    }

    [Fact]
    public void SoundPlaysTheSceneMusicAndEffectsAtTheSavedVolumes()
    {
        PlayerPrefs.DeleteAll();
        // The volumes are read when the scene is built, so wiping PlayerPrefs after the load
        // changes nothing that is played.
        PlayerPrefs.SetFloat("SoundVolume", 0.8f);
        PlayerPrefs.SetFloat("MusicVolume", 0.4f);
        SceneBuilder.Build();
        // World 3 selects the music BG-W3. The ready screen's popDialog sound also plays on load.
        SceneBuilder.LoadMap(Json(Level.Floor(("worldIndex", "3"))));
        Engine.Run(30);
        PlayerPrefs.DeleteAll();
        InputScript.Tap("SoundManager", "PlaySound", "sfx_coin");
        // An unknown name adds no Audio line.
        InputScript.Tap("SoundManager", "PlaySound", "no such sound");
        foreach (var method in new[] { "PauseBackgroundMusic", "ResumeBackgroundMusic", "StopBackgroundMusic" })
        {
            Engine.Run(30);
            InputScript.Tap("SoundManager", method);
        }
        // Every Audio line, in order, with its "Audio " prefix cut off by Substring(6): the music
        // and two effects at their saved volumes, then the pause, resume and stop of the music.
        Assert.Equal(new[] { "play BG-W3 at volume 0.4", "play sfx_popDialog at volume 0.8", "play sfx_coin at volume 0.8",
            "pause BG-W3 at volume 0.4", "play BG-W3 at volume 0.4", "stop BG-W3 at volume 0.4" },
            Debug.Lines.Where(l => l.StartsWith("Audio ")).Select(l => l.Substring(6)));
    }

    [Fact]
    public void InTheEditorNoMusicOrEffectPlays()
    {
        // In the edit scene, after one step, the scene music does not start and PlaySound returns
        // null.
        SceneBuilder.Build(edit: true);
        Engine.Step();
        var sound = PersistentSingleton<SoundManager>.Instance;
        sound.PlaySceneBackgroundMusic();
        Assert.False(sound.transform.Find("TempBgMusic").GetComponent<AudioSource>().isPlaying);
        Assert.Null(sound.PlaySound("sfx_coin"));
    }

    [Fact]
    public void OnlineTabsShowTheServersLists()
    {
        var id = SystemInfo.deviceUniqueIdentifier;
        // The device id is fixed for the test and put back in finally.
        SystemInfo.deviceUniqueIdentifier = "device-a";
        try
        {
            Level.Load(Level.Floor());
            var online = GameObject.Find("UIOnline");
            // Sets a tab's toggle through its onValueChanged handler. Returns the texts of the
            // list's active entries, in child order.
            string[] Tap(string tab, bool on)
            {
                GameObject.Find(tab).GetComponent<Toggle>().onValueChanged.Invoke(on);
                return online.transform.Find("List").Cast<Transform>().Where(t => t.gameObject.activeSelf).Select(t => t.GetComponent<Text>().text).ToArray();
            }
            Assert.Equal(new[] { "Lava Steps", "Spider Cave" }, Tap("NEW", true));
            Assert.Equal(new[] { "Lava Steps", "Spider Cave" }, Tap("Recommend", false)); // a tab turning off does nothing
            Assert.Equal(new[] { "Waterfall Run", "Spider Cave", "Gravity Maze" }, Tap("Recommend", true));
            Assert.Equal(new[] { "Lava Steps", "Gravity Maze" }, Tap("mymap", true));
            online.GetComponent<UIOnline>().SetChoose(0); // a tab of another name
            Assert.Empty(Tap("NEW", false));
        }
        finally { SystemInfo.deviceUniqueIdentifier = id; }
    }

    /// <summary>
    /// Each list steps through its records by its own length: pubu's records have three fields and
    /// the others four. In every case the second record lands at (3,2). Only angle lists turn the
    /// cell with the fourth field, so hide and kaiguan3 end at 0.
    /// </summary>
    [Theory]
    [InlineData("hidePos", "hide", "h=1=2=0=h=3=2=0=", 0f)] // name=x=y=hidden coins
    [InlineData("cubefPos", "cubef", "g=1=2=90=g=3=2=180=", 180f)] // name=x=y=angle
    [InlineData("floatupPos", "floatup", "f=1=2=90=f=3=2=45=", 45f)]
    [InlineData("kaiguan3Pos", "kaiguan3", "w=1=2=0=w=3=2=0=", 0f)] // name=x=y=status
    [InlineData("jiguangPos", "jiguang", "l=1=2=30=l=3=2=60=", 60f)]
    [InlineData("pubuPos", "pubu", "p=1=2=p=3=2=", 0f)]
    public void EachListIsReadInItsRecordStride(string list, string slot, string records, float lastAngle)
    {
        Level.Load(new Dictionary<string, string> { { list, records } });
        var placed = Parent(slot).Cast<Transform>().ToList();
        Assert.Equal(2, placed.Count);
        Assert.Equal(new Vector3(3, 2, 0), placed[1].position);
        Assert.Equal(lastAngle, placed[1].eulerAngles.z, 2);
    }

    [Fact]
    public void HiddenCoinsAreHiddenChildrenAndAFlaggedStartIsFlipped()
    {
        var culture = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = new CultureInfo("de-DE"); // a decimal comma: the map's points still read
        // A start record's flag is optional: true flips the start, while false or no flag leaves
        // it unflipped. The 4.5 is still read as four and a half under the comma culture.
        try { Level.Load(new Dictionary<string, string> { { "hidePos", "box=1=2=2=plain=3=2=0=" }, { "startPos", "start=1=1=true=s2=4.5=1=s3=6=1=false=" } }); }
        finally { CultureInfo.CurrentCulture = culture; }
        var box = Parent("hide").Find("box");
        // The 2 in box's fourth field gives two hidden children and the hide sprite. Plain's 0
        // gives neither.
        Assert.Equal(2, box.childCount);
        Assert.All(box.Cast<Transform>(), c => Assert.False(c.GetComponent<SpriteRenderer>().enabled));
        Assert.Same(SceneBuilder.Cell.hideSprite, box.GetComponent<SpriteRenderer>().sprite);
        var plain = Parent("hide").Find("plain");
        Assert.Equal(0, plain.childCount);
        Assert.NotSame(SceneBuilder.Cell.hideSprite, plain.GetComponent<SpriteRenderer>().sprite);
        Assert.Equal(new[] { (1f, true), (4.5f, false), (6f, false) }, Parent("start").Cast<Transform>().Select(t => (t.position.x, t.GetComponent<SpriteRenderer>().flipX)));
    }

    [Fact]
    public void TheMapSkipsLineMovesTemplatesAndUnknownSubs()
    {
        Level.Load(new Dictionary<string, string>
        {
            { "roadsPos", "ground=0=0=" }, { "lsPos", "LineMove1=50=2=ls=3=2=" },
            { "kaiguan1Pos", "switch=2=2=template#0#0#coinA#3#3#=" }, { "centerPos", "c=2=5=roads#3#5#nothing#4#5#=" },
        });
        // From lsPos only ls is placed; the LineMove1 record is skipped.
        Assert.Equal(new[] { "ls" }, Parent("ls").Cast<Transform>().Select(t => t.name));
        // The largest placed x is 3, so the right bound is 4.
        Assert.Equal(4f, Lm.Limits.RightLimit); // the line's x of 50 is not a bound
        var sw = Parent("kaiguan1").Find("switch"); // its own "template" child comes with the prefab
        // Subs are split by #: the template sub is skipped, and coinA lands at (3,3).
        Assert.Equal(new[] { ("coinA", new Vector3(3, 3, 0)) }, sw.Cast<Transform>().Where(t => t.name != "template").Select(t => (t.name, t.position)));
        Assert.Equal(1, sw.Cast<Transform>().Count(t => t.name == "template"));
        var center = Parent("center").Find("c");
        // In the center record, the roads sub becomes a child tagged ExtCordChild at (3,5), and
        // the nothing sub is dropped.
        Assert.Equal(new[] { ("ExtCordChild", new Vector3(3, 5, 0)) }, center.Cast<Transform>().Select(t => (t.tag, t.position)));
    }

    [Fact]
    public void AnOfficialMapSkipsTheRsListAndTheFirstThreeMonsters()
    {
        // officialRes is set on the CacheHandler singleton and reset in finally, so later tests
        // load as non-official.
        Singleton<CacheHandler>.Instance().officialRes = true;
        try
        {
            Level.Load(new Dictionary<string, string> { { "rsPos", "r=1=1=" }, { "guaiwu1Pos", "a=2=1=" },
                { "guaiwu2Pos", "b=3=1=" }, { "guaiwu3Pos", "c=4=1=" }, { "guaiwu4Pos", "d=5=1=" } });
        }
        finally { Singleton<CacheHandler>.Instance().officialRes = false; }
        // Only guaiwu4 keeps its record; rs and guaiwu1 to guaiwu3 get no children.
        Assert.Equal(new[] { 0, 0, 0, 0, 1 }, new[] { "rs", "guaiwu1", "guaiwu2", "guaiwu3", "guaiwu4" }.Select(s => Parent(s).childCount));
    }
}
