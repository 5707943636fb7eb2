/*
 * Makes an Image, or on request a SpriteRenderer, blink by fading its alpha to 1 and back to 0
 * over half a second each, looping forever.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
public class FadeLogic : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Image img=GetComponent<Image>();
		if(img!=null)
		{
			Sequence mysequence=DOTween.Sequence();
			mysequence.Append(img.DOFade(1,0.5f));
			mysequence.Append(img.DOFade(0,0.5f));

			mysequence.SetLoops(-1);
			// Eases the whole one-second sequence rather than each fade.
			mysequence.SetEase(Ease.InExpo);
			
		}
	}


	public void StartAni(){
		Sequence mysequence=DOTween.Sequence();
		mysequence.Append(gameObject.GetComponent<SpriteRenderer>().DOFade(1,0.5f));
		mysequence.Append(gameObject.GetComponent<SpriteRenderer>().DOFade(0,0.5f));
		mysequence.SetLoops(-1);

	}
}
