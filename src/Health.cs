using UnityEngine;

/// <summary>
/// An enemy's health. At zero it dies: an effect, points if the player killed it, and the object
/// is deactivated.
/// </summary>
public class Health : MonoBehaviour
{
	public int InitialHealth = 1;
	public int CurrentHealth;
	public int PointsWhenDestroyed = 10;
	/// <summary>
	/// GameManager effect index played on death.
	/// </summary>
	public int DeathEffectIndex = 1;

	protected bool _dead;

	protected virtual void Start()
	{
		CurrentHealth = InitialHealth;
	}

	public virtual void TakeDamage(int damage, GameObject instigator)
	{
		if (_dead)
			return;
		CurrentHealth -= damage;
		if (CurrentHealth > 0)
			return;
		_dead = true;
		if (PointsWhenDestroyed != 0 && ByPlayer(instigator))
			LevelManager.Instance.AddPoints(PointsWhenDestroyed, transform.position);
		PersistentSingleton<GameManager>.Instance.PlayEffect(DeathEffectIndex, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}

	/// <summary>
	/// The player, or this object itself: Stompable passes its own object for a stomp.
	/// </summary>
	bool ByPlayer(GameObject instigator)
	{
		return instigator != null && (instigator == gameObject || instigator.GetComponent<CharacterBehavior>() != null);
	}
}
