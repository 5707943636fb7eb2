using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// What the character is doing now. Zones (water, slow areas, grab bars) write some flags too.
/// </summary>
[Serializable]
public class CharacterBehaviorState
{
	public bool Invincible;
	public bool PandaRolling;
	public bool Droping;
	public bool Injured;
	public bool GrabBaring;
	public bool Glideing;
	/// <summary>
	/// Set inside water and slow areas: the character may jump from there.
	/// </summary>
	public bool WallClinging;
	public bool InDialogueZone;
	public GameObject CurrentDialogueZone;
	public bool IsDead;
	public bool Dashing;
}

/// <summary>
/// Speeds are in units per second; JumpForce is the vertical speed a jump starts with.
/// </summary>
[Serializable]
public class CharacterBehaviorParameters
{
	public float RunSpeed = 5f;
	public float JumpForce = 12f;
	/// <summary>
	/// Releasing jump while rising keeps this part of the vertical speed.
	/// </summary>
	public float JumpCutRate = 0.5f;
	public float GlideFallSpeed = 1.5f;
	public float RollSpeed = 9f;
	public float RollTime = 0.6f;
	public float DropSpeed = 18f;
	public int DropDamageValue = 10;
	public float InjuredTime = 1f;
	/// <summary>
	/// The body's gravityScale, set on wake (the jump speeds above are tuned to it).
	/// </summary>
	public float GravityScale = 3f;
}

/// <summary>
/// The player: input (from InputManager), health, and the role skills of
/// GameManager.CurrentPlayerIndex. The body is moved by AgentController.
/// </summary>
public class CharacterBehavior : MonoBehaviour, CanTakeDamage
{
	public CharacterBehaviorState BehaviorState = new CharacterBehaviorState();
	public CharacterBehaviorParameters BehaviorParameters = new CharacterBehaviorParameters();
	public CharacterBehaviorPermissions Permissions = new CharacterBehaviorPermissions();

	public int Health;

	/// <summary>
	/// Animator controllers by role index, used by ChangeSkin.
	/// </summary>
	public RuntimeAnimatorController[] Skins;

	/// <summary>
	/// Height of the grab bar being hung from (GrabBar sets it).
	/// </summary>
	public float GrabBarPosY;

	/// <summary>
	/// Speed of the conveyor (Chuansongdai) stood on, else zero; AgentController adds it.
	/// </summary>
	public Vector2 RelativeSpeed;

	public bool InWater;

	/// <summary>
	/// True from a gravity flip until the character lands; no jumping meanwhile (water clears it).
	/// </summary>
	public bool GravityProgress;

	public bool GravityConfuse { get; protected set; }

	protected Vector3 _initialScale;
	protected bool _isFacingRight = true;

	protected AgentController _controller;
	protected Rigidbody2D _rigidbody;
	protected Animator _animator;
	protected DropHurtArea _dropHurt;
	protected float _horizontalMove;
	protected float _verticalMove;
	protected float _rollTime;
	protected bool _skillHeld;

	protected virtual void Awake()
	{
		_controller = GetComponent<AgentController>();
		_rigidbody = GetComponent<Rigidbody2D>();
		_animator = GetComponent<Animator>();
		_rigidbody.gravityScale = BehaviorParameters.GravityScale;
		_initialScale = transform.localScale;
		_isFacingRight = _initialScale.x >= 0;
		Transform drop = transform.Find("DropHurt");
		if (drop != null)
			_dropHurt = drop.GetComponent<DropHurtArea>();
	}

	protected virtual void Start()
	{
		Health = FullHealth();
	}

	int FullHealth()
	{
		return PersistentSingleton<DataManager>.Instance.Health;
	}

	float Up()
	{
		return GravityConfuse ? -1f : 1f;
	}

	/// <summary>
	/// False before the first activation (Awake not run yet) and while dead.
	/// </summary>
	bool CanAct()
	{
		return _controller != null && !BehaviorState.IsDead;
	}

