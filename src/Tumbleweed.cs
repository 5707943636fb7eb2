/*
 * Rolling hazard that waits until the player is within TriggerDistance along x. It then moves in a
 * fixed direction at Speed and hops whenever its vertical velocity is exactly zero. It destroys
 * itself with an effect when a downward probe just ahead touches _sidesLayerMask. As a respawn
 * listener, it restores its saved start state if it was inactive.
 */
using UnityEngine;

public class Tumbleweed : MonoBehaviour, IPlayerRespawnListener {
    public LayerMask _sidesLayerMask;
    public float Speed = 3f;
    //启动后弹跳的速度
    public float UpForce = 5f;
    public float TriggerDistance = 20f;
    protected bool _bTrigged;

    protected Rigidbody2D _rigidbody2D;
    protected Vector2 _velocity = new Vector2();
    protected Vector2 _direction;
    private Vector2 _initialDirection;
    private Vector2 _initialScale;
    private Vector2 _startPosition;

    // Use this for initialization
    void Start() {
        _rigidbody2D = GetComponent<Rigidbody2D>();
        // A negative x scale starts it moving right; any other scale starts it moving left.
        _direction = (transform.localScale.x < 0f) ? Vector2.right : -Vector2.right;

        // Initial speed should be with same sign as default move speed.

        _initialDirection = _direction;
        _initialScale = transform.localScale;
        _startPosition = transform.position;
    }

    void FixedUpdate() {
        if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING) {
            return;
        }
        //赋值，朝预设的方向移动
        if (_bTrigged) {
            _velocity.x = _direction.x * Speed;
            //重力
            _velocity.y = _rigidbody2D.velocity.y;

            // A vertical velocity of exactly zero, as when resting on ground, is replaced by
            // UpForce, so it bounces after each landing. With the defaults, moving left gives a
            // velocity of (-3, 5).
            if (_rigidbody2D.velocity.y == 0)
            {
                _velocity.y = UpForce;
            }
            _rigidbody2D.velocity = _velocity;
            //自爆
            Vector2 _sideRayCastOffset = new Vector2(transform.position.x + _direction.x * 0.5f, transform.position.y + 0.25f);
            // The probe starts 0.5 ahead and 0.25 up and reaches 0.5 down, closer in than the
            // Thief's 1-unit probe.
            RaycastHit2D sideHit = AgentTools.AgentRayCast(_sideRayCastOffset, Vector2.down, 0.5f, _sidesLayerMask, true, Color.yellow);

            if (sideHit == true && sideHit.collider != null) {
                DestoryEffect();
            }
        } else {
            //如果没有跟随或者没有追逐Player, 则直接返回
            if (!_bTrigged && PersistentSingleton<GameManager>.Instance.Player != null) {
                //判断是否与玩家离的够近
                float fXdistance = PersistentSingleton<GameManager>.Instance.Player.transform.position.x - transform.position.x;
                // Triggering is one-way until a respawn; movement begins on the next physics step.
                if (Mathf.Abs(fXdistance) > TriggerDistance) {
                    return;
                }
                //启动后，开始走
                _bTrigged = true;
            }
        }
    }

    public void DestoryEffect() {
        PersistentSingleton<GameManager>.Instance.PlayEffect(1, transform.position, transform.rotation, 1);
        DestroyObject(gameObject);
    }
    //player杀死后，重激活
    /// <summary>
    /// 玩家重生后
    /// </summary>
    /// <param name="checkpoint"></param>
    /// <param name="player"></param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player) {
        // Only an inactive object is reset, using the direction, scale and position captured in
        // Start.
        if (gameObject.activeSelf == false) {
            _direction = _initialDirection;
            transform.localScale = _initialScale;
            transform.position = _startPosition;
            _bTrigged = false;
            gameObject.SetActive(true);
            //老鼠动画管理器
            SpriteAnim s = GetComponent<SpriteAnim>();
            if (s) {
                s.ManualStart();
            }
        }
    }
}
