/*
 * A bouncing block that pushes the player away from whichever side faces outward, chosen by its z
 * rotation. OnTriggerEnter2D handles trigger contacts. It is also called from OnCollisionStay2D
 * and, while a collider is remembered, from Update every frame, so a player resting against the
 * block is checked again each frame until OnTriggerExit2D clears it. A bounce stops any movement
 * tween, returns the block to its start position and plays an effect, a sound and, for "FloatUp"
 * blocks, an animation. Respawn after a failed level restores the position and reactivates the
 * block.
 */
using UnityEngine;
using DG.Tweening;

public class ElasticBlock : MonoBehaviour, IPlayerRespawnListener {

    public GameObject Effect;

    /// <summary>
    /// The elastic value.
    /// </summary>
    public float ElasticValue = 15f;

    /// <summary>
    /// The self move y.
    /// </summary>
    public float SelfMoveY = -0.3f;

    protected bool _bValid = true;
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;

    // 水平移动动画
    protected Sequence _moveTweener;

    protected Vector2 _rayDirection;
    private bool _bCollisionType = false;
    private SpriteAnim anim;
    /// <summary>
    /// Last collider seen by OnTriggerEnter2D; Update re-runs the checks with it, so bounces repeat
    /// while contact lasts.
    /// </summary>
    private Collider2D triggerCollider;
    void Start()
    {
        _startPosition = (Vector2)this.transform.position;
        _bValid = true;
        anim = GetComponent<SpriteAnim>();
    }


    void OnCollisionStay2D(Collision2D collision)
    {
        _bCollisionType = true;
        OnTriggerEnter2D(collision.collider);
    }

    private void Update()
    {
        if (triggerCollider!=null)
        {
            OnTriggerEnter2D(triggerCollider);
        }
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnTriggerExit2D(collision.collider);
    }

    /// <summary>
    /// Triggers the bounce
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        // we check if it's really the player
        triggerCollider = collider;
        // The collider is remembered before the level-state check, so Update keeps retrying even
        // while the level isn't running.
        if( LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
            return;
        AgentController controller = collider.GetComponent<AgentController>();
        if (controller == null ||   !collider.CompareTag("Player"))
        { return; }
        bool valid = false;
        // The angle is truncated to an int, so only rotations that truncate to exactly 0, 90, 180
        // or 270 bounce; e.g. 89.9 matches no case and nothing happens.
        switch((int)this.transform.rotation.eulerAngles.z)
        {
            // The side cases need the player within 0.3 units of the block's centre along that
            // face.
            case 90:
                // 右
                if (Mathf.Abs(collider.transform.position.y - this.transform.position.y) < 0.3f)
                {
                    controller.StandingOnTag = string.Empty;
                    controller.SetHorizontanlElastic(-1, 1, true);
                    valid = true;
                }
                break;
            case 180:
                // 上
                if (Mathf.Abs(collider.transform.position.x - this.transform.position.x) < 0.3f)
                {
                    controller.StandingOnTag = string.Empty;
                    // Block facing down: pushes the player down with the negated ElasticValue.
                    controller.SetVerticalForce(-ElasticValue); controller.SetHorizontanlElastic(0, 1, true); valid = true;
                }
                break;
            case 270:
                // 左
                if (Mathf.Abs(collider.transform.position.y - this.transform.position.y) < 0.3f)
                {
                    controller.StandingOnTag = string.Empty;
                    controller.SetHorizontanlElastic(1, 1, true); valid = true;
                }
                break;
            case 0:
                // 下
                if (this.transform.CompareTag("FloatUp"))
                {
                    if (Mathf.Abs(collider.transform.position.x - this.transform.position.x) < 0.3f)
                    {
                        // Upward bounces record the block's tag as what the player stands on,
                        // while the other cases clear it.
                        controller.StandingOnTag = this.gameObject.tag;
                        controller.SetVerticalForce(ElasticValue);
                        controller.SetHorizontanlElastic(0, 1, true);
                        valid = true;
                    }
                }
                else
                {
                    if( collider.transform.position.y-this.transform.position.y> 0.4f)
                    {
                        controller.StandingOnTag = this.gameObject.tag;
                        controller.SetVerticalForce(ElasticValue);
                        controller.SetHorizontanlElastic(0, 1, true);
                        valid = true;
                    }
                }
                  break;
        }
    
        if (valid)
        {

            // we stop all tween
            if (_moveTweener != null)
                _moveTweener.Kill();

            // Snapping back to the start position undoes any offset left by a stopped tween.
            this.transform.position = _startPosition;
            // The effect is placed at the controller's bottom position and takes the player's
            // rotation.
            PersistentSingleton<GameManager>.Instance.PlayEffect(EffectObjType.E_BOUNCE_BLOCK_EFFECT, controller.BottomPosition, collider.transform.rotation);
			PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_elasticBlock");
            PlayAnim();
            _bValid = false;
        }
    }

    private void PlayAnim()
    {
        // The animation plays only for "FloatUp" blocks that have a SpriteAnim.
        if (anim != null && transform.CompareTag("FloatUp"))
        {
            anim.ManualStart();
        }
    }
    /// <summary>
    /// Let go
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerExit2D(Collider2D collider)
    {
        _bValid = true;
        // Clearing the remembered collider stops the per-frame retries from Update.
        triggerCollider = null;
        AgentTools.DebugLogTime(transform.name);
    }

    /// <summary>
    /// When the player respawns, we reset this bouncing block
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        // The first callback records the position; later ones restore and reactivate the block
        // only after a failed level.
        if (!_FirstRespawn)
        {
            _FirstRespawn = true;
            _startPosition = (Vector2)this.transform.position;
        }
        else if (LevelManager.Instance.LevelState == ELevelState.E_LEVEL_S_FAILED)
        {
            this.transform.position = _startPosition;
            this.gameObject.SetActive(true);
        }
        _bValid = true;
    }
}