	void Anim(string name, bool value)
	{
		if (_animator != null)
			AgentTools.UpdateAnimatorBool(_animator, name, value);
	}

	protected virtual void Update()
	{
		if (BehaviorState.IsDead)
		{
			_controller.MoveSpeedX = 0f;
			return;
		}
		if (BehaviorState.PandaRolling && (_rollTime -= Time.deltaTime) <= 0f)
			BehaviorState.PandaRolling = false;

		float speed = Permissions.RunEnabled ? _horizontalMove * BehaviorParameters.RunSpeed : 0f;
		if (BehaviorState.PandaRolling)
			speed = (_isFacingRight ? 1f : -1f) * BehaviorParameters.RollSpeed;
		_controller.MoveSpeedX = speed;

		bool dropHeld = _skillHeld && PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex == RoleType.E_ROLE_DROP;
		_controller.State.DropButtonStatus = dropHeld || _verticalMove < -0.5f ? 1 : 0;

		Anim("Grounded", _controller.State.IsGrounded);
		Anim("Running", Mathf.Abs(speed) > 0.01f);
		Anim("Gliding", BehaviorState.Glideing);
		Anim("Rolling", BehaviorState.PandaRolling);
		Anim("Shield", BehaviorState.Invincible);
		Anim("Droping", BehaviorState.Droping);
	}

	/// <summary>
	/// Per physics step: landing ends drop, glide and a gravity flip; a glide slows the fall and
	/// on a grab bar hangs from it.
	/// </summary>
	protected virtual void FixedUpdate()
	{
		if (BehaviorState.IsDead)
			return;
		bool grounded = _controller.State.IsGrounded;
		if (grounded)
			GravityProgress = false;

		if (_controller.State.IsDroping && (grounded || !BehaviorState.Droping))
			EndDrop();
		else if (BehaviorState.Droping)
			_controller.SetVerticalForce(-BehaviorParameters.DropSpeed * Up());

		if (!BehaviorState.Glideing)
			return;
		if (BehaviorState.GrabBaring)
		{
			// Hang so the top of the body stays just above the bar.
			_rigidbody.isKinematic = true;
			float top = GetComponent<Collider2D>().bounds.max.y - transform.position.y;
			transform.position = new Vector3(transform.position.x, GrabBarPosY + 0.1f - top, transform.position.z);
			_controller.SetVerticalForce(0f);
		}
		else if (grounded)
			BehaviorState.Glideing = false;
		else if (_rigidbody.velocity.y * Up() < -BehaviorParameters.GlideFallSpeed)
			_controller.SetVerticalForce(-BehaviorParameters.GlideFallSpeed * Up());
	}

	public virtual void SetHorizontalMove(float value)
	{
		if (BehaviorState.IsDead)
			value = 0f;
		_horizontalMove = value;
		if (!BehaviorState.PandaRolling && (value > 0.1f && !_isFacingRight || value < -0.1f && _isFacingRight))
			Flip();
	}

	public virtual void SetVerticalMove(float value)
	{
		_verticalMove = value;
	}

	protected void Flip()
	{
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(-s.x, s.y, s.z);
		_isFacingRight = !_isFacingRight;
	}

	/// <summary>
	/// Jumps from the ground, a grab bar, water or a slow area.
	/// </summary>
	public virtual void JumpStart()
	{
		if (!CanAct() || !Permissions.JumpEnabled || BehaviorState.Droping)
			return;
		bool fromZone = BehaviorState.GrabBaring || BehaviorState.WallClinging || InWater;
		if (!_controller.State.IsGrounded && !(fromZone && !GravityProgress))
			return;
		if (BehaviorState.GrabBaring)
		{
			BehaviorState.Glideing = false;
			_rigidbody.isKinematic = false;
		}
		_controller.SetVerticalForce(BehaviorParameters.JumpForce * Up());
		_controller.State.IsGrounded = false;
	}

