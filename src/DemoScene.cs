using UnityEngine;
using Prime31;
public class DemoScene : MonoBehaviour
{
	public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;
	[HideInInspector]
	private float normalizedHorizontalSpeed;
	private CharacterController2D _controller;
	private Animator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	private Vector3 _velocity;
	
	void Awake ()
	{
		_animator = GetComponent<Animator>();
		_controller = GetComponent<CharacterController2D>();

		// listen to some events for illustration purposes
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
	}
	
	
	#region Event Listeners
	void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}
	void onTriggerEnterEvent( Collider2D col )
	{
		AgentTools.DebugLogTime( "onTriggerEnterEvent: " + col.gameObject.name );
	}
	void onTriggerExitEvent( Collider2D col )
	{
		AgentTools.DebugLogTime( "onTriggerExitEvent: " + col.gameObject.name );
	}	
	#endregion
	
	void Update ()
	{
		// Clears fall speed on the ground so gravity does not pile up between frames.
		if( _controller.isGrounded )
			_velocity.y = 0;

		if( UnityEngine.Input.GetKey( KeyCode.RightArrow ) )
		{
			normalizedHorizontalSpeed = 1;
			// Facing is flipped by negating scale x, only when it points the other way.
			if( transform.localScale.x < 0f )
				transform.localScale = new Vector3( -transform.localScale.x, transform.localScale.y, transform.localScale.z );
			
			if( _controller.isGrounded )
				_animator.Play( Animator.StringToHash( "Run" ) );
		}
		else if( UnityEngine.Input.GetKey( KeyCode.LeftArrow ) )
		{
			normalizedHorizontalSpeed = -1;
			if( transform.localScale.x > 0f )
				transform.localScale = new Vector3( -transform.localScale.x, transform.localScale.y, transform.localScale.z );
			
			if( _controller.isGrounded )
				_animator.Play( Animator.StringToHash("Run") );
		}
		else
		{
			normalizedHorizontalSpeed = 0;
			
			if( _controller.isGrounded )
				_animator.Play( Animator.StringToHash( "Idle" ) );
		}
		
		
		// we can only jump whilst grounded
		if( _controller.isGrounded && UnityEngine.Input.GetKeyDown( KeyCode.UpArrow ) )
		{
			// Speed needed to reach jumpHeight under gravity. gravity is negative, so -gravity is
			// positive. With 3 and -25, sqrt(150) is about 12.2.
			_velocity.y = Mathf.Sqrt( 2f * jumpHeight * -gravity );
			_animator.Play( Animator.StringToHash( "Jump" ) );
		}
		
			
		
		// apply horizontal speed smoothing it
		var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
		// Lerp factor is clamped to 1. At 60 fps the ground closes about a third of the gap per
		// frame, the air about a twelfth.
		_velocity.x = Mathf.Lerp( _velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor );
		
		// apply gravity before moving
		_velocity.y += gravity * Time.deltaTime;

		
		// if holding down bump up our movement amount and turn off one way platform detection for a frame.
		// this lets uf jump down through one way platforms
		if( _controller.isGrounded && UnityEngine.Input.GetKey( KeyCode.DownArrow ) )
		{
			// A larger downward step carries the body through a one-way platform in the frame
			// detection is off.
			_velocity.y *= 3f;
			_controller.ignoreOneWayPlatformsThisFrame = true;
		}
			
		
		_controller.move( _velocity * Time.deltaTime );
		
		// grab our current _velocity to use as a base for all calculations
		_velocity = _controller.velocity;
	}
}
