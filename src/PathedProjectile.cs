/*
 * Moves toward a target transform at a set speed, but only while the level is running. On arrival
 * it spawns DestroyEffect and removes itself. Initialize must be called before the first running
 * Update.
 */
using UnityEngine;

public class PathedProjectile : MonoBehaviour
{
    public GameObject DestroyEffect;

    protected Transform _destination;

    protected float _speed;

    public virtual void Initialize(Transform destination, float speed)
    {
        _destination = destination;
        _speed = speed;
    }

    protected virtual void Update()
    {
        if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
        {
            return;
        }
        transform.position = Vector3.MoveTowards(transform.position, _destination.position, Time.deltaTime * _speed);
        float fDistance = (_destination.transform.position - transform.position).sqrMagnitude;
        // MoveTowards never overshoots, so this squared-distance check means the projectile is
        // within 0.01 units of the target.
        if (fDistance > 0.0001f)
        {
            //没到达目标的话，返回。
            return;
        }
        //effect
        if (DestroyEffect != null)
        {
            Instantiate(DestroyEffect, transform.position, transform.rotation);
        }
        Destroy(gameObject);
    }
}
