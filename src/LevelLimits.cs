/*
 * Keeps the level's bounds and places two wide one-unit-tall colliders just below the bottom and
 * just above the top. Anything touching them is handled here: the player is killed through
 * LevelManager and other objects are deactivated. Both colliders stay disabled from Awake until
 * ResetLimit runs, and the object needs an existing BoxCollider2D.
 */
using UnityEngine;

public class LevelLimits : MonoBehaviour
{
	public float LeftLimit;
	public float RightLimit;
	public float BottomLimit;
	public float TopLimit;

	protected BoxCollider2D _collider;
	protected BoxCollider2D _colliderup;

	// Use this for initialization
	protected virtual void Awake()
	{
		_collider = GetComponent<BoxCollider2D>();
		_collider.enabled = false;

		_colliderup = gameObject.AddComponent<BoxCollider2D>();
		_colliderup.enabled = false;
	}

	public void ResetLimit(Bounds bounds)
	{
		LeftLimit = bounds.min.x;
		RightLimit = bounds.max.x;
		BottomLimit = bounds.min.y;
		TopLimit = bounds.max.y;

		AgentTools.DebugLogTime("LeftLimit = " + LeftLimit + ",RightLimit = " + RightLimit);


		// With Left 0 and Right 100, width is 120 and centre x is 0-10+60=50, reaching 10 units
		// past each side. Offsetting y by half the height puts the strip's top edge on
		// BottomLimit.
		_collider.size = new Vector2(RightLimit - LeftLimit + 20.0f, 1.0f);
		_collider.offset = new Vector2(LeftLimit - 10.0f + _collider.size.x / 2, BottomLimit - 0.5f);
		_collider.enabled = true;

		_colliderup.size = new Vector2(RightLimit - LeftLimit + 20.0f, 1.0f);
		_colliderup.offset = new Vector2(LeftLimit - 10.0f + _collider.size.x / 2, TopLimit + 0.5f);
		_colliderup.enabled = true;
	}

	/// <summary>
	/// Solid contacts go through the trigger handler, and contact that lasts across frames repeats
	/// it.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision)
	{
		OnTriggerEnter2D(collision.collider);
	}

	void OnCollisionStay2D(Collision2D collision)
	{
		OnTriggerEnter2D(collision.collider);
	}

	// For player detection
	void OnTriggerEnter2D(Collider2D other)
	{
		if (other.CompareTag("Player"))
		{
			LevelManager.Instance.KillPlayer();
		}
		else
		{
			other.gameObject.SetActive(false);
		}
	}
}
