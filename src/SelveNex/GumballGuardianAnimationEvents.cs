/*
 * Plays and stops the assigned bubble particle system through two parameterless methods that
 * nothing in this class calls.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class GumballGuardianAnimationEvents : MonoBehaviour
	{
		[SerializeField]
		private ParticleSystem m_particleSystem;

		private void BlowBubbleVFX()
		{
			m_particleSystem.Play();
		}

		private void StopBubbleVFX()
		{
			m_particleSystem.Stop();
		}

	}
}
