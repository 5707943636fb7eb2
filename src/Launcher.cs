using System.Collections.Generic;
using ToolBox.Pool;
using UnityEngine;

/// <summary>
/// The cannon and the thrower: while the level runs, fires its Shot every FireRate seconds from its
/// own place and angle. A shot that restores itself (Cannonball) comes back to the pool and is fired
/// again; one that destroys itself (CastProjectile) is made anew.
/// </summary>
public class Launcher : MonoBehaviour
{
	public Projectile Shot;
	public float FireRate = 2f;

	private List<Projectile> _pool = new List<Projectile>();
	private float _wait;

	void Update()
	{
		if (LevelManager.Instance.LevelState != ELevelState.E_LEVEL_S_RUNING || (_wait -= Time.deltaTime) > 0f)
			return;
		_wait = FireRate;
		Projectile shot = _pool.Find(p => p.state().InPool == Pool_Type.Idle);
		if (shot != null)
		{
			_pool.Remove(shot);
			shot.transform.position = transform.position;
			shot.transform.rotation = transform.rotation;
			shot.gameObject.SetActive(true);
		}
		else
		{
			shot = Instantiate(Shot, transform.position, transform.rotation);
			shot.setParentList(_pool);
		}
		shot.Owner = gameObject;
	}
}
