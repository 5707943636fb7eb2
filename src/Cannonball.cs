/*
 * Moves a projectile along Direction each frame and removes it when its lifetime runs out or the
 * level stops running. Each frame it also casts short upward rays to catch an agent landing on top
 * of it. OnInitialized must run before OnUpdate because it builds the collision mask, the collider
 * reference and the ray buffer that OnUpdate relies on. Every hit path, and a stomp from above,
 * ends in DestroyProjectile, which hands the object back through restore instead of Destroy. Being
 * damaged awards points only when the damage comes from a projectile owned by a CharacterBehavior.
 */
using UnityEngine;

public class Cannonball : Projectile, CanTakeDamage {
    public int PointsToGiveToPlayer;
    public int Damage = 10;
    public float TimeToLive = 10f;
    /// <summary>
    /// Per-instance countdown, reset from TimeToLive in OnInitialized so each initialization starts
    /// a full lifetime.
    /// </summary>
    protected float _timeToLive = 10f;
    public int NumberOfRays = 3;
    public float KnockbackForce = 10f;
    public LayerMask PlayerMask;
    protected BoxCollider2D _boxCollider;
    private RaycastHit2D[] hitsStorage;
    private Vector2 verticalRayCastStart;
    private Vector2 verticalRayCastEnd;

    protected override void OnInitialized()
    {
        _timeToLive = TimeToLive;
        // Overwrites any inspector value with the Players and Platforms layer bits; for example,
        // layer 8 gives 1 << 8 = 256, and the Platforms bit is ORed onto that.
        CollisionMask = 1 << LayerMask.NameToLayer ("Players");
        CollisionMask |= 1 << LayerMask.NameToLayer ("Platforms");
        _boxCollider = GetComponent<BoxCollider2D> ();
        verticalRayCastStart = new Vector2 (_boxCollider.bounds.min.x - 0.1f, _boxCollider.bounds.max.y);
        verticalRayCastEnd = new Vector2 (_boxCollider.bounds.max.x + 0.1f, _boxCollider.bounds.max.y);
        // The buffer length is fixed at NumberOfRays here, so CastRaysAbove needs NumberOfRays to
        // stay the same afterwards.
        hitsStorage = new RaycastHit2D[NumberOfRays];
    }

    protected override void OnUpdate()
    {
        // Any state other than running, including pause, removes the cannonball.
        if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING) {
            DestroyProjectile ();
            return;
        }
        if ( (_timeToLive -= Time.deltaTime) <= 0f)
        {
            DestroyProjectile();
            return;
        }

        // Direction alone sets the heading, because the sign of InitialVelocity.x is dropped; with
        // InitialVelocity.x = -2 and Speed = 3 it moves 5 units per second.
        transform.Translate( Direction * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime) );

        CastRaysAbove();
    }

    public virtual void TakeDamage(int damage, GameObject instigator)
    {
        // Points need a nonzero reward and an instigator that is a projectile whose owner has a
        // CharacterBehavior.
        if (PointsToGiveToPlayer != 0)
        {
            Projectile projectile = instigator.GetComponent<Projectile>();
            if (projectile != null && projectile.Owner.GetComponent<CharacterBehavior>() != null)
            {
                LevelManager.Instance.AddPoints(PointsToGiveToPlayer, transform.position);
            }
        }
        DestroyProjectile();
    }

    protected override void OnCollideOther(Collider2D collider)
    {
        var health = collider.GetComponent<Health>();
        if (health != null)
        {
            health.TakeDamage(Damage, Owner);
        }
        else
        {
            PersistentSingleton<GameManager>.Instance.PlayEffect (1, transform.position, transform.rotation, 1);
        }
        DestroyProjectile();
    }

    protected override void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
    {
        // Passes this gameObject as instigator so the receiver can trace the damage to this
        // projectile's owner, as TakeDamage here does.
        takeDamage.TakeDamage(Damage, gameObject);
        DestroyProjectile();
    }

    protected virtual void DestroyProjectile()
    {
        AgentTools.DebugLogTime ("销毁炮弹");
        restore ();
    }

    protected virtual void CastRaysAbove()
    {
        float rayLength = 0.5f;
        bool foundComponentOfInterest = false;
        int index = 0;
        
        // Recomputed every frame because the collider's bounds move with the transform; each end
        // is pushed 0.1 beyond the box.
        verticalRayCastStart.x = _boxCollider.bounds.min.x - 0.1f;
        verticalRayCastStart.y = _boxCollider.bounds.max.y;
        verticalRayCastEnd.x = _boxCollider.bounds.max.x + 0.1f;
        verticalRayCastEnd.y = _boxCollider.bounds.max.y;
        
        for (int i = 0; i < NumberOfRays; i++)
        {
            // Spreads the origins evenly along the top edge; with 3 rays, t is 0, 0.5 and 1,
            // giving the left end, the centre and the right end.
            Vector2 rayOriginPoint = Vector2.Lerp(verticalRayCastStart, verticalRayCastEnd, ((float)i / (float)(NumberOfRays - 1)));
            hitsStorage[i] = AgentTools.AgentRayCast(rayOriginPoint, Vector2.up, rayLength, PlayerMask, true, Color.red);
            if (hitsStorage[i])
            {
                foundComponentOfInterest = true;
                index = i;
                // Only the first ray that hits is used; index records which one.
                break;
            }
        }
        
        if (foundComponentOfInterest)
        {
            AgentController controller = hitsStorage[index].collider.GetComponent<AgentController>();
            if (controller != null)
            {
                // A stomp counts only when the agent is falling (y velocity below -0.001) and not
                // in its dropping state; it bounces with KnockbackForce and the cannonball is
                // removed.
                if (controller.m_Rigidbody2D.velocity.y < -0.001 && !controller.State.IsDroping)
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySound ("sfx_stompable");
                    controller.SetVerticalForce(KnockbackForce);
                    DestroyProjectile();
                }
            }
        }
    }
}
