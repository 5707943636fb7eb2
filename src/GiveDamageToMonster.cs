/*
 * A base class that probes for enemies just above a box collider by casting up to NumberOfRays
 * rays, each half a unit long, straight up from points spread evenly along the collider's top
 * edge.
 */
using UnityEngine;

public abstract class GiveDamageToMonster : MonoBehaviour
{
    public int NumberOfRays = 5;
    public int DamageToGive = 10;
    public LayerMask EnemiesMask;
    protected void detectAndTakeDamageToMonster(BoxCollider2D _boxCollider)
    {
        float distance = 0.5f;
        bool hit = false;
        int hitIndex = 0;
        Vector2 leftBottomVec = new Vector2(_boxCollider.bounds.min.x, _boxCollider.bounds.max.y);
        Vector2 rightTopVec = new Vector2(_boxCollider.bounds.max.x, _boxCollider.bounds.max.y);
        RaycastHit2D[] raycastHit2d = new RaycastHit2D[NumberOfRays];
        for (int i = 0; i < NumberOfRays; i++)
        {
            // The points run from the left end to the right end; e.g. five rays sit at 0, 0.25,
            // 0.5, 0.75 and 1 of the width.
            Vector2 begin = Vector2.Lerp(leftBottomVec, rightTopVec, i / (float)(NumberOfRays - 1));
            raycastHit2d[i] = AgentTools.AgentRayCast(begin, Vector2.up, distance, EnemiesMask, true, Color.black);
            if (raycastHit2d[i])
            {
                hit = true;
                hitIndex = i;
                // The first ray that hits something on EnemiesMask stops the scan, and its index
                // is kept.
                break;
            }
        }
        if (hit)
        {
            AgentController enemy = raycastHit2d[hitIndex].collider.GetComponent<AgentController>(); // we get the controller
        }
     
    }
}
