using UnityEngine;

/// <summary>
/// A block that breaks when the dropping panda lands on it (DropHurtArea calls Crush).
/// </summary>
public class CrushBlock : MonoBehaviour
{
	/// <summary>
	/// GameManager effect index played where the block was.
	/// </summary>
	public int EffectIndex = 1;

	public void Crush()
	{
		if (!gameObject.activeInHierarchy)
			return;
		PersistentSingleton<SoundManager>.Instance.PlaySound("sfx_crush");
		PersistentSingleton<GameManager>.Instance.PlayEffect(EffectIndex, transform.position, Quaternion.identity);
		gameObject.SetActive(false);
	}
}
