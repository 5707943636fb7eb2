using System.Collections;
using UnityEngine;

/// <summary>
/// Runs a level: its state, the player's birth, death and respawn, points and stars, and the end.
/// </summary>
public class LevelManager : PersistentSingleton<LevelManager>
{
    // The player prefab, named PlayerController: its clone is "PlayerController(Clone)".
    public GameObject PlayerPrefab;
    // The level's bounds; the scene's LevelLimits when not set.
    public LevelLimits Limits;
    // The HUD's star slots, where collected stars fly to.
    public RectTransform[] StarSlots;
    // The on-screen buttons, shown by ShowMobileControls.
    public GameObject MobileControls;
    // Seconds from death to respawn (the fader is dark then).
    public float RespawnDelay = 0.15f;

    public string levelName;
    public int LevelStage;
    public int LevelIndex;
    // Picks the background music "BG-W<id>".
    public int CurSceneSkinID;
    // Set while a dialog (minimap, NPC talk) holds the player's input.
    public bool showMaster;
    public bool TutorialSkill;
    public int GuideState;

    public ELevelState LevelState { get; private set; }
    public int Points { get; private set; }
    public int StarCount { get; private set; }

    private CheckPoint _currentCheckPoint;

    /// <summary>
    /// Where the player comes back: the last CheckPoint touched, else the scene's StartPoint.
    /// </summary>
    public CheckPoint CurrentCheckPoint
    {
        get
        {
            // A reloaded map destroys the old points, so the new StartPoint is looked up again.
            if (_currentCheckPoint == null)
            {
                _currentCheckPoint = FindObjectOfType<StartPoint>();
            }
            return _currentCheckPoint;
        }
        set { _currentCheckPoint = value; }
    }

    /// <summary>
    /// The owned flag of each shop prop. It is the saved user data's own array, so
    /// DataManager.SaveUserData saves what is set here.
    /// </summary>
    public bool[] CurPropItemStatus
    {
        get { return PersistentSingleton<DataManager>.Instance.User.Props; }
    }

    void Start()
    {
        if (Limits == null)
        {
            Limits = FindObjectOfType<LevelLimits>();
        }
        // The player is in the scene before the map's objects start (Spring, SkillShow, HideLogic and
        // the switches look it up then); it waits unseen and frozen until its birth.
        GameManager gm = PersistentSingleton<GameManager>.Instance;
        if (gm.Player == null && PlayerPrefab != null)
        {
            gm.Player = Instantiate(PlayerPrefab).GetComponent<CharacterBehavior>();
            gm.Player.GetComponent<SpriteRenderer>().enabled = false;
            gm.Player.GetComponent<Rigidbody2D>().isKinematic = true;
        }
    }

    public void SetLevelState(ELevelState state)
    {
        LevelState = state;
        AgentTools.DebugLogTime("LevelState = " + state);
    }

    /// <summary>
    /// The loading mask is gone: the camera follows the player, the music starts and the ready
    /// view opens.
    /// </summary>
    public void MaskDisapper()
    {
        CamBox camBox = Camera.main != null ? Camera.main.GetComponent<CamBox>() : null;
        if (camBox != null)
        {
            camBox.Init();
        }
        UpdatePropUI();
        PersistentSingleton<SoundManager>.Instance.PlaySceneBackgroundMusic();
        PersistentSingleton<ContextManager>.Instance.Push(new UIGameReadyViewContext());
    }

    /// <summary>
    /// Applies the owned props: the eye shows what the masks hide.
    /// </summary>
    public void UpdatePropUI()
    {
        if (PersistentSingleton<DataManager>.Instance.HasProp(PublicDefinition.PROP_ITEM_EYE) && Camera.main != null)
        {
            GenerateCell cell = Camera.main.GetComponent<GenerateCell>();
            if (cell != null)
            {
                cell.MaskProp();
            }
        }
    }

    public void ShowMobileControls()
    {
        if (MobileControls != null)
        {
            MobileControls.SetActive(true);
        }
    }

    /// <summary>
    /// pos is where the points were won.
    /// </summary>
    public void AddPoints(int points, Vector3 pos)
    {
        Points += points;
        AgentTools.DebugLogTime("+" + points + " points at " + pos + ", total " + Points);
    }

    public void SetPoints(int points)
    {
        Points = points;
    }

    public void AddStar(int count)
    {
        StarCount += count;
    }

    /// <summary>
    /// Shows the star flying to its slot on the HUD (index clamps to the slots).
    /// </summary>
    public void StarGetEff(int index, Transform star)
    {
        Vector3 target = star.position;
        if (StarSlots != null && StarSlots.Length > 0)
        {
            target = StarSlots[Mathf.Clamp(index, 0, StarSlots.Length - 1)].position;
        }
        PersistentSingleton<ContextManager>.Instance.Push(new UIStarEffectContext(star, target));
    }

    /// <summary>
    /// The player dies: input stops, the screen flickers and the player comes back at the current
    /// check point. Calls while dying or after the level is won are ignored.
    /// </summary>
    public void KillPlayer()
    {
        CharacterBehavior player = PersistentSingleton<GameManager>.Instance.Player;
        if (player == null || LevelState == ELevelState.E_LEVEL_S_FAILED || LevelState == ELevelState.E_LEVEL_S_SUCCEED)
        {
            return;
        }
        player.BehaviorState.IsDead = true;
        player.SetHorizontalMove(0f);
        PersistentSingleton<GameManager>.Instance.CanMove = false;
        SetLevelState(ELevelState.E_LEVEL_S_FAILED);
        if (GUIManager.Instance != null)
        {
            StartCoroutine(GUIManager.Instance.FaderFlicker());
        }
        StartCoroutine(RespawnPlayer(player));
    }

    private IEnumerator RespawnPlayer(CharacterBehavior player)
    {
        yield return new WaitForSeconds(RespawnDelay);
        // The respawn listeners reset while the state is still FAILED.
        CheckPoint point = CurrentCheckPoint;
        if (point != null)
        {
            point.SpawnPlayer(player);
        }
        player.BehaviorState.IsDead = false;
        PersistentSingleton<GameManager>.Instance.CanMove = true;
        // REVIVE lets the camera catch up with the player before the level runs again.
        SetLevelState(ELevelState.E_LEVEL_S_REVIVE);
        yield return new WaitForSeconds(RespawnDelay);
        if (LevelState == ELevelState.E_LEVEL_S_REVIVE)
        {
            SetLevelState(ELevelState.E_LEVEL_S_RUNING);
        }
    }

    /// <summary>
    /// The level is won: the rate dialog opens, or the success view once the game has been rated.
    /// </summary>
    public void ResultLevel()
    {
        if (LevelState == ELevelState.E_LEVEL_S_SUCCEED)
        {
            return;
        }
        SetLevelState(ELevelState.E_LEVEL_S_SUCCEED);
        BaseContext next = PlayerPrefs.GetInt("RateMyGame", 0) == 1
            ? (BaseContext)new UIGameSucceedContext()
            : new UIRateDialogContext();
        PersistentSingleton<ContextManager>.Instance.Push(next);
    }
}
