/*
 * Applies contact damage between this object and the player. Start derives a stomp height
 * threshold from this object's collider. The collision callbacks store the touching player, and a
 * contact above that threshold goes to Stompable instead of doing damage. All other contacts go
 * through OnTriggerEnter2D, which reads the stored player.
 */
using System;
using UnityEngine;

public class GiveDamageToPlayer : MonoBehaviour
{
	private Health health;

	private Vector2 _relativeVelocity;

	protected Vector2 _lastPosition;

	protected Vector2 _velocity;

	private AISimpleWalk aiWalk;

	private Tumbleweed tumbleweed;

	public int DamageToGive = 10;

	private CharacterBehavior player;

	private AgentController controller;

	private Stompable stomp;

	private float judgeX;

	/// <summary>
	/// A contact point must be higher than this above the pivot to count as a stomp.
	/// </summary>
	private float judgeY;

	private void Start()
	{
		this.aiWalk = GetComponent<AISimpleWalk>();
		this.tumbleweed = GetComponent<Tumbleweed>();
		this.health = GetComponent<Health>();
		this.stomp = GetComponent<Stompable>();
		BoxCollider2D box = GetComponent<BoxCollider2D>();
		if (box != null && box.enabled)
		{
			this.judgeX = box.size.x / 2f;
			// A quarter of the box height, so a box 2 units tall gives 0.5.
			this.judgeY = box.size.y / 4f;
		}
		else
		{
			// Used when the box is missing or disabled; with neither collider, judgeY stays 0 and
			// any contact above the pivot counts.
			CircleCollider2D circle = GetComponent<CircleCollider2D>();
			if (circle != null)
			{
				this.judgeX = circle.radius / 2f;
				this.judgeY = circle.radius / 4f;
			}
		}
	}

	private void OnCollisionEnter2D(Collision2D collision)
	{
		this._relativeVelocity = collision.relativeVelocity;
		this.player = collision.collider.GetComponent<CharacterBehavior>();
		if (this.player)
		{
			this.controller = this.player.GetComponent<AgentController>();
			foreach (ContactPoint2D contact in collision.contacts)
			{
				// One high contact is enough, but only when a Stompable exists; the return skips
				// all damage and knockback.
				if (contact.point.y - transform.position.y > this.judgeY && this.stomp != null)
				{
					this.stomp.CaiTaEffect(this.controller);
					return;
				}
			}
		}
		// Non-player colliders also arrive here and are dropped by the tag check.
		this.OnTriggerEnter2D(collision.collider);
	}

	private void OnCollisionStay2D(Collision2D collision)
	{
		this._relativeVelocity = collision.relativeVelocity;
		this.player = collision.collider.GetComponent<CharacterBehavior>();
		// A hero still on top after a stomp is neither hurt nor turns the enemy round.
		foreach (ContactPoint2D contact in collision.contacts)
			if (contact.point.y - transform.position.y > this.judgeY && this.stomp != null) return;
		this.OnTriggerEnter2D(collision.collider);
	}

	private void OnTriggerEnter2D(Collider2D collider)
	{
		if (!collider.tag.Equals(PublicDefinition.COLL_TAG_PLAYER))
		{
			return;
		}
		// player is whatever the latest collision callback stored.
		if (this.player == null)
		{
			return;
		}
		// Health of exactly 0 still reacts; only negative health stops it.
		if (this.health && this.health.CurrentHealth < 0)
		{
			return;
		}
		if (this.aiWalk)
		{
			this.aiWalk.ChangeDirection();
		}
		else if (this.tumbleweed)
		{
			this.tumbleweed.DestoryEffect();
		}
		// An invincible or rolling player is not hurt and deals its drop damage to this object
		// instead.
		if ((this.player.BehaviorState.Invincible || this.player.BehaviorState.PandaRolling) && this.health)
		{
			this.health.TakeDamage(this.player.BehaviorParameters.DropDamageValue, this.player.gameObject);
		}
		else if (this.player.BehaviorState.Droping && this.health)
		{
			this.health.TakeDamage(this.player.BehaviorParameters.DropDamageValue, this.player.gameObject);
		}
		else
		{
			// An already injured player ignores weak sources (below 10) but not stronger ones.
			if (this.player.BehaviorState.Injured && this.DamageToGive < 10)
			{
				return;
			}
			if (this.controller == null)
			{
				return;
			}
			Vector2 velocity = this.controller.m_Rigidbody2D.velocity;
			velocity.y = -3f;
			if (collider.transform.position.x > transform.position.x)
			{
				velocity.x = -Mathf.Abs(velocity.x);
			}
			else
			{
				velocity.x = Mathf.Abs(velocity.x);
			}
			if (velocity.x > 3f)
			{
				velocity.x = 3f;
			}
			else if (velocity.x < -3f)
			{
				velocity.x = -3f;
			}
			// Only the signs of velocity feed the force, so with the player to the right and x
			// velocity 5, velocity becomes (-3, -3) and the force is (1, 6), away and upward.
			this.controller.SetForce(new Vector2(-1f * Mathf.Sign(velocity.x), -1f * Mathf.Sign(velocity.y) * Mathf.Clamp(Mathf.Abs(velocity.y) * 2f, 0f, 15f)));
			// Same horizontal direction as the force.
			this.controller.SetHorizontanlElastic((int)(-1f * Mathf.Sign(velocity.x)), 0.05f, false);
			AgentTools.DebugLogTime(Time.time);
			this.player.TakeDamage(this.DamageToGive, gameObject);
			// A fatal hit from a YanJiang-tagged object sets the player's sorting order to 1.
			if (transform.CompareTag("YanJiang") && this.player.Health <= 0)
			{
				this.player.GetComponent<SpriteRenderer>().sortingOrder = 1;
			}
		}
	}
}
