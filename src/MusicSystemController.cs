/*
 * Tracks a single current music event by its Fabric ID and posts play, stop and switch actions for
 * it. m_musicIsPlaying and m_musicCurrentEvent together record what is playing, and 0 marks that
 * there is no current event after a stop or reset.
 */
using Fabric;
using UnityEngine;
namespace Sellaren
{
	public class MusicSystemController : Singleton<MusicSystemController>
	{
		private bool m_musicIsPlaying;

		private int m_musicCurrentEvent;

		/// <summary>
		/// Reports -1 when nothing is playing, so callers don't need to read the flag.
		/// </summary>
		public int CurrentMusicEvent		{ get { return m_musicIsPlaying ? m_musicCurrentEvent : -1; } }

		protected override void Start()
		{
			base.Start();
		}

		/// <summary>
		/// Playing the current event again is ignored. A different event stops the old one and
		/// starts the new one through ChangeMusicEvent.
		/// </summary>
		public void PlayMusicEvent(int musEventToPlay)
		{
			if (m_musicIsPlaying)
			{
				if (musEventToPlay != m_musicCurrentEvent)
				{
					ChangeMusicEvent(musEventToPlay);
				}
			}
			else
			{
				Fabric.EventManager.Instance.PostEvent(musEventToPlay, EventAction.PlaySound);
				m_musicCurrentEvent = musEventToPlay;
				m_musicIsPlaying = true;
			}
		}

		public void ResetMusic()
		{
			Fabric.EventManager.Instance.PostEvent(m_musicCurrentEvent, EventAction.StopSound);
			m_musicCurrentEvent = 0;
			m_musicIsPlaying = false;
		}

		/// <summary>
		/// Always posts the stop, but clears the tracked state only when the ID is the one being
		/// tracked; stopping any other ID leaves the tracking untouched.
		/// </summary>
		public void StopMusicEvent(int musicEventToStop)
		{
			Fabric.EventManager.Instance.PostEvent(musicEventToStop, EventAction.StopSound);
			if (musicEventToStop == m_musicCurrentEvent)
			{
				m_musicCurrentEvent = 0;
				m_musicIsPlaying = false;
			}
		}

		public void ChangeMusicEvent(int musicTrackToChangeTo)
		{
			Fabric.EventManager.Instance.PostEvent(m_musicCurrentEvent, EventAction.StopSound);
			Fabric.EventManager.Instance.PostEvent(musicTrackToChangeTo, EventAction.PlaySound);
			m_musicCurrentEvent = musicTrackToChangeTo;
		}

		/// <summary>
		/// Sets a switch on the event without changing the tracked current event.
		/// </summary>
		public void SwitchMusicComponent(int musicEventToPlay, string musicComponentToSwitchTo)
		{
			Fabric.EventManager.Instance.PostEvent(musicEventToPlay, EventAction.SetSwitch, musicComponentToSwitchTo);
		}

	}
}
