/*
 * Chooses which camera zone controls the camera from the zones the leader is inside. Zones report
 * entry and exit into a priority-sorted queue. LateUpdate runs only while the game is unpaused and
 * no camera animation is playing. It starts the highest-priority zone when that zone changes, or
 * restores the default camera once the queue empties after a zone was entered.
 * ForceExitCameraZones performs the same reset immediately.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

using Sellaren;

namespace Sellaren.SelveNex
{
	public class OverrideCameraZoneManager : MonoBehaviour
	{
		[SerializeField]
		private List<OverrideCameraZone> m_cameraZones = new List<OverrideCameraZone>();
		private List<OverrideCameraZone> m_currentCameraQueue = new List<OverrideCameraZone>();

		private OverrideCameraZone m_currentZone;

		private bool hasEnteredAZone;
		

		private void Awake()
		{
			m_currentZone = null;
			hasEnteredAZone = false;
			for (int i = 0; i < m_cameraZones.Count; i++)
			{
				m_cameraZones[i].InitManager(this);
			}
		}

		public void EnqueueCameraZone(OverrideCameraZone cameraZone)
		{
			if(!m_currentCameraQueue.Contains(cameraZone))
			{
				m_currentCameraQueue.Add(cameraZone);
				// The ascending sort keeps the highest priority last: priorities 1, 3 and 2 end as
				// [1, 2, 3], and LateUpdate reads index 2.
				m_currentCameraQueue.Sort((x, y) => x.Priority.CompareTo(y.Priority));
			}
		}

		public void DequeueCameraZone(OverrideCameraZone cameraZone)
		{
			if(m_currentCameraQueue.Contains(cameraZone))
			{
				m_currentCameraQueue.Remove(cameraZone);
			}

			if(m_currentCameraQueue.Count == 0)
			{
				// Clearing the current zone lets the same zone start again when the leader
				// re-enters it.
				m_currentZone = null;
			}
		}

		private void LateUpdate()
		{
			if (Game.HasInstance && !SelveNexGame.ATInstance.IsPaused &&
				CameraController.HasInstance && 
				CameraController.HasInstance &&
				 !ATCameraController.ATInstance.IsCameraAnimating())
			{
				if (hasEnteredAZone && m_currentCameraQueue.Count == 0)
				{
					hasEnteredAZone = false;
					m_currentZone = null;
					m_currentCameraQueue.Clear();
					ATCameraController.ATInstance.Unfreeze();
					CameraController.Instance.overrideCameraDistance = false;
					CameraController.Instance.overrideCameraHeightValue = 1.0f;
					CameraController.Instance.overrideCameraDistanceValue = 1.0f;
				}

				if (m_currentCameraQueue.Count > 0)
				{
					OverrideCameraZone nextZone = m_currentCameraQueue[m_currentCameraQueue.Count - 1];
					if (nextZone.IsReleaseCamera)
					{
						// A release zone on top is applied only when it is alone in the queue and
						// a non-release zone was entered first; otherwise LateUpdate returns and
						// waits.
						if (m_currentCameraQueue.Count > 1 || hasEnteredAZone == false)
						{
							return;
						}
					}

					if (nextZone != m_currentZone)
					{
						m_currentZone = nextZone;
						if (m_currentZone.IsReleaseCamera == false)
						{
							hasEnteredAZone = true;
						}
						else
						{
							hasEnteredAZone = false;
						}
						nextZone.StartCameraZone();
					}
				}
			}
		}

		public void ForceExitCameraZones(bool disableCameraManageObject)
		{
			hasEnteredAZone = false;
			m_currentZone = null;
			m_currentCameraQueue.Clear();
			ATCameraController.ATInstance.Unfreeze();
			CameraController.Instance.overrideCameraDistance = false;
			CameraController.Instance.overrideCameraHeightValue = 1.0f;
			CameraController.Instance.overrideCameraDistanceValue = 1.0f;

			if(disableCameraManageObject)
			{
				gameObject.SetActive(false);
			}
		}
	}
}
