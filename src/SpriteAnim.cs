/*
 * Plays a frame-by-frame sprite animation on a SpriteRenderer from a coroutine. Start caches the
 * per-frame wait, the player and, when needed, the BoxCollider2D, then calls ManualStart if
 * autoStart is set. ManualStart shows frame 0 and launches LoadSprites. That coroutine plays the
 * remaining frames once. Then, by playStyle, it ends and destroys or deactivates the object
 * (Once), cycles with optional collider changes (Loop), or ping-pongs (Poop).
 */
using UnityEngine;
using System.Collections;

public class SpriteAnim : MonoBehaviour
{
    public SpriteRenderer image;
    public Sprite[] m_sprites;
    public Sprite[] m_sprites1;
    public string path;
    public float playSpeed;
    public AnimPalyStyle playStyle;
    public int MaxFrame;
    public bool autoStart = false;
    public bool started = false;
    public int elasticIndex = 0;
    private BoxCollider2D box;//弹簧
    public bool OnecAutoDestory = true;
    float[] hights;
    public float delay = 0;
    private IEnumerator coroutine;
    bool becamevis;
    private WaitForSeconds shortWait;
    private WaitForSeconds longWait;
    private SuperPandaCharacter panda;

    void Start()
    {
        panda = FindObjectOfType<SuperPandaCharacter>();
        shortWait = new WaitForSeconds(playSpeed);
        // In Loop mode the sprite stays hidden for longWait plus one shortWait, which adds up to
        // delay; e.g. delay 1 and playSpeed 0.1 give a longWait of 0.9.
        longWait = new WaitForSeconds(delay - playSpeed);
        // Checkpoints and level finishes are never destroyed when a Once animation ends.
        if (GetComponent<CheckPoint>() != null || GetComponent<FinishLevel>() != null)
        {
            OnecAutoDestory = false;
        }
        // Values other than zero use the box, so it is looked up here once; index 1 has the looping
        // animation move its offset each frame, index 2 keeps the box ManualStart sets.
        if (elasticIndex != 0)
        {
            box = transform.GetComponent<BoxCollider2D>();
        }
        if (elasticIndex == 1)
        {
            hights = new float[] { -0.29f, -0.17f, 0.3f, 0.3f, 0.07f, -0.21f, 0.3f };
        }
        else if (elasticIndex == 2)
        {

        }
        if (delay != 0)
        {
            box = transform.GetComponent<BoxCollider2D>();
        }
        if (autoStart)
        {
            ManualStart();
        }

    }
    public void StopAnim()
    {
        started = false;
        StopAllCoroutines();
    }
    public void ReverseSprites()
    {
        // A running coroutine reads m_sprites again for every frame, so the swap shows from its
        // next frame on.
        Sprite[] m_sprite_temp = m_sprites;
        m_sprites = m_sprites1;
        m_sprites1 = m_sprite_temp;
    }
    public void InitSprite()
    {
        image.sprite = m_sprites[0];//显示第一张图片
        // With auto destroy off, a later Once playback deactivates the object, or keeps it when it
        // is tagged Save or FloatUp, instead of destroying it.
        OnecAutoDestory = false;
    }
    /// <summary>
    /// Returns playSpeed times MaxFrame; e.g. 8 frames at 0.1 give 0.8, which is one interval more
    /// than the first pass waits. Index 2 needs the box that Start fetched.
    /// </summary>
    public float ManualStart()
    {
        if (elasticIndex == 2)
        {
            box.offset = Vector2.zero;
            box.size = Vector2.one * 0.88f;
        }
        image.sprite = m_sprites[0];
        coroutine = LoadSprites(MaxFrame, path);
        StartCoroutine(coroutine);
        return playSpeed * MaxFrame;
    }
    private IEnumerator LoadSprites(int max, string name)
    {
        started = true;
        // Starts at 1 because ManualStart already showed frame 0.
        var i = 1;
        while (i < max)
        {
            yield return shortWait;
            image.sprite = m_sprites[i];
            // On the last frame of a Once playback the object is destroyed, or, with auto destroy
            // off, deactivated unless it is tagged Save or FloatUp.
            if (i == max - 1 && playStyle == AnimPalyStyle.Once && OnecAutoDestory == true)
            {
                Destroy(gameObject);
            }
            else if (i == max - 1 && playStyle == AnimPalyStyle.Once && OnecAutoDestory == false && transform.tag != "Save" && transform.tag != "FloatUp")
            {
                gameObject.SetActive(false);
            }
            i++;
        }
        i = 0;
        if (playStyle == AnimPalyStyle.Loop)
        {
            while (i < max)
            {
                yield return shortWait;
                if (box && delay != 0) box.enabled = true;
                image.sprite = m_sprites[i];
                if (i == max - 1)
                {
                    // Setting -1 lets the i++ below wrap to frame 0 and marks the end of a cycle
                    // for the checks that follow.
                    i = -1;
                }
                if (elasticIndex == 1)
                {
                    // The offset table covers frame indices 0 to 6; after the wrap, entry 0 is
                    // used.
                    box.offset = new Vector2(0, hights[i < 0 ? 0 : i]);
                }
                // With a delay, the last frame stays for one interval. Then the collider turns off
                // and the sprite clears for longWait, and the next frame turns the collider back
                // on.
                if (i == -1 && box && delay != 0)
                {
                    yield return shortWait;
                    box.enabled = false;
                    image.sprite = null;
                    yield return longWait;
                }
                i++;
            }
        }
        else if (playStyle == AnimPalyStyle.Poop)
        {
            // Ping-pongs without end, and the end frames show twice in a row; e.g. 3 frames after
            // the first pass run 0,1,2,2,1,0,0,1,2.
            while (true)
            {

                while (i < max)
                {
                    if (i == -1)
                        i = 0;
                    yield return shortWait;
                    image.sprite = m_sprites[i];
                    i++;
                }
                while (i > -1)
                {
                    if (i == max)
                        i = max - 1;
                    yield return shortWait;
                    image.sprite = m_sprites[i];
                    i--;
                }
            }
        }
    }
}
