/*
 * Shows a mini map by mapping world positions within the level limits onto a 600 by 400 panel
 * centred on its origin. OnEnter calls StartMode, which caches the scene objects, starts the
 * player marker's looping pulse and places the finish and star markers, then refreshes positions;
 * OnExit kills the pulse. With no character present, UpdateItemsPosition closes the map through
 * ClickSpace.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class UIMiniMapView : AnimateView
{
    public RectTransform player;
    public RectTransform Finish;
    public RectTransform[] stars;
    
    private LevelLimits limit;
    private CharacterBehavior character;
    private FinishLevel finishLevel;
    private Star[] starsObj;
    private string levelName;
    private RectTransform bgRect;
    private bool popValid = false;
    private Sequence pulse;

    void StartMode()
    {
        bgRect = transform.Find("bg") as RectTransform;

        levelName = LevelManager.Instance.levelName;
        
        // Pulse loops between 1.1 and 1 scale, 0.3 s each way, until the view exits.
        Sequence s = pulse = DOTween.Sequence();
        s.Append(player.DOScale(Vector3.one * 1.1f, 0.3f));
        s.Append(player.DOScale(Vector3.one, 0.3f));
        s.SetLoops(-1);
        
        character = FindObjectOfType<CharacterBehavior>();

        limit = FindObjectOfType<LevelLimits>();
        finishLevel = FindObjectOfType<FinishLevel>();
        // The finish marker keeps its previous position unless both a character and a finish
        // exist.
        if (character && finishLevel)
        {
            // Left and right limits map to -300 and +300, bottom and top to -200 and +200; with
            // limits 0 and 100, x = 25 gives 600 * 0.25 - 300 = -150.
            Finish.localPosition = new Vector3(
                600f * (finishLevel.transform.position.x - limit.LeftLimit) / (limit.RightLimit - limit.LeftLimit) -
                300f,
                400f * (finishLevel.transform.position.y - limit.BottomLimit) /
                (limit.TopLimit - limit.BottomLimit) - 200f, 0);
        }
        
        starsObj = FindObjectsOfType<Star>();
        foreach (Star t in starsObj)
        {
            int index = 0;
            // Stars are matched by numeric name, so "2" moves stars[1]; a non-numeric name leaves
            // index 0 and is skipped.
            int.TryParse(t.name, out index);
            if (index != 0 && index <= stars.Length)
            {
                stars[index - 1].localPosition = new Vector3(
                    600f * (t.transform.position.x - limit.LeftLimit) / (limit.RightLimit - limit.LeftLimit) - 300f,
                    400f * (t.transform.position.y - limit.BottomLimit) / (limit.TopLimit - limit.BottomLimit) - 200f,
                    0);
            }
        }

        UpdateItemsPosition();
    }
    
    public override float OnEnter(BaseContext context)
    {
        base.OnEnter(context);
        gameObject.SetActive(true);
        LevelManager.Instance.showMaster = true;
        StartMode();

        // StartMode already refreshed the markers, or closed the map if no character exists; this
        // refresh repeats with a fresh lookup.
        character = FindObjectOfType<CharacterBehavior>();
        if (character)
        {
            UpdateItemsPosition();
        }
        if (bgRect != null)
        {
            AgentTools.AnimateScaleIn(bgRect,0,1f);
        }

        // In story mode, logs map use keyed by one-based stage and level, so stage 0, level 2
        // gives "1_3", plus "_hard" in hard mode.
        if (PersistentSingleton<GameManager>.Instance.StoryMode)
        {
            PersistentSingleton<GameManager>.Instance.UmengEventKeyValue("useminimap",LevelManager.Instance.LevelStage+1+"_" + (LevelManager.Instance.LevelIndex + 1)+(PersistentSingleton<GameManager>.Instance.HardModeSel ? "_hard":string.Empty),1+"");
        }

        return 0;
    }

    void SetPopValid()
    {
        popValid = true;
    }
    
    public override float OnExit(BaseContext context)
    {
        base.OnExit(context);
        // Stops the endless pulse made in StartMode, so OnEnter must have run first.
        pulse.Kill();
        gameObject.SetActive(false);
        LevelManager.Instance.showMaster = false;

        return 0;
    }

    void UpdateItemsPosition()
    {
        if (character == null)
        {
            ClickSpace();
            return;
        }
        
        player.localPosition = new Vector3(
            600f * (character.transform.position.x - limit.LeftLimit) / (limit.RightLimit - limit.LeftLimit) - 300f,
            400f * (character.transform.position.y - limit.BottomLimit) / (limit.TopLimit - limit.BottomLimit) - 200f, 0);

        // Hides all three markers, then shows only those whose numbered Star still exists; at
        // least three markers are required.
        stars[0].gameObject.SetActive(false);
        stars[1].gameObject.SetActive(false);
        stars[2].gameObject.SetActive(false);

        starsObj = FindObjectsOfType<Star>();
        foreach (Star t in starsObj)
        {
            int index = 0;
            int.TryParse(t.name, out index);
            if (index != 0 && index <= stars.Length)
            {
                stars[index - 1].gameObject.SetActive(true);
            }
        }
    }

    public void ClickSpace()
    {
        FindObjectOfType<UIGameView>().PauseForMiniMap(false);
        // Pops contexts from the top until the MiniView context itself is popped or the stack
        // empties, closing anything opened above the map too.
        for (BaseContext context = PersistentSingleton<ContextManager>.Instance.PeekOrNull();
            context != null;
            context = PersistentSingleton<ContextManager>.Instance.PeekOrNull())
        {
            AgentTools.DebugLogTime(context.ViewType);
            PersistentSingleton<ContextManager>.Instance.Pop();
            if(context.ViewType == UIType.MiniView)
                break;
        }
    }
}
