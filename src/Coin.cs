/*
 * Collectible coin: a Player-tagged trigger starts a short spin, adds PointsToAdd at the coin's
 * position through LevelManager, then plays a sound and deactivates the coin. The valid and
 * _autoDestroy flags let only the first touch count, and a coin whose renderer is disabled cannot
 * be collected.
 */
using System.Collections;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// 金币类，继承此类
/// </summary>
[System.Serializable]
public class Coin : MonoBehaviour, IPlayerRespawnListener {
    /// <summary>
    /// 获取金币的粒子效果
    /// </summary>
    public GameObject Effect;

    /// <summary>
    /// 金币增加的分数
    /// </summary>
    public int PointsToAdd = 1;
    protected bool _Trigger;
    protected bool _magnet;
    protected Vector3 _currentVelocity;
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;
    protected bool _autoDestroy;
    protected Renderer _renderer;
    protected bool _bInBox;

    private Transform _transform;
    private Transform _player;
    //防止碰撞的时候出问题
    private bool valid = true;

    /// <summary>
    /// 初始化，如果是列表里出现的就是盒子金币
    /// </summary>
    public void Start() {
        _renderer = this.GetComponent<Renderer>();

        // A coin whose grandparent is named hidecoins is marked as a box coin.
        if (transform.parent != null && transform.parent.parent != null && transform.parent.parent.name == "hidecoins") {
            _bInBox = true;
        }

        _transform = this.transform;

    }

    public bool IsTrigger() {
        return _Trigger;
    }

    /// <summary>
    /// 自毁
    /// </summary>
    /// <param name="delay"></param>
    public virtual void AutoDestroy(float delay = 0) {
        _autoDestroy = true;
        StartCoroutine(DelayDestroy(delay));
    }

    /// <summary>
    /// 消除，转的久一些让人陶醉
    /// </summary>
    /// <param name="delay"></param>
    /// <returns></returns>
    protected IEnumerator DelayDestroy(float delay) {
        // The spin lasts delay seconds while scoring waits on two pointOne yields, so the coin may
        // be hidden before the spin ends.
        transform.DORotate(new Vector3(0, 0, 360), delay, RotateMode.FastBeyond360);
        yield return PublicDefinition.pointOne;
        //打上分数
        LevelManager.Instance.AddPoints(PointsToAdd, transform.position);
        yield return PublicDefinition.pointOne;
        FlyAway();
    }

    /// <summary>
    /// 金币收集的回调函数
    /// </summary>
    /// <param name="collider"></param>
    public virtual void OnTriggerEnter2D(Collider2D collider) {
        //防止多个进入碰撞
        if (_autoDestroy || !_renderer.enabled || !collider.CompareTag("Player") || !valid) {
            return;
        }

        // Cleared before AutoDestroy so any later trigger on this coin returns early.
        valid = false;
        // With a delay of 0.2 the coin turns a full 360 degrees over 0.2 seconds.
        AutoDestroy(.2f);
    }

    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player) {
    }

    /// <summary>
    /// 飘走
    /// </summary>
    public void FlyAway() {
        DestroySelf();
    }

    /// <summary>
    /// 销毁自身
    /// </summary>
    private void DestroySelf() {
        //提示效果
        SoundManager.Instance.PlaySound("sfx_coin");
        // Deactivated, not destroyed, so the object and its flags remain and valid stays false.
        gameObject.SetActive(false);
    }
}
