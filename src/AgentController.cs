using UnityEngine;

/// <summary>
/// What the controller found during the last physics step.
/// </summary>
public class AgentControllerState
{
	public bool IsGrounded;

	public bool IsDroping;

	/// <summary>
	/// 1 while the drop button (drop skill or down) is held; WaterArea then stops lifting.
	/// </summary>
	public int DropButtonStatus;
}

/// <summary>
/// Moves the player's body: ground check below the GroundCheck child, horizontal speed from
/// CharacterBehavior, pushes that override control for a while, and slowed falls.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class AgentController : MonoBehaviour
{
	public Rigidbody2D m_Rigidbody2D;

	public AgentControllerState State = new AgentControllerState();

	/// <summary>
	/// Tag of the ground last stood on (bounce pads write their own).
	/// </summary>
	public string StandingOnTag = string.Empty;

	/// <summary>
	/// Everything but the player and Ignore Raycast counts as ground.
	/// </summary>
	public LayerMask GroundMask = ~(1 << 9 | 1 << 2);

	public float ElasticSpeed = 8f;

	/// <summary>
	/// AddVerticalForce never pushes beyond this speed (or the current one if faster).
	/// </summary>
	public float MaxAddedSpeed = 3f;

	// Wanted horizontal speed, written by CharacterBehavior every frame.
	internal float MoveSpeedX;

	protected CharacterBehavior _character;
	protected Transform _groundCheck;
	protected Collider2D _collider;
	protected Vector2 _slowRate;
	protected float _elasticTime;
	protected float _elasticElapsed;
	protected int _elasticDir;
	protected bool _elasticBounce;
	protected Collider2D _touchGround;

	void Awake()
	{
		m_Rigidbody2D = GetComponent<Rigidbody2D>();
	}

	void Start()
	{
		_character = GetComponent<CharacterBehavior>();
		_collider = GetComponent<Collider2D>();
		GroundCheck gc = GetComponentInChildren<GroundCheck>(true);
		_groundCheck = gc != null ? gc.transform : null;
	}

	/// <summary>
	/// Bottom centre of the collider.
	/// </summary>
	public Vector2 BottomPosition
	{
		get
		{
			if (_collider == null)
				_collider = GetComponent<Collider2D>();
			Bounds b = _collider.bounds;
			return new Vector2(b.center.x, b.min.y);
		}
	}

	public void SetForce(Vector2 force)
	{
		m_Rigidbody2D.velocity = force;
	}

	public void SetVerticalForce(float y)
	{
		m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, y);
	}

	public void AddVerticalForce(float y)
	{
		float vy = m_Rigidbody2D.velocity.y;
		vy = Mathf.Clamp(vy + y, -Mathf.Max(MaxAddedSpeed, -vy), Mathf.Max(MaxAddedSpeed, vy));
		m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x, vy);
	}

	/// <summary>
	/// For time seconds the horizontal input is ignored: dir pushes at ElasticSpeed, 0 only locks.
	/// An elastic lock without a push ends on landing.
	/// </summary>
	public void SetHorizontanlElastic(int dir, float time, bool elastic)
	{
		_elasticDir = dir;
		_elasticTime = time;
		_elasticElapsed = 0f;
		_elasticBounce = elastic;
	}

	/// <summary>
	/// Non-zero scales falling by rate.y each step (and the walk speed by rate.x if set); zero ends it.
	/// </summary>
	public void SlowFall(Vector2 rate)
	{
		_slowRate = rate;
	}

	/// <summary>
	/// Clears pushes and slow falls (respawn).
	/// </summary>
	internal void ResetMotion()
	{
		_elasticTime = 0f;
		_slowRate = Vector2.zero;
		MoveSpeedX = 0f;
		State.IsGrounded = State.IsDroping = false;
		State.DropButtonStatus = 0;
		m_Rigidbody2D.velocity = Vector2.zero;
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		float up = GravitySign();
		foreach (ContactPoint2D c in collision.contacts)
			if (c.normal.y * up > 0.5f)
				_touchGround = collision.collider;
	}

	void OnCollisionEnter2D(Collision2D collision)
	{
		OnCollisionStay2D(collision);
	}

	float GravitySign()
	{
		return m_Rigidbody2D.gravityScale < 0 ? -1f : 1f;
	}

	void FixedUpdate()
	{
		Vector2 v = m_Rigidbody2D.velocity;
		float up = GravitySign();
		UpdateGround(v.y * up <= 0.01f, up);

		float vx = MoveSpeedX;
		if (_slowRate.x != 0f)
			vx *= _slowRate.x;
		if (_character != null)
			vx += _character.RelativeSpeed.x;

		if (_elasticTime > 0f)
		{
			_elasticTime -= Time.fixedDeltaTime;
			_elasticElapsed += Time.fixedDeltaTime;
			if (_elasticBounce && _elasticDir == 0 && State.IsGrounded && _elasticElapsed > 0.1f)
				_elasticTime = 0f;
			vx = _elasticDir != 0 ? _elasticDir * ElasticSpeed : v.x;
		}
		v.x = vx;

		if (_slowRate != Vector2.zero && v.y * up < 0f)
			v.y *= _slowRate.y;
		m_Rigidbody2D.velocity = v;
	}

	/// <summary>
	/// Three short rays below the feet (above them under reversed gravity), or a contact whose
	/// normal points up. Rising never counts as grounded.
	/// </summary>
	void UpdateGround(bool notRising, float up)
	{
		// A contact counts only if what was touched is still there (a crushed block is not).
		bool touched = _touchGround != null && _touchGround.enabled && _touchGround.gameObject.activeInHierarchy;
		_touchGround = null;
		Bounds b = _collider.bounds;
		float footY = _groundCheck != null ? _groundCheck.position.y : (up > 0 ? b.min.y : b.max.y);
		Collider2D ground = null;
		float[] xs = { b.min.x + 0.05f, b.center.x, b.max.x - 0.05f };
		foreach (float x in xs)
		{
			RaycastHit2D hit = Physics2D.Raycast(new Vector2(x, footY + 0.05f * up), Vector2.down * up, 0.15f, GroundMask);
			if (hit && hit.collider.attachedRigidbody != m_Rigidbody2D)
			{
				ground = hit.collider;
				break;
			}
		}
		State.IsGrounded = notRising && (ground != null || touched);
		Vector2 conveyor = Vector2.zero;
		if (State.IsGrounded && ground != null)
		{
			StandingOnTag = ground.tag;
			Chuansongdai belt = ground.GetComponentInParent<Chuansongdai>();
			if (belt != null)
				conveyor = belt.relativeSpeed;
		}
		if (_character != null)
			_character.RelativeSpeed = conveyor;
	}
}
