/*
 * Marks a trigger volume that changes the camera while the party leader stands in it. When a
 * Player-tagged collider whose ATPlayerPawn is the leader enters or leaves, the zone is added to
 * or removed from its manager's queue. The manager later calls StartCameraZone on the zone it
 * picks. A Reposition zone tweens ATCameraController to a fixed pose and freezes it there; as a
 * release zone it tweens back to the leader and unfreezes. An OverrideHeight zone sets or resets
 * the distance and height proportions on CameraController.
 */
using System;
using UnityEngine;

using Sellaren;

namespace Sellaren.SelveNex
{
	public class OverrideCameraZone : MonoBehaviour
	{
		/// <summary>
		/// The manager sorts zones in ascending order and uses the last one, so the highest number
		/// wins.
		/// </summary>
		[Tooltip("Camera Priority, higher number more priority and will get selected first")]
		[SerializeField][Space(10)] private int m_cameraPriority = 1;

		[Tooltip("Camera Zone type")]
		[SerializeField] private CameraZoneType m_cameraType;

		[Tooltip("If true, this will be the release zone, it should not have any other camera setting")]
		[SerializeField] private bool m_releaseCamera;


		[Header("-Reposition Camera Type Values-")]
		[Tooltip("Position the camera will move to.")]
		[SerializeField][Space(10)] private Transform m_cameraPosition;

		[Tooltip("Position the camera will look at.")]
		[SerializeField] private Transform m_targetPosition;

		[Tooltip("Seconds the camera takes to pan to the target.")]
		[SerializeField][Space(10)] private float m_panningAnimTime = 2.0f;

		[Tooltip("Scale function of the panning animation.")]
		[SerializeField] private TinyTweenUtils.ScaleFunc m_panningAnimScaleFunc = TinyTweenUtils.ScaleFunc.QuadraticEaseInOut;


		[Header("-Override Height Camera Type Values-")]
		[Tooltip("Camera distance override proportion")]
		[SerializeField][Space(10)] private float m_cameraDistanceOverride = 1.0f;

		[Tooltip("Camera height override proportion")]
		[SerializeField] private float m_cameraHeightOverride = 1.0f;


		private OverrideCameraZoneManager m_manager;


		public int Priority
		{
			get { return m_cameraPriority; }
		}

		public bool IsReleaseCamera
		{
			get { return m_releaseCamera; }
		}


		public void InitManager(OverrideCameraZoneManager manager)
		{
			// A zone that is never passed to InitManager ignores every trigger.
			m_manager = manager;
		}

		//===============================================
		// Unity Methods
		//===============================================

		protected virtual void OnTriggerEnter(Collider collider)
		{
			if(collider.CompareTag("Player"))
			{
				ATPlayerPawn player = collider.GetComponent<ATPlayerPawn>();
				// Only the leader counts, so other party members crossing the volume change
				// nothing.
				if(player != null &&
				   m_manager != null &&
				   player.IsLeader)
				{
					m_manager.EnqueueCameraZone(this);
				}
			}
		}

		protected virtual void OnTriggerExit(Collider collider)
		{
			if(collider.CompareTag("Player"))
			{
				ATPlayerPawn player = collider.GetComponent<ATPlayerPawn>();
				if(player != null &&
				   m_manager != null &&
				   player.IsLeader)
				{
					m_manager.DequeueCameraZone(this);
				}
			}
		}


		public void StartCameraZone()
		{
			if(m_cameraType == CameraZoneType.Reposition)
			{
				if(m_releaseCamera)
				{
					ATCameraController.ATInstance.StartAnimationToPlayer(
						SelveNexGame.ATInstance.party.leader, m_panningAnimTime,
						TinyTweenUtils.GetScaleFunc(m_panningAnimScaleFunc),
						() =>
						{
							ATCameraController.ATInstance.Unfreeze();
						}
					);
				}
				else
				{
					// The look direction runs from the camera point to the target point. A camera
					// at (0,0,0) and a target at (0,0,5) give dir (0,0,1) and the identity
					// rotation.
					Vector3 dir = (m_targetPosition.position - m_cameraPosition.position).normalized;
					Quaternion finalCameraRotation = Quaternion.LookRotation(dir, Vector3.up);
					ATCameraController.ATInstance.StartAnimation(
						m_cameraPosition.position,
						finalCameraRotation,
						m_panningAnimTime,
						TinyTweenUtils.GetScaleFunc(m_panningAnimScaleFunc),
						()=>
						{
							// When the pan completes, the camera is pinned at the same pose it
							// animated to.
							ATCameraController.ATInstance.Freeze(m_cameraPosition.position, finalCameraRotation);
						}
					);
				}
			}
			else if (m_cameraType == CameraZoneType.OverrideHeight &&
					 CameraController.HasInstance)
			{
				if (m_releaseCamera)
				{
					// A release zone restores the neutral state: the override is off and both
					// proportions go back to 1.
					CameraController.Instance.overrideCameraDistance = false;
					CameraController.Instance.overrideCameraHeightValue = 1.0f;
					CameraController.Instance.overrideCameraDistanceValue = 1.0f;
				}
				else
				{
					CameraController.Instance.overrideCameraDistance = true;
					CameraController.Instance.overrideCameraHeightValue = m_cameraHeightOverride;
					CameraController.Instance.overrideCameraDistanceValue = m_cameraDistanceOverride;
				}
			}
		}
	}
}
