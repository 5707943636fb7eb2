using UnityEngine;

/// <summary>
/// While a Player-tagged agent is inside, this slows its fall every frame, lifts it unless the drop
/// button is held, and draws it at sorting order 1 so it sits behind the water.
/// </summary>
public class WaterArea : MonoBehaviour 
{
	protected BoxCollider2D	_boxCollider2d;
	protected Vector2 		SlowRate  = new Vector2 (0.3f, 0.95f);

	AgentController controller;
	CharacterBehavior  player;
	SpriteAnim		  _anim;

	protected float _upSpeed;

	SpriteRenderer playerRender;

	// Use this for initialization
	void Start () 
	{
		_boxCollider2d = this.transform.GetComponent<BoxCollider2D>();
		_anim = this.transform.GetComponent<SpriteAnim>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Outside the running state the tracked controller is dropped, so the player is only
		// tracked again after a new trigger enter; a pause keeps it for the resume.
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
		{
			if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_PAUSE)
				controller = null;
			return;
		}
		if(controller!=null)
		{
			SlowRate .y = 0.8f;
			// The lift only applies when this object has no enabled SpriteAnim.
			if(_anim == null || !_anim.enabled)
			{
				_upSpeed =1;
				SlowRate.y = 0.8f;

				if (player != null)
				{
					player.GravityProgress = false;
				}

				// A drop status of 1 skips the lift so the player can sink.
				if (controller.State.DropButtonStatus != 1)
				{
					controller.AddVerticalForce (_upSpeed);
				}
				
			}
			controller.SlowFall (SlowRate);
		}
	}

	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		// Only the player is tracked, so another collider entering leaves it as it is.
		if (collider.tag != "Player")
			return;
		controller = collider.GetComponent<AgentController> ();
		// A null controller also makes Stay and Exit ignore the collider.
		if(controller==null || collider.tag != "Player")
		{
			controller = null;
			return;
		}
		player = collider.GetComponent<CharacterBehavior> ();		
		playerRender = collider.GetComponent<SpriteRenderer> ();
		playerRender.sortingOrder = 1;
		player.BehaviorState.WallClinging = true;		
		player.InWater = true;
		player.BehaviorState.Droping = false;		
	}
	
	public virtual void OnTriggerStay2D(Collider2D collider)
	{
		if (controller == null || collider.tag != "Player")
		{
			return;
		}
		player.BehaviorState.WallClinging = true;
		player.BehaviorState.Droping = false;
		player.InWater = true;
		playerRender.sortingOrder = 1;
	}

	public virtual void OnTriggerExit2D(Collider2D collider)
	{
		if(controller==null ||  collider.tag != "Player")
		{
			return;
		}
		player.BehaviorState.WallClinging = false;
		player.InWater = false; 
		// Exit restores sorting order 100 so the player draws in front again.
		playerRender.sortingOrder = 100;

		if (controller != null)
		{
			controller.SlowFall (Vector2.zero);
			controller = null;
		}
	}
}
