/*
 * Adds scale changes, a facing query and skill methods to CharacterBehavior; ResetScale restores
 * the stored initial scale.
 */
using UnityEngine;

public class SuperPandaCharacter : CharacterBehavior
{
	public virtual void Grow(float growthFactor)
	{
		transform.localScale *= growthFactor;
	}

	public virtual void Shrink(float shrinkFactor)
	{
		// Dividing by the same factor undoes Grow, so Shrink(2) after Grow(2) restores the scale.
		transform.localScale /= shrinkFactor;
	}

	public virtual void ResetScale(float growthFactor)
	{
		transform.localScale = this._initialScale;
	}

	public bool ToRight()
	{
		return this._isFacingRight;
	}

	public void SkillDrop()
	{
	}

	public void SkillGlide()
	{
	}

	public void SkillShield()
	{
	}
}
