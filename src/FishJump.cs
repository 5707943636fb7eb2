/*
 * Bobs the object 2 units up and back to its start position, 1.5 seconds each way, forever.
 */
using UnityEngine;
using DG.Tweening;
public class FishJump : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Sequence mySequence=DOTween.Sequence();
		mySequence.Append(transform.DOMove(transform.position+Vector3.up*2,1.5f).SetEase(Ease.OutSine));
		mySequence.Append(transform.DOMove(transform.position,1.5f).SetEase(Ease.InSine));
		mySequence.SetLoops(-1);


	}
	
}
