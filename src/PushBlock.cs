using UnityEngine;
using DG.Tweening;

/// <summary>
/// A block that moves one unit up after being hit from below NumberOfAllowedHits times.
/// </summary>
public class PushBlock : MonoBehaviour, IPlayerRespawnListener
{
    public GameObject Effect;

    /// <summary>
    /// At -1 the count never reaches zero exactly, so the first hit from below already reaches the
    /// push check at or below zero.
    /// </summary>
    public int NumberOfAllowedHits = -1; 			
    public float ShakeIntensity = 2f; 			
    public LayerMask CollisionMask;

    protected bool _hit;
    protected Vector2 _newPosition;
    protected int _numberOfHitsLeft;
    protected bool _FirstRespawn;
    protected Vector2 _startPosition;
    void Start()
    {

        _numberOfHitsLeft = NumberOfAllowedHits;
        _bValidTrigger = true;
        _startPosition = (Vector2)this.transform.position;
    }

    void Update()
    {
     
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        OnTriggerEnter2D(collision.collider);
    }

    void OnCollisionExit2D(Collision2D collision)
    {
        OnTriggerExit2D(collision.collider);
    }
    private bool _bValidTrigger = true;
    /// <summary>
    /// Tires to trigger the block when a collision happens
    /// </summary>
    /// <param name="collider">Collider.</param>
    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
        if (!_bValidTrigger || LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
            return;

        AgentController controller = collider.GetComponent<AgentController>();
        if (controller == null || controller.tag != "Player") { return; }
        // We get the distance between the collider and the block 
        float distanceX = controller.transform.position.x - this.transform.position.x;
        // A count of 0 stops all pushes; more than 0.75 units sideways is not counted as a hit.
        if (_numberOfHitsLeft == 0 || Mathf.Abs(distanceX) > 0.75f)
        { return; }//If the block has no hits left, don't do anything		
        _hit = false;
        // if the collider is moving upwards
        Vector2 velocity = controller.m_Rigidbody2D.velocity;
        if (velocity.y >= 0)
        {//只允许方块下边
            if (collider.transform.position.y < this.transform.position.y)
            {
                _hit = true;
                _numberOfHitsLeft--;
            }
        }
        if (_hit && _numberOfHitsLeft <= 0)
        {
            //方块上面有障碍物则不允许推 让其回来
            Vector3 offsetPos = new Vector3(0, 0.51f, 0);
            // The ray starts just above the top edge and checks 0.5 units up, so an obstacle there
            // stops the push.
            RaycastHit2D raycastHit2d = AgentTools.AgentRayCast(this.transform.position + offsetPos, Vector2.up, 0.5f, CollisionMask, true, Color.red);
            if (raycastHit2d == null || raycastHit2d.collider == null)
            {//顶部无障碍物 则推动方块
                PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_pushBlock");
                // New hits are ignored until the 0.2-second move ends.
                _bValidTrigger = false;
                this.transform.DOMoveY(this.transform.position.y + 1, 0.2f).OnComplete(OnPushComplete);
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
    /// When the player respawns, we reset the block
    /// </summary>
    /// <param name="checkpoint">Checkpoint.</param>
    /// <param name="player">Player.</param>
    public virtual void onPlayerRespawnInThisCheckpoint(CheckPoint checkpoint, CharacterBehavior player)
    {
        {
            // Each respawn puts the block back, refills its hits and allows pushes again.
            this.transform.position = _startPosition;
            _numberOfHitsLeft = NumberOfAllowedHits;
            _bValidTrigger = true;
            this.gameObject.SetActive(true);
        }

    }

    private void OnPushComplete()
    {
        _bValidTrigger = true;
    }
}
