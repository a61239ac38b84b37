/*
 * Pauses and resumes the Fabric component on the same GameObject in step with the game's pause and
 * resume events. It subscribes in Start and unsubscribes in OnDestroy when the game singleton
 * still exists. Without a Fabric component both handlers do nothing.
 */
using Fabric;
using UnityEngine;

namespace Sellaren
{
	public class PausableAudioComponent : MonoBehaviour
	{
		private Fabric.Component m_audioComponent;

		private void Awake()
		{
			m_audioComponent = GetComponent<Fabric.Component>();
		}

		private void Start()
		{
			Game.Instance.OnGamePaused += OnGamePaused;
			Game.Instance.OnGameResumed += OnGameResumed;
		}

		private void OnDestroy()
		{
			if(Game.HasInstance)
			{
				Game.Instance.OnGamePaused -= OnGamePaused;
				Game.Instance.OnGameResumed -= OnGameResumed;
			}
		}

		private void OnGamePaused()
		{
			if(m_audioComponent != null)
			{
				m_audioComponent.Pause(true);
			}
		}

		private void OnGameResumed()
		{
			if(m_audioComponent != null)
			{
				m_audioComponent.Pause(false);
			}
		}
	}
}
