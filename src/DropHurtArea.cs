/*
 * Trigger volume whose box is resized at runtime through ResetLimit. Anything other than the
 * player that enters it is handled in one of two ways. With TriggerHealth on, it takes the
 * player's drop damage. With it off, it gets exactly one reaction: Kaiguan2 opens, else CrushBlock
 * crushes, else TurnPlatform turns.
 */
using UnityEngine;

public class DropHurtArea : MonoBehaviour {
    public bool TriggerHealth;

    protected BoxCollider2D _collider;

    // Use this for initialization
    void Start() {
        _collider = GetComponent<BoxCollider2D>();
    }

    /// <summary>
    /// Needs Start to have cached the collider first. The offset is the bounds centre: min (2,-1)
    /// and size (4,2) give offset (4,0). The collider is then switched on even if it was disabled.
    /// </summary>
    public void ResetLimit(Bounds bounds) {
        _collider.offset = new Vector2(bounds.min.x + bounds.size.x / 2, bounds.min.y + bounds.size.y / 2);
        _collider.size = bounds.size;
        _collider.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D other) {
        if (!other.CompareTag("Player")) {
            if (TriggerHealth) {
                Health h = other.GetComponent<Health>();
                var player = PersistentSingleton<GameManager>.Instance.Player;
                // Both the target's Health and a current player are required, because the damage
                // amount and its source object both come from the player.
                if (h && player) {
                    h.TakeDamage(player.BehaviorParameters.DropDamageValue, player.gameObject);
                }
            } else {
                AgentTools.DebugLogTime("drophurt");
                var k = other.GetComponent<Kaiguan2>();
                if (k) {
                    k.OpenKaiguan();
                } else {
                    //被砸
                    var cb = other.GetComponent<CrushBlock>();
                    if (cb) {
                        cb.Crush();
                    } else {
                        var tp = other.GetComponent<TurnPlatform>();
                        if (tp) {
                            tp.OnTrun();
                        }
                    }
                }
            }
        }
    }
}
