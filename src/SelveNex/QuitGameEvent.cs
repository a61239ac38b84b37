/*
 * Ends the game by enabling the credits object, waiting m_creditsDelay seconds of real time,
 * running the camera fade and then setting the credits animator's Visible flag.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
	public class QuitGameEvent : TriggerEvent
	{
		[SerializeField]
		private EndingCredits m_credits;

		[SerializeField]
		private GameObject m_creditsGO;

		[SerializeField]
		private float m_creditsDelay = 2.0f;

		private int m_animHashVisible = Animator.StringToHash("Visible");

		public override void Trigger(Collider collider, GameObject sender) 
		{
			m_creditsGO.SetActive(true);

			// The coroutine runs on the game instance, so it keeps going even if this object is
			// disabled.
			SelveNexGame.ATInstance.StartCoroutine(OnGameEndCoroutine());
		}

		private IEnumerator OnGameEndCoroutine()
		{
			// Real time ignores the time scale, so the delay still passes while the game is
			// paused.
			yield return new WaitForSecondsRealtime(m_creditsDelay);
			yield return Singleton<CameraController>.Instance.FadeIn();

			AnimatorWrapper animator = m_credits.GetComponent<AnimatorWrapper>();
			animator.SetBool(m_animHashVisible, true);
		}
	}
}
