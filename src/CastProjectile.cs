/*
 * Moves a projectile on a falling arc: the vertical step starts upward and shrinks each frame, and
 * the horizontal step follows Direction. It is removed when the level stops running, when its
 * lifetime ends or on any collision. Removal spawns DestroyedEffect if set, then destroys the
 * object.
 */
using UnityEngine;

public class CastProjectile : Projectile, CanTakeDamage
{
	public int Damage;
	public GameObject DestroyedEffect;
	public int PointsToGiveToPlayer;
	public float TimeToLive;

	protected Vector2 _speed;

	public virtual void Start()
	{
		// The vertical step is per frame and scaled once by the start frame's deltaTime; at 60 fps
		// that is about 0.083 units per frame.
		_speed = new Vector2 (0f, 5f * Time.deltaTime);
	}

	protected virtual void Update()
	{
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING) {
			DestroyProjectile ();
			return;
		}
		// Counts down the public TimeToLive field itself, so the set value is used up.
		if ( (TimeToLive -= Time.deltaTime) <= 0f)
		{
			DestroyProjectile();
			return;
		}

		// At 60 fps each frame subtracts about 0.0033, so an initial rise of 0.083 stops after
		// about 25 frames.
		_speed.y += -0.2f * Time.deltaTime;
		_speed.x = Direction.x * ((Mathf.Abs(InitialVelocity.x) + Speed) * Time.deltaTime);

		transform.Translate( _speed );
	}

	public virtual void TakeDamage(int damage, GameObject instigator)
	{
		if (PointsToGiveToPlayer != 0)
		{
			Projectile projectile = instigator.GetComponent<Projectile>();
			if (projectile != null && projectile.Owner.GetComponent<CharacterBehavior>() != null)
			{
				LevelManager.Instance.AddPoints(PointsToGiveToPlayer, transform.position);
			}
		}
		DestroyProjectile();
	}

	protected override void OnCollideOther(Collider2D collider)
	{
		DestroyProjectile();
	}

	protected override void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
	{
		takeDamage.TakeDamage(Damage, gameObject);
		DestroyProjectile();
	}

	protected virtual void DestroyProjectile()
	{
		if (DestroyedEffect != null)
		{
			Instantiate(DestroyedEffect, transform.position, transform.rotation);
		}
		AgentTools.DebugLogTime ("销毁抛射子弹");
		Destroy(gameObject);
	}

}
