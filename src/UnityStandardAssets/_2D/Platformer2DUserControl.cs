/*
 * Caches the PlatformerCharacter2D that Unity requires on the same object and clears the jump flag
 * on each physics step.
 */
using UnityEngine;

namespace UnityStandardAssets._2D
{
	[RequireComponent(typeof(PlatformerCharacter2D))]
	public class Platformer2DUserControl : MonoBehaviour
	{
		private PlatformerCharacter2D m_Character;

		private bool m_Jump;

		private void Awake()
		{
			this.m_Character = GetComponent<PlatformerCharacter2D>();
		}

		private void Update()
		{
		}

		private void FixedUpdate()
		{
			this.m_Jump = false;
		}
	}
}