	/// <summary>
	/// Releasing jump cuts the rise.
	/// </summary>
	public virtual void JumpStop()
	{
		if (!CanAct())
			return;
		float vy = _rigidbody.velocity.y;
		if (vy * Up() > 0f)
			_controller.SetVerticalForce(vy * BehaviorParameters.JumpCutRate);
	}

	/// <summary>
	/// The drop skill's slam: straight down fast, the DropHurt area open under the feet until
	/// landing.
	/// </summary>
	public virtual void JumpDrop()
	{
		if (!CanAct() || !Permissions.JumpDropEnabled || BehaviorState.Droping
			|| _controller.State.IsGrounded || InWater)
			return;
		BehaviorState.Droping = true;
		BehaviorState.Glideing = false;
		_controller.State.IsDroping = true;
		_controller.SetForce(new Vector2(0f, -BehaviorParameters.DropSpeed * Up()));
		if (_dropHurt != null)
			StartCoroutine(OpenDropHurt());
	}

	IEnumerator OpenDropHurt()
	{
		if (!_dropHurt.gameObject.activeSelf)
		{
			// DropHurtArea finds its collider in Start, which runs before the next frame.
			_dropHurt.gameObject.SetActive(true);
			yield return null;
			if (!BehaviorState.Droping)
				yield break;
		}
		// The area covers the feet and a little below them, in DropHurt's local space.
		Bounds b = GetComponent<Collider2D>().bounds;
		float foot = GravityConfuse ? b.max.y : b.min.y;
		Vector3 p1 = _dropHurt.transform.InverseTransformPoint(new Vector3(b.min.x, foot + 0.2f * Up(), 0f));
		Vector3 p2 = _dropHurt.transform.InverseTransformPoint(new Vector3(b.max.x, foot - 0.3f * Up(), 0f));
		Bounds local = new Bounds((p1 + p2) / 2f, new Vector3(Mathf.Abs(p2.x - p1.x), Mathf.Abs(p2.y - p1.y), 0f));
		_dropHurt.ResetLimit(local);
	}

	protected void EndDrop()
	{
		BehaviorState.Droping = false;
		_controller.State.IsDroping = false;
		if (_dropHurt != null)
		{
			BoxCollider2D area = _dropHurt.GetComponent<BoxCollider2D>();
			if (area != null)
				area.enabled = false;
		}
	}

	/// <summary>
	/// Starts gliding: the fall is held to GlideFallSpeed until landing.
	/// </summary>
	public virtual void GlideStart()
	{
		if (!CanAct() || !Permissions.GlideEnabled || BehaviorState.Droping)
			return;
		BehaviorState.Glideing = true;
	}

	void GlideStop()
	{
		BehaviorState.Glideing = false;
		if (_rigidbody != null)
			_rigidbody.isKinematic = false;
	}

	/// <summary>
	/// The role's skill: roll, glide (or hang from a grab bar), shield, or drop in the air.
	/// </summary>
	public virtual void SkillInputDown()
	{
		if (!CanAct())
			return;
		_skillHeld = true;
		switch (PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex)
		{
			case RoleType.E_ROLE_ROLL:
				if (Permissions.PandaRollEnabled && !BehaviorState.PandaRolling)
				{
					BehaviorState.PandaRolling = true;
					_rollTime = BehaviorParameters.RollTime;
				}
				break;
			case RoleType.E_ROLE_GLIDE:
				// InputManager repeats this while the button is held, so a glide starts once airborne.
				if (!_controller.State.IsGrounded || BehaviorState.GrabBaring)
					GlideStart();
				break;
			case RoleType.E_ROLE_SHIELD:
				if (Permissions.ShieldEnabled)
					BehaviorState.Invincible = true;
				break;
			case RoleType.E_ROLE_DROP:
				JumpDrop();
				break;
		}
	}

