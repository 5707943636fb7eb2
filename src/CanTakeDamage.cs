/*
 * Contract for objects that take integer damage plus the GameObject causing it.
 */
using UnityEngine;

public interface CanTakeDamage
{
	void TakeDamage(int damage, GameObject instigator);
}
