/*
 * A reward block whose child objects are the rewards it releases when the player strikes it from
 * below. Start and Update set the hit counters from the child count, leaving out a child named
 * "hidecoin". OnTriggerEnter2D, also fed by collision events, checks the player's position and
 * upward motion and calls Tirgger, which moves the next child out with a coroutine, plays a sound
 * and swaps the sprite. A block with no rewards turns empty on its first hit from below. Respawn
 * after a failed level restores its first recorded position.
 */
using UnityEngine;

public class BonusBlock : MonoBehaviour, IPlayerRespawnListener
{
    public GameObject EffectObject;

    /// <summary>
    /// The inspector value is overwritten in Start by the number of child objects, so in practice
    /// it is the count of rewards rather than a setting.
    /// </summary>
    public int NumberOfAllowedHits = 1; 			
    public float ShakeIntensity = 2f; 			
    /// <summary>
    /// Offset added to the landing point of a released reward; Tirgger adds it to a point one
    /// box-collider height above the block.
    /// </summary>
    public Vector2 SpawnDestination;		    
    public float SpawnSpeed = 0.2f; 				
    public Sprite EmptyBoxSprite;					
    public Sprite BrokeBoxSprite;
    protected Animator _animator;
    protected bool _hit;
    protected Vector2 _newPosition;
    /// <summary>
    /// Counts down with each hit from NumberOfAllowedHits to 0, and also serves as the index of the
    /// next child Tirgger releases.
    /// </summary>
    protected int _numberOfHitsLeft;
    /// <summary>
    /// False until the first respawn callback, which records the start position instead of
    /// restoring it.
    /// </summary>
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;
    private SpriteRenderer render;
    public virtual void Start()
    {
        // E.g. three children, one of them named "hidecoin", give two allowed hits.
        NumberOfAllowedHits = this.transform.childCount;
        if (this.transform.Find("hidecoin") != null)
            NumberOfAllowedHits--;
        _numberOfHitsLeft = NumberOfAllowedHits;
        render = gameObject.GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Picks the sprite from the counters: empty at 0 hits left, broken once at least one hit was
    /// used, and otherwise the sprite is left as it is.
    /// </summary>
    protected void UpdateSpriteRenderer()
    {
        if (_numberOfHitsLeft == 0)
        {
            render.sprite = EmptyBoxSprite;
        }
        else if (_numberOfHitsLeft < NumberOfAllowedHits)
        {
            render.sprite = BrokeBoxSprite;
        }
    }

    protected virtual void Update()
    {
        if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
            return;
        // Children are removed as rewards are used up, so a change in child count resets the
        // counters to the current children, "hidecoin" left out as in Start.
        int count = this.transform.childCount - (this.transform.Find("hidecoin") != null ? 1 : 0);
        // When the count drops to 0, both counters become 0, so the next hit from below goes
        // through the empty-block branch of OnTriggerEnter2D.
        if (NumberOfAllowedHits != count)
        {
            NumberOfAllowedHits = count;
            _numberOfHitsLeft = NumberOfAllowedHits;
            if (NumberOfAllowedHits > 0)
            {
                UpdateSpriteRenderer();
            }
        }

    }

    protected virtual void UpdateAnimator()
    {
        AgentTools.UpdateAnimatorBool(_animator, "Hit", _hit);
    }

    /// <summary>
    /// Solid collisions are routed into the trigger handler, so the block reacts the same whether
    /// its collider is solid or a trigger.
    /// </summary>
    void OnCollisionEnter2D(Collision2D collision)
    {
        OnTriggerEnter2D(collision.collider);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnTriggerExit2D(collision.collider);
    }

    /// <summary>
    /// Tires to trigger the block when a collision happens
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if( LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
            return;
        // With no rewards left, only a block that never had any and still shows a non-empty sprite
        // reacts, by playing an effect and switching to the empty sprite.
        if (_numberOfHitsLeft == 0)
        {
            //　不隐藏还出来，检测空心砖
            if (NumberOfAllowedHits == 0 && render.sprite != EmptyBoxSprite && collider.transform.CompareTag("Player"))
            {
                // Compares the player's position with the block centre, so only a strike from
                // below counts.
                if (collider.transform.position.y < this.transform.position.y)
                {
                    GameObject effectobj = PersistentSingleton<GameManager>.Instance.GetIdleBonusEffect();
                    if (effectobj)
                    {
                        effectobj.transform.position = this.transform.position + Vector3.up * 0.5f;
                        effectobj.transform.rotation = this.transform.rotation;
                        effectobj.SetActive(true);
                        effectobj.GetComponent<SpriteAnim>().ManualStart();
                        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_coinBlock");
                    }
                    // With both counters at 0 this sets the empty sprite, so the sprite check
                    // above blocks further effects.
                    UpdateSpriteRenderer();
                }
            }
            return;
        }
        AgentController controller = collider.GetComponent<AgentController>();
        if (controller == null || controller.tag != "Player") { return; }
        // We get the distance between the collider and the block 
        float distanceX = controller.transform.position.x - this.transform.position.x;
         
        // Zero or upward vertical velocity, a player centre below the block centre and a
        // horizontal offset under 0.75 units together mean a hit from below; e.g. an offset of 0.8
        // is ignored.
        if (controller.m_Rigidbody2D.velocity.y >= 0)
        {//只允许方块下边
            if (collider.transform.position.y < this.transform.position.y && Mathf.Abs(distanceX) < 0.75f)
            {//球的中心点小于方块中心点
                Tirgger();
            }
        }
    }

    /// <summary>
    /// Let go
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerExit2D(Collider2D collider)
    {
    }

    /// <summary>
    /// When the player respawns, we reset the block
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        // The first callback only stores the position, and later ones move the block back only
        // when the level has failed; child rewards and counters are not reset here.
        if (!_FirstRespawn)
        {
            _FirstRespawn = true;
            _startPosition = (Vector2)this.transform.position;
        }
        else if (LevelManager.Instance.LevelState == ELevelState.E_LEVEL_S_FAILED)
        {
            this.transform.position = _startPosition;

            AgentTools.DebugLogTime("transform.childCount = " + this.transform.childCount);
        }

    }
    /// <summary>
    /// Used to trigger the block and spawn an effect
    /// </summary>
    public virtual void Tirgger()
    {
        // Stops extra calls once every reward has been released.
        if (_numberOfHitsLeft == 0)
            return;
        _hit = true;
        _numberOfHitsLeft--;

        // Children are used from the last to the first: with three rewards, the hits take child 2,
        // then 1, then 0.
        GameObject effect = this.transform.GetChild(_numberOfHitsLeft).gameObject;
        effect.SetActive(true);
        effect.transform.position = this.transform.position;
        effect.transform.rotation = Quaternion.identity;
        effect.GetComponent<Renderer>().enabled = true;
        // The reward travels from the block centre to a point one collider height above it,
        // shifted by SpawnDestination, over SpawnSpeed.
        StartCoroutine(AgentTools.MoveFromTo(effect, this.transform.position
                , new Vector2(this.transform.position.x + this.SpawnDestination.x,
                     this.transform.position.y + this.GetComponent<BoxCollider2D>().size.y + this.SpawnDestination.y), SpawnSpeed, 0.05f));
		
        Coin coin = effect.GetComponent<Coin>();
        if (coin)
            coin.AutoDestroy(0.5f);
        CircleCollider2D collider = effect.transform.GetComponent<CircleCollider2D>();
        collider.enabled = true;

        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_coinBlock");

        UpdateSpriteRenderer();
        // The last reward adds an effect from the game manager's idle pool, placed half a unit
        // above the block; no effect is shown if none is idle.
        if (_numberOfHitsLeft == 0)
        {
            GameObject effectobj = PersistentSingleton<GameManager>.Instance.GetIdleBonusEffect();
            if (effectobj)
            {
                effectobj.transform.position = this.transform.position + Vector3.up * 0.5f;
                effectobj.transform.rotation = this.transform.rotation;
                effectobj.SetActive(true);
                effectobj.GetComponent<SpriteAnim>().ManualStart();
            }
        }
    }
}
