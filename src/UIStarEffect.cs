using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.EventSystems;

public class UIStarEffectContext : BaseContext
{
	public Transform starObj;
	public Vector3 starPos;
	public UIStarEffectContext(Transform trans, Vector3 targetPos) : base(UIType.StarEffect)
	{
		starObj = trans;
		starPos = targetPos;
	}
}

public class UIStarEffect : AnimateView
{
	[SerializeField]
	private ImageAnim effect;
	[SerializeField]
	private Image bg;
	[SerializeField]
	private Image star;
	private Transform lightStar;
	private Vector3 starPosition;
	[SerializeField]
	private ImageAnim[] anims;
	private bool valid = true;
	/// <summary>
	/// Casting assumes a UIStarEffectContext; any other context type throws InvalidCastException.
	/// Returning 0 lets the caller proceed without waiting for the animation.
	/// </summary>
	public override float OnEnter(BaseContext context)
	{
		base.OnEnter(context);
		gameObject.SetActive(true);
		lightStar = ((UIStarEffectContext)context).starObj;
		starPosition = ((UIStarEffectContext)context).starPos;
		valid = true;
		StartCoroutine(ShowAni(context, lightStar, starPosition));
		return 0f;
	}
	public override float OnExit(BaseContext context)
	{
		base.OnExit(context);
		gameObject.SetActive(false);
		return 0f;
	}

	/// <summary>
	/// Timeline: 1.5s pause, background dims, burst at 1.9s, flight starts at 3.1s. Each flight keeps
	/// its own star and slot, so a second star's enter does not take them over.
	/// </summary>
	private IEnumerator ShowAni(BaseContext context, Transform lightStar, Vector3 starPosition)
	{
		// Hidden until the flying star reaches its slot, so only one star is visible.
		lightStar.gameObject.SetActive(false);
		yield return YieldInstructionCache.WaitForSeconds(1.5f);
		bg = GetComponent<Image>();
		// Alpha 175/255 dims to roughly 69% black over 0.5s.
		bg.DOColor(new Color(0f, 0f, 0f, 175f/ 255), 0.5f);
		yield return YieldInstructionCache.WaitForSeconds(0.4f);
		lightStar.position = new Vector3(star.transform.position.x, star.transform.position.y, - 99f);
		star.enabled = false;
		effect.gameObject.SetActive(true);
		effect.timeVisible = false;
		// Holds the burst on frame 8 instead of ending blank.
		effect.Play(OnComplete: delegate
		{
			effect.Goto(8);
		});
		yield return YieldInstructionCache.WaitForSeconds(1.2f);
		Vector2 from = new Vector2(star.transform.position.x, star.transform.position.y);
		// The star overshoots 250 units above the slot, then drops onto it in 0.15s.
		Vector2 above = new Vector2(starPosition.x , starPosition.y + 250f);
		Vector2 slot = new Vector2(starPosition.x , starPosition.y);
		Vector3 v = new Vector3(star.rectTransform.transform.position.x, star.rectTransform.transform.position.y, - 99f);
		Sequence s = DOTween.Sequence();
		s.Append(DOVirtual.Vector2(from, above, 0.8f, delegate (Vector2 value)
		{
			star.rectTransform.transform.position = v;
			v.x = value.x;
			v.y = value.y;
		}).SetEase(Ease.Linear));
		s.Append(DOVirtual.Vector2(above, slot, 0.15f, delegate (Vector2 value)
		{
			star.rectTransform.transform.position = v;
			v.x = value.x;
			v.y = value.y;
		}).SetEase(Ease.Linear));
		s.Insert(0.2f,star.transform.DOScale(1.05f, 0.2f));
		// At 1s, just after the 0.95s flight, the lit star takes the flying star's local scale and
		// its own slot (a later star's flight may be moving the flying star by then).
		s.InsertCallback(1f, delegate
		{
			lightStar.gameObject.SetActive(true);
			lightStar.localScale = new Vector3(star.rectTransform.localScale.x, star.rectTransform.localScale.y, -99f);
			lightStar.position = new Vector3(starPosition.x, starPosition.y, -99f);
			Color faded = star.color;
			faded.a = 0f;
			star.DOColor(faded, 0.6f).OnComplete(delegate
			{
				DOTween.Kill(star.transform);
				star.gameObject.SetActive(false);
				effect.gameObject.SetActive(false);
				valid = false;
				// The last star's flight is done: the star views leave the stack (earlier flights ended first).
				if (PersistentSingleton<ContextManager>.Instance.PeekOrNull() == context)
					while (PersistentSingleton<ContextManager>.Instance.PeekOrNull() is UIStarEffectContext)
						PersistentSingleton<ContextManager>.Instance.Pop();
			});
		});
		s.InsertCallback(1.5f, delegate
		{
			foreach (ImageAnim anim in anims)
			{
				anim.Play();
			}
			lightStar.DOLocalMoveZ(-3.6f, 0.05f);
		});
		// This 3s fade starts at 2s, so the sequence runs to 5s; the appended scale-up therefore
		// begins at 5s.
		s.Insert(2f, star.DOColor(new Color(1f, 1f, 1f, 0f), 3f));
		s.Append(lightStar.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.8f));
		yield return null;
	}

	public void OnClickSpace(BaseEventData data)
	{
		if (!valid)
		{
			return;
		}
	}
}
