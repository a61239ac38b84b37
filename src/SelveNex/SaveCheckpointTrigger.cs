using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Save checkpoint custom trigger class.
	/// </summary>
	public class SaveCheckpointTrigger : BaseObject
	{
		/// <summary>
		/// Ids come from a static counter, so they depend on Awake order and are only unique within
		/// a run.
		/// </summary>
		private static int s_instancesCounter = 0;
		private static int s_lastSavedId = -1;
		/// <summary>
		/// The same trigger cannot save twice within 10 seconds; entering another trigger resets
		/// this, and entering the first again saves again.
		/// </summary>
		private const float k_triggerDisabledTimeDelta = 10f;

		/// <summary>
		/// The save transforms.
		/// </summary>
		[SerializeField]
		private List<Transform> m_saveTransform = new List<Transform> ();

		/// <summary>
		/// The identifier.
		/// </summary>
		private int m_id = -1;

		/// <summary>
		/// The last trigger time.
		/// </summary>
		private float m_lastTriggerTime = -10f;

		/// <summary>
		/// Awake this instance.
		/// </summary>
		protected override void Awake ()
		{
			m_id = s_instancesCounter;
			s_instancesCounter++;

			base.Awake ();	
		}
		
		private void OnTriggerEnter (Collider other)
		{
			var playerPawn = other.GetComponent<ATPlayerPawn> ();

			if (SelveNexGame.ATInstance.worldLoadedFirstTime && playerPawn != null && SelveNexGame.ATInstance.party.leader == playerPawn)
			{
		        // Only the last trigger that saved is throttled, so walking between two triggers
		        // saves each time.
		        if (m_id == s_lastSavedId && Time.time < m_lastTriggerTime + k_triggerDisabledTimeDelta)
				{
					return;
				}

				s_lastSavedId = m_id;
		        m_lastTriggerTime = Time.time;

		        if (Debug.isDebugBuild)
		        {
		            Debug.Log("SaveCheckpointTrigger " + gameObject.name + " is saving.");
		        }
                
				/*
				 * Choose the transform to use in regard to the player's orientation.
				 */
				var saveTransform = m_saveTransform [0];
				if (m_saveTransform.Count > 1)
				{
					float minDistance = float.MaxValue;

					for (int i = 0; i < m_saveTransform.Count; i++)
					{
						// Distance between unit forward vectors is smallest when the directions
						// agree, so this picks the transform facing most like the player.
						float dist = Vector3.Distance (playerPawn.transform.forward, m_saveTransform [i].forward);
						if (dist < minDistance)
						{
							saveTransform   = m_saveTransform [i];
							minDistance = dist;
						}
					}	
				}

				SelveNexGame.ATInstance.SaveCheckpointPositionInPlayerProgress (saveTransform);
			}
		}
    }
}
