/*
 * Draws a beam along one of four axis directions picked from the z rotation. It sizes a child
 * "laserlight" and places "laserbottom" at the length found by a raycast each frame. Update is
 * idle until AgentTools.CheckBoxInDistance passes against the main camera within 20 units. A
 * damageable target hit by the ray takes DataManager's Health value as damage. DestroyProjectile
 * spawns DestroyedEffect if set and hands the object back through restore.
 */
using UnityEngine;

public class LaserProjectile : Projectile, CanTakeDamage
{
	public int Damage;
	public GameObject DestroyedEffect;
	public int PointsToGiveToPlayer;
	public float TimeToLive;

	public Vector2 Direction = Vector2.zero;
	private Vector2 rayOriginPoint = new Vector2 ();
	private Vector2 rayDirection = Vector2.up;
	private RaycastHit2D hitsStorage = new RaycastHit2D ();
	/// <summary>
	/// Current beam length; it starts at _initDistance and shrinks to the hit distance.
	/// </summary>
	private float distance = 8f;
	protected float _timeToLive = 10f;
	protected float _initDistance = 8f;
	protected float laserlightScaleRate = 32f;
	protected Transform _laserlight;
	protected Transform _laserbottom;
	private bool can = false;
	private Transform camera;

	private void Start(){
		camera = Camera.main.transform;
		_laserlight = transform.Find ("laserlight");
		_laserbottom = transform.Find ("laserbottom");
		distance = _initDistance;
		rayOriginPoint = transform.position;
	}

	protected override void OnInitialized(){
		_timeToLive = TimeToLive;
	}

	protected virtual void Update()
	{
		// After the first pass, CheckDis re-invokes itself every 10 seconds, and a failed check
		// sets can back to false, which pauses Update again.
		if (!can) {
			if (CheckDis ())
				can = true;
			else
				return;
		}
		// The angle is truncated to int, and within 5 degrees of 90, 180 or 270 maps to left, down
		// or right; for example, 92 gives left and 355 gives up.
		int angle = (int)transform.rotation.eulerAngles.z;
		if (Mathf.Abs (90 - angle) < 5) {
			rayDirection = Vector2.left;
		} else if (Mathf.Abs (180 - angle) < 5) {
			rayDirection = Vector2.down;
		} else if (Mathf.Abs (270 - angle) < 5) {
			rayDirection = Vector2.right;
		} else {
			rayDirection = Vector2.up;
		}
		hitsStorage = AgentTools.AgentRayCast ( transform.position , rayDirection, _initDistance, CollisionMask, true , Color.red );
		// Damage fires only when the hit distance changes; resetting distance to 0 means a target
		// still hit at a nonzero distance next frame is damaged again.
		if (hitsStorage && distance != hitsStorage.distance) {
			distance = hitsStorage.distance;
			CanTakeDamage takeDamage = hitsStorage.collider.GetComponent<CanTakeDamage> ();
			if (takeDamage != null) {
				takeDamage.TakeDamage (PersistentSingleton<DataManager>.Instance.Health, gameObject);
				distance = 0f;
			}
		} else if (hitsStorage == null || hitsStorage.collider == null) {
			// With no hit, the beam returns to full length.
			distance = _initDistance;
		}
		// Resizes only when needed; distance 8 gives a y scale of 8 × 32 = 256, the light centred
		// at 4 and the bottom at 7.85.
		if (_laserlight.localPosition.y != distance / 2f) {
			_laserlight.localScale = new Vector3 (1f, distance * laserlightScaleRate, 1f);
			_laserlight.localPosition = new Vector2 (0, distance / 2f);
			_laserbottom.localPosition = new Vector3 (0f, distance - 0.15f, 1f);
		}
		// This reset comes after drawing, so the next frame compares the hit against full length.
		if (PersistentSingleton<GameManager>.Instance.ViveState)
			distance = _initDistance;
	}

	bool CheckDis(){
		if (AgentTools.CheckBoxInDistance (transform.position, camera.position, 20f)) {
			Invoke ("CheckDis" , 10f);//10秒检查一次
			return true;
		}
		can = false;
		return false;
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
		var health = collider.GetComponent<Health>();
		if (health != null)
		{
			health.TakeDamage(Damage, Owner);
		}
		else
		{
			PersistentSingleton<GameManager>.Instance.PlayEffect (1, transform.position, transform.rotation, 1);
		}
		DestroyProjectile();
	}

	protected override void OnCollideTakeDamage(Collider2D collider, CanTakeDamage takeDamage)
	{
		// Unlike the other contact paths, this one does not remove the laser.
		takeDamage.TakeDamage(Damage, gameObject);
	}

	protected virtual void DestroyProjectile()
	{
		if (DestroyedEffect != null)
		{
			Instantiate(DestroyedEffect, transform.position, transform.rotation);
		}
		AgentTools.DebugLogTime ("销毁子弹");
		restore ();
	}
}
