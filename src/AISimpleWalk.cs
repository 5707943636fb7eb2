using UnityEngine;

/// <summary>
/// Walks left or right at Speed and turns at walls. Like Thief, a negative x scale faces right.
/// </summary>
[RequireComponent(typeof(Rigidbody2D))]
public class AISimpleWalk : MonoBehaviour
{
	public float Speed = 2f;
	/// <summary>
	/// What counts as a wall: Platforms and Enemies.
	/// </summary>
	public LayerMask ObstacleMask = 1 << 8 | 1 << 10;

	protected Rigidbody2D _rigidbody2D;
	protected Collider2D _collider;
	protected Vector2 _direction = -Vector2.right;

	protected virtual void Start()
	{
		_rigidbody2D = GetComponent<Rigidbody2D>();
		_collider = GetComponent<Collider2D>();
		_direction = transform.localScale.x < 0f ? Vector2.right : -Vector2.right;
	}

	protected virtual void FixedUpdate()
	{
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING)
			return;
		_rigidbody2D.velocity = new Vector2(_direction.x * Speed, _rigidbody2D.velocity.y);
		// A short ray from the front edge at mid height.
		Bounds b = _collider.bounds;
		Vector2 origin = new Vector2(_direction.x > 0 ? b.max.x + 0.02f : b.min.x - 0.02f, b.center.y);
		RaycastHit2D hit = AgentTools.AgentRayCast(origin, _direction, 0.1f, ObstacleMask, true, Color.green);
		if (hit && hit.collider.gameObject != gameObject)
			ChangeDirection();
	}

	public virtual void ChangeDirection()
	{
		_direction = -_direction;
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(-s.x, s.y, s.z);
	}
}