	public virtual void SkillInputUp()
	{
		_skillHeld = false;
		switch (PersistentSingleton<GameManager>.Instance.CurrentPlayerIndex)
		{
			case RoleType.E_ROLE_GLIDE:
				GlideStop();
				break;
			case RoleType.E_ROLE_SHIELD:
				BehaviorState.Invincible = false;
				break;
		}
	}

	/// <summary>
	/// Lifts a freeze (constraints or kinematic body) put on for a tutorial.
	/// </summary>
	public virtual void UnFreezePlayer()
	{
		if (_rigidbody == null)
			return;
		_rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
		if (!(BehaviorState.Glideing && BehaviorState.GrabBaring))
			_rigidbody.isKinematic = false;
	}

	/// <summary>
	/// Takes the look of role index; the skills of the old role stop.
	/// </summary>
	public virtual void ChangeSkin(int index, int variant)
	{
		GlideStop();
		BehaviorState.PandaRolling = false;
		BehaviorState.Invincible = false;
		if (_animator != null && Skins != null && index >= 0 && index < Skins.Length && Skins[index] != null)
			_animator.runtimeAnimatorController = Skins[index];
		AgentTools.DebugLogTime("ChangeSkin " + index + "," + variant);
	}

	/// <summary>
	/// Reverses gravity (and the body upside down) or puts it back.
	/// </summary>
	public virtual void GravityConfused(bool confused)
	{
		GravityConfuse = confused;
		if (_rigidbody != null)
			_rigidbody.gravityScale = Mathf.Abs(_rigidbody.gravityScale) * Up();
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x, Mathf.Abs(s.y) * Up(), s.z);
		GravityProgress = confused;
	}

	/// <summary>
	/// Hits are ignored while invincible or dead; while injured only a full-health hit counts.
	/// </summary>
	public virtual void TakeDamage(int damage, GameObject instigator)
	{
		if (!CanAct() || BehaviorState.Invincible)
			return;
		if (BehaviorState.Injured && damage < FullHealth())
			return;
		Health -= damage;
		if (Health <= 0)
		{
			Health = 0;
			BehaviorState.IsDead = true;
			EndDrop();
			GlideStop();
			_controller.SetForce(Vector2.zero);
			LevelManager.Instance.KillPlayer();
			return;
		}
		StopCoroutine("Injure");
		StartCoroutine("Injure");
	}

	IEnumerator Injure()
	{
		BehaviorState.Injured = true;
		Anim("Injured", true);
		yield return new WaitForSeconds(BehaviorParameters.InjuredTime);
		BehaviorState.Injured = false;
		Anim("Injured", false);
	}

	public virtual void GiveHealth(int health, GameObject instigator)
	{
		Health = Mathf.Min(Health + health, FullHealth());
	}

	/// <summary>
	/// Puts the character alive at point: full health, states cleared, still, normal gravity.
	/// </summary>
	public virtual void RespawnAt(Transform point)
	{
		gameObject.SetActive(true);
		StopAllCoroutines();
		BehaviorState = new CharacterBehaviorState();
		Health = FullHealth();
		InWater = false;
		RelativeSpeed = Vector2.zero;
		_horizontalMove = _verticalMove = 0f;
		_skillHeld = false;
		if (GravityConfuse)
		{
			GravityConfused(false);
			BWEffect bw = FindObjectOfType<BWEffect>();
			if (bw != null)
			{
				bw.intensity = 0f;
				bw.enabled = false;
			}
		}
		GravityProgress = false;
		_rigidbody.isKinematic = false;
		_rigidbody.constraints = RigidbodyConstraints2D.FreezeRotation;
		_controller.ResetMotion();
		transform.position = new Vector3(point.position.x, point.position.y, transform.position.z);
		if (_dropHurt != null)
		{
			// Kept active (its collider off) so DropHurtArea has started before the first drop.
			_dropHurt.gameObject.SetActive(true);
			EndDrop();
		}
		Anim("Injured", false);
	}
}
