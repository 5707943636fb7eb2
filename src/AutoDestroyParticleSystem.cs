/*
 * Destroys this object once the ParticleSystem on it has stopped playing, and also destroys the
 * parent when DestroyParent is set and a parent exists.
 */
using UnityEngine;

/// <summary>
/// 自动销毁一个物体上的粒子特效，需要挂载到物体上
/// </summary>
public class AutoDestroyParticleSystem : MonoBehaviour
{
    public bool DestroyParent = false;

    protected ParticleSystem _particleSystem;

    protected virtual void Start()
    {
        _particleSystem = GetComponent<ParticleSystem>();
    }

    protected virtual void Update()
    {
        // This is checked every frame, so the object lives only while the effect plays.
        if (_particleSystem.isPlaying == true)
        {
            return;
        }

        if (transform.parent != null && DestroyParent == true)
        {
            Destroy(transform.parent.gameObject);
        }

        Destroy(gameObject);
    }
}
