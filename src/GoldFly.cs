/*
 * Tweens the object two units upward over 0.3 seconds, then destroys its GameObject.
 */
using UnityEngine;
using DG.Tweening;

public class GoldFly : MonoBehaviour {

	public void FlyAway()
	{
		transform.DOMove (transform.position + Vector3.up * 2, 0.3f).OnComplete (DestroySelf);
	}

	void DestroySelf()
	{
		Destroy (gameObject);
	}
}
