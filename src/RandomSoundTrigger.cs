/*
 * Voice holds an optional prefab and a list of Fabric event names. RandomSoundTrigger takes one
 * Voice into use through SetSound, and in DoUpdate it counts a timer down and posts the event each
 * time the timer drops below zero. Each time it posts, it draws the next delay from the frequency
 * range.
 */
using Fabric;
using UnityEngine;

namespace Sellaren
{
	[System.Serializable]
	public class Voice
	{
		public GameObject soundObject;
		public string[] soundEvents = new string[0];
	}
	public class RandomSoundTrigger : BaseObject
	{
		
		/// <summary>
		/// x and y are the minimum and maximum seconds passed to the random range for each delay.
		/// </summary>
		private Vector2 m_frequency;
		private float m_timer;
		string m_sndEventID = string.Empty;

		protected override void Start()
		{
			base.Start();
			if(!string.IsNullOrEmpty(m_sndEventID))
			{
				m_timer = Game.Instance.random.Range(m_frequency.x, m_frequency.y);
				Fabric.EventManager.Instance.PostEvent(m_sndEventID, EventAction.PlaySound, null, gameObject);
			}
			enabled = false;
			Debug.LogError(name + ": Has a RandomSoundTrigger component. Please remove this...", this);
		}


		public override void DoUpdate()
		{
			m_timer -= UpdateManager.deltaTime;
			if (m_timer < 0.0f && Fabric.EventManager.Instance != null)
			{
				m_timer = Game.Instance.random.Range(m_frequency.x, m_frequency.y);
				if (!string.IsNullOrEmpty(m_sndEventID))
				{
					Fabric.EventManager.Instance.PostEvent(m_sndEventID, EventAction.PlaySound);
				}
			}
		}
		/// <summary>
		/// Only the first event name is used, and an empty list keeps the previous name. The prefab
		/// copy is parented with worldPositionStays false, so it keeps its local offset under this
		/// object.
		/// </summary>
		public void SetSound(Voice voice, Vector2 frequency)
		{
			if (voice.soundObject != null)
			{
				GameObject soundObject = GameObject.Instantiate(voice.soundObject);
				soundObject.transform.SetParent(transform, false);
			}
			if (voice.soundEvents.Length > 0)
			{
				m_sndEventID = voice.soundEvents[0];
			}
			m_frequency = frequency;
		}
	}
}
