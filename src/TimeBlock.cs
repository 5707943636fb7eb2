/*
 * A block that vanishes a set time after the player lands on it and comes back after a cooldown.
 * OnTriggerEnter2D, also fed by collision enter and stay events, starts the countdown and a
 * horizontal shake of the same length. Update then runs two phases in turn. It hides the sprite
 * and disables every box collider when the countdown ends, then restores them at the start
 * position when the cooldown ends. Respawn after a failed level puts everything back at once.
 */
using UnityEngine;
using DG.Tweening;

public class TimeBlock : MonoBehaviour, IPlayerRespawnListener {

    public GameObject Effect;
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;

    /// <summary>
    /// Shared countdown for both phases: the seconds left of TimeValue while _bStartTime is set, or
    /// of TimeCD while _bStartCDTime is set.
    /// </summary>
    protected float _curTime;
    protected bool _bStartTime;
    protected bool _bStartCDTime;

    /// <summary>
    /// E.g. with 3 and 5, the block vanishes 3 seconds after a landing and returns 5 seconds after
    /// that.
    /// </summary>
    public float TimeValue = 3;
    public float TimeCD= 5;

    protected BoxCollider2D[] _boxCollider2d;
    protected SpriteRenderer _blockSprite;


    // 震动动画
    protected Tweener _shakeTweener;

    // Use this for initialization
    void Start()
    {
        _curTime = TimeValue;
        _bStartTime = false;
        _bStartCDTime = false;
        _startPosition = (Vector2)this.transform.position;
        _blockSprite = this.transform.GetComponent<SpriteRenderer>();
        // Every BoxCollider2D on the object is kept, so they are all switched off and on together.
        _boxCollider2d = this.transform.GetComponents<BoxCollider2D>();
    }

    // Update is called once per frame
    void Update()
    {
        if (_bStartTime)
        {
            _curTime -= Time.deltaTime;
            if (_curTime <= 0)
            {
                _bStartTime = false;
                _bStartCDTime = true;
                _curTime = TimeCD;
                // The vanish effect comes from the game manager's idle pool and is skipped if none
                // is free.
                GameObject effectobj = PersistentSingleton<GameManager>.Instance.GetIdleTimeEffect();
                if (effectobj)
                {
                 
                    effectobj.transform.position = this.transform.position;
                    effectobj.transform.rotation = Quaternion.identity;
                    effectobj.SetActive(true);
                    effectobj.GetComponent<SpriteAnim>().ManualStart();
                }

                for (int i = 0; i < _boxCollider2d.Length; ++i)
                {
                    _boxCollider2d[i].enabled = false;
                }
                _blockSprite.enabled = false;
            }
        }else if(_bStartCDTime)
        {
            _curTime -= Time.deltaTime;
            if (_curTime <= 0)
            {
                _bStartCDTime = false;
                // Resetting the position clears any offset left by the shake.
                this.transform.position = _startPosition;

                for (int i = 0; i < _boxCollider2d.Length; ++i)
                {
                    _boxCollider2d[i].enabled = true;
                }
                _blockSprite.enabled = true;
            }
        }
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnTriggerEnter2D(collision.collider);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnTriggerExit2D(collision.collider);
    }

    void OnCollisionStay2D(Collision2D collision)
    {
        OnTriggerEnter2D(collision.collider);
    }
    /// <summary>
    /// Triggers the bounce
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // Contacts are ignored while the countdown runs, so repeated collision events don't
        // restart it.
        if (_bStartTime)
            return;
        AgentController controller = collider.GetComponent<AgentController>();
        // we check if it's really the player
        if (_bStartTime || (controller == null) || (collider.tag != "Player"))
        {
            return;
        }
        // We get the distance between the collider and the block 
        float distanceX = controller.transform.position.x - this.transform.position.x;

        // Zero or downward velocity and a bottom edge more than 0.6 units above the block centre
        // mean the player landed on top; e.g. a bottom 0.5 above does not count.
        if (controller.m_Rigidbody2D.velocity.y <= 0)
        {//下降时触发
            //对方位置在方块上方
            if(controller.BottomPosition.y>transform.position.y + 0.6f)
            {
                _bStartTime = true;
                _curTime = TimeValue;
                if (_shakeTweener != null)
                {
                    _shakeTweener.Kill();
                }
                // Killing the old shake and snapping back first keeps the new shake centred on the
                // start position.
                this.transform.position = _startPosition;
                _shakeTweener = this.transform.DOShakePosition(TimeValue, new Vector2(0.3f, 0));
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
    /// When the player respawns, we reset this bouncing block
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        // The first callback only records the position; later ones reset the block only after a
        // failed level.
        if (!_FirstRespawn)
        {
            _FirstRespawn = true;
            _startPosition = (Vector2)this.transform.position;
        }
        else if (LevelManager.Instance.LevelState == ELevelState.E_LEVEL_S_FAILED)
        {
            // Cancels either phase and shows the block with its colliders on again.
            this.transform.position = _startPosition;
            _curTime = TimeValue ;
            _bStartTime = false;
            _bStartCDTime = false;
            this.gameObject.SetActive(true);
            for (int i = 0; i < _boxCollider2d.Length; ++i)
            {
                _boxCollider2d[i].enabled = true;
            }
            _blockSprite.enabled = true;
        }
       
    }
}
