/*
 * Ends the level when a character enters this trigger, outside story mode enlarging the trigger
 * box first, and loops an optional rise-and-play finish animation.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

public class FinishLevel : MonoBehaviour 
{
	public SpriteAnim	FinishAnim;

	/// <summary>
	/// Set on the first character contact so later contacts don't request the result again.
	/// </summary>
	protected bool		_bTrigged;

	BoxCollider2D box;
	void Start(){
		if(!PersistentSingleton<GameManager>.Instance.StoryMode)
		{
			box = GetComponent<BoxCollider2D>();
			if(box){
				box.offset = new Vector2(0,1);
				box.size = new Vector2(1,3);
			}
		}
		if (FinishAnim)
			StartCoroutine(PlayFinishAnim());
	}
	

	public virtual void OnTriggerEnter2D(Collider2D collider)
	{
		if (_bTrigged || collider.GetComponent<CharacterBehavior>() == null)
		{
			return;
		}

		GoToNextLevel();
	}

	protected virtual void GoToNextLevel()
	{
		_bTrigged = true;

		LevelManager.Instance.ResultLevel();
	}

	IEnumerator PlayFinishAnim()
	{
		FinishAnim.InitSprite();
		FinishAnim.gameObject.SetActive(true);

		var mytransform = FinishAnim.transform;
		var posiiton = mytransform.localPosition;
		posiiton.y = 0;
		mytransform.localPosition = posiiton;
		// Rises from local y 0 to 3 over 0.3 seconds, matching the wait below.
		mytransform.DOLocalMoveY(3,0.3f);

		yield return new WaitForSeconds(0.3f);

		var time = FinishAnim.ManualStart();

		yield return new WaitForSeconds(time + 1f);
		// Restarts after the clip length plus one second, looping indefinitely.
		StartCoroutine(PlayFinishAnim());
	}
}
