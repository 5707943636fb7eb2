using System.Collections;
using ToolBox.Pool;
using UnityEngine;

/// <summary>
/// Base of the shots. Pooled: every enable starts a use (OnInitialized), restore() hands it back.
/// A hit on a layer in CollisionMask goes to OnCollideTakeDamage when the target can take
/// damage, else to OnCollideOther.
/// </summary>
public abstract class Projectile : MonoBehaviour, Pool_Unit
{
	public float Speed;
	public Vector2 Direction = -Vector2.right;
	public Vector2 InitialVelocity;
	public GameObject Owner;
	public LayerMask CollisionMask;

	protected Pool_UnitState _poolState = new Pool_UnitState();
	protected object _parentList;

	protected virtual void OnEnable()
	{
		_poolState.InPool = Pool_Type.Work;
		OnInitialized();
	}

	protected virtual void OnInitialized()
	{
	}

	// Classes with their own Update replace this one (the engine calls the most derived).
	void Update()
	{
		OnUpdate();
	}

	protected virtual void OnUpdate()
	{
	}

	protected virtual void OnTriggerEnter2D(Collider2D collider)
	{
		Collide(collider);
	}

	protected virtual void OnCollisionEnter2D(Collision2D collision)
	{
		Collide(collision.collider);
	}

	void Collide(Collider2D collider)
	{
		if ((CollisionMask & (1 << collider.gameObject.layer)) == 0 || collider.gameObject == Owner)
			return;
		CanTakeDamage takeDamage = collider.GetComponent<CanTakeDamage>();
		if (takeDamage != null)
			OnCollideTakeDamage(collider, takeDamage);
		else
			OnCollideOther(collider);
	}

	protected virtual void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
	{
	}

	protected virtual void OnCollideOther(Collider2D collider)
	{
	}

	public Pool_UnitState state()
	{
		return _poolState;
	}

	public void setParentList(object parentList)
	{
		_parentList = parentList;
	}

	/// <summary>
	/// Back to the pool: inactive, idle, and listed again in the parent list if one was set.
	/// </summary>
	public void restore()
	{
		_poolState.InPool = Pool_Type.Idle;
		gameObject.SetActive(false);
		IList list = _parentList as IList;
		if (list != null && !list.Contains(this))
			list.Add(this);
	}
}
