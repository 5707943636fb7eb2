/*
 * Lets the player hurt this object by landing on it. CastRaysAbove probes upward from the top edge
 * for a falling AgentController, and CaiTaEffect applies the same stomp result for an agent the
 * caller supplies. A stomp plays a sound, pushes the agent up by KnockbackForce unless it is
 * dropping, and deals DamagePerStomp to the required Health.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider2D))]
[RequireComponent(typeof(Health))]
public class Stompable : MonoBehaviour
{
    public int NumberOfRays = 3;
    public float KnockbackForce = 10f;
    public int DamagePerStomp = 1;
    public float StopmpableOffsetX = 0.1f;
    public float StopmpableOffsetY = 0.1f;

    public LayerMask PlayerMask;

    protected BoxCollider2D _boxCollider;
    protected Health _health;
    private RaycastHit2D[] hitsStorage;

    private Vector2 verticalRayCastStart;

    private Vector2 verticalRayCastEnd;

    private bool can;

    private Transform _transform;

    private Transform _playerTransform;
    protected virtual void Start()
    {
        _transform = transform;
        _boxCollider = GetComponent<BoxCollider2D>();
        _health = GetComponent<Health>();

        verticalRayCastStart = new Vector2(_boxCollider.bounds.min.x - StopmpableOffsetX, _boxCollider.bounds.max.y);
        verticalRayCastEnd = new Vector2(_boxCollider.bounds.max.x + StopmpableOffsetX, _boxCollider.bounds.max.y);

        // Holds one hit per ray; CastRaysAbove fills it in ray order and stops at the first hit.
        hitsStorage = new RaycastHit2D[NumberOfRays];
    }
    protected virtual void CastRaysAbove()
    {
        float rayDistance = 0.5f;
        bool hit = false;
        int hittedIndexOffset = 0;
        // Origins are recomputed on each call from the current bounds, so they follow a moving
        // collider. The row extends StopmpableOffsetX past each side and sits StopmpableOffsetY
        // below the top edge.
        verticalRayCastStart.x = _boxCollider.bounds.min.x - StopmpableOffsetX;
        verticalRayCastStart.y = _boxCollider.bounds.max.y - StopmpableOffsetY;

        verticalRayCastEnd.x = _boxCollider.bounds.max.x + StopmpableOffsetX;
        verticalRayCastEnd.y = _boxCollider.bounds.max.y - StopmpableOffsetY;

        for (int i = 0; i < NumberOfRays; i++)
        {
            // Rays are spread evenly along that row. For example, bounds x from 0 to 2, an offset
            // of 0.1 and 3 rays give origins at x = -0.1, 1.0 and 2.1, each cast 0.5 up against
            // PlayerMask.
            Vector2 rayOriginPoint = Vector2.Lerp(verticalRayCastStart, verticalRayCastEnd, (float)i / (float)(NumberOfRays - 1));
            hitsStorage[i] = AgentTools.AgentRayCast(rayOriginPoint, Vector2.up, rayDistance, PlayerMask, true, Color.red);

            if (hitsStorage[i])
            {
                hit = true;
                hittedIndexOffset = i;
                break;
            }
        }

        if (hit)
        {
            AgentController agentController = hitsStorage[hittedIndexOffset].collider.GetComponent<AgentController>();
            if (agentController == null)
            {
                //下蜡烛方法 蜡烛被穿透时有获取到此脚本 导致报错 
                return;
            }
            float fAgentSpeedY = agentController.m_Rigidbody2D.velocity.y;

            // Together these two checks reject side contacts and agents rising through from below,
            // so only a real landing deals damage.
            if (fAgentSpeedY < -0.001 // Player going down
                && agentController.BottomPosition.y > transform.position.y) // Player bottom position is greater than enemy transform y pos
            {
                // In case we allow the agent to be knocked back.                
                PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_stompable");
                if (!agentController.State.IsDroping)
                {
                    agentController.SetVerticalForce(KnockbackForce);
                }

                _health.TakeDamage(DamagePerStomp, gameObject);
            }
            else
            {
                // A non-stomp contact on a PIG-tagged object still plays the stomp sound but deals
                // no damage and applies no knockback.
                if (gameObject.CompareTag("PIG"))
                {
                    PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_stompable");
                }
            }
        }
    }
    /// <summary>
    /// Skips the ray and velocity checks entirely; the caller decides that a stomp happened.
    /// </summary>
    public void CaiTaEffect(AgentController agentController)
    {
        if (agentController == null)
        {
            //下蜡烛方法 蜡烛被穿透时有获取到此脚本 导致报错 
            return;
        }

        PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_stompable");
        if (!agentController.State.IsDroping)
        {
            agentController.SetVerticalForce(KnockbackForce);
        }
        _health.TakeDamage(DamagePerStomp, gameObject);
    }
}
