/*
 * Rotates a security camera and plays a movement sound only while the party leader is within 40
 * units. The camera sweeps back and forth around its starting yaw, pausing 2 seconds at each end.
 * When the leader is close enough and inside the sweep cone, it turns to follow the leader. The
 * movement sound starts or stops by comparing the camera's forward vector before and after each
 * update.
 */
using Fabric;
using UnityEngine;

namespace Sellaren.SelveNex
{

	public class SecurityCamera : BaseObject
	{
		private const int DISTANCE_TO_ACTIVE = 40;
		/// <summary>
		/// 40 squared, compared against squared distance to avoid a square root.
		/// </summary>
		private const int DISTANCE_TO_ACTIVE_SQR = 1600;

		[SerializeField]
		private float m_trackingDistance = 5.0f;
		private float m_trackingDistanceSqr;

		[SerializeField]
		private float m_idleTrackingAngle = 90.0f;

		[SerializeField]
		private float m_trackingSpeed = 45.0f;
		/// <summary>
		/// Vector3.RotateTowards takes radians, so the tracking turn uses this; the idle sweep adds
		/// m_trackingSpeed in degrees directly.
		/// </summary>
		private float m_trackingSpeedRadians;

		private Vector3 m_originalAngles;
		private Vector3 m_currentAngles;
		private Vector3 m_targetAngles;

		private float m_minYAngle;
		private float m_maxYAngle;

		private Vector3 m_originalForward;

		private bool m_trackingPlayer;
		private bool m_idlePositiveRotate = true;

		private float m_stopTime = 2.0f;
		private float m_stopTimer;

		private Party m_party;

		[SerializeField]
		private string m_sndMovementEvent;

		private int m_sndMovementEventID;
		private bool m_soundIsPlaying;

		protected override void Awake()
		{
			base.Awake();

			m_originalAngles = transform.eulerAngles;

			m_originalForward = transform.forward;

			// Sweep limits around the starting yaw, e.g. a yaw of 30 with a 90-degree angle sweeps
			// from -60 to 120.
			m_minYAngle = m_originalAngles.y - m_idleTrackingAngle;
			m_maxYAngle = m_originalAngles.y + m_idleTrackingAngle;

			m_currentAngles = m_originalAngles;

			m_trackingDistanceSqr = m_trackingDistance * m_trackingDistance;

			m_trackingSpeedRadians = m_trackingSpeed * Mathf.Deg2Rad;

			m_sndMovementEventID = Fabric.EventManager.GetIDFromEventName(m_sndMovementEvent);
		}

		protected override void Start()
		{
			base.Start();

			m_party = SelveNexGame.ATInstance.party;
		}

		public override void DoUpdate()
		{
			Vector3 prevForward = transform.forward;

			// With an empty party neither the rotation nor the sound state changes.
			if(m_party.partySize == 0) return;

			// Is the player close enough to this object to start tracking them?
			if((m_party.leader.transform.position - transform.position).sqrMagnitude < DISTANCE_TO_ACTIVE_SQR)
			{
				if(m_trackingPlayer)
				{
					TrackPlayer();
				}
				else
				{
					UpdateIdle();
				}

				if(m_soundIsPlaying)
				{
					// The sound plays exactly while the forward vector changed during this update.
					if(prevForward == transform.forward)
					{
						Fabric.EventManager.Instance.PostEvent(m_sndMovementEventID, EventAction.StopSound, gameObject);
						m_soundIsPlaying = false;
					}
				}
				else
				{
					if(prevForward != transform.forward)
					{
						Fabric.EventManager.Instance.PostEvent(m_sndMovementEventID, EventAction.PlaySound, gameObject);
						m_soundIsPlaying = true;
					}
				}
			}
			else if(m_soundIsPlaying)
			{
				Fabric.EventManager.Instance.PostEvent(m_sndMovementEventID, EventAction.StopSound, gameObject);
				m_soundIsPlaying = false;
			}
		}

		private void TrackPlayer()
		{
			Vector3 leaderPosition = m_party.leader.transform.position;
			Vector3 dirToLeader = leaderPosition - transform.position;

			// Update our rotation
			if(Vector3.Angle(transform.forward, dirToLeader) > 1.0f)
			{
				// Turns at most the tracking speed per second, then snaps straight at the leader
				// once within 1 degree.
				transform.forward = Vector3.RotateTowards(transform.forward, dirToLeader, m_trackingSpeedRadians * UpdateManager.deltaTime, 0.0f);
			}
			else
			{
				transform.forward = dirToLeader;
			}

			// is the player far enough away to stop tracking?
			if(dirToLeader.sqrMagnitude > m_trackingDistanceSqr)
			{
				m_trackingPlayer = false;
				m_currentAngles = transform.eulerAngles;
			}
		}

		private void UpdateIdle()
		{
			Vector3 dirToEnt = m_party.leader.transform.position - transform.position;

			if(m_idlePositiveRotate)
			{
				// The clamps below set the yaw exactly to the limit, so this check is met and the
				// camera pauses m_stopTime seconds before reversing.
				if(Mathf.Approximately(m_currentAngles.y, m_maxYAngle))
				{
					m_stopTimer += UpdateManager.deltaTime;
					if(m_stopTimer >= m_stopTime)
					{
						m_stopTimer = 0.0f;
						m_idlePositiveRotate = false;
					}
				}
				else
				{
					// At 45 degrees per second and a 0.1-second frame the yaw moves 4.5 degrees.
					m_currentAngles.y += m_trackingSpeed * UpdateManager.deltaTime;
					if(m_currentAngles.y >= m_maxYAngle)
					{
						m_currentAngles.y = m_maxYAngle;
					}
				}
			}
			else
			{
				if(Mathf.Approximately(m_currentAngles.y, m_minYAngle))
				{
					m_stopTimer += UpdateManager.deltaTime;
					if(m_stopTimer >= m_stopTime)
					{
						m_stopTimer = 0.0f;
						m_idlePositiveRotate = true;
					}
				}
				else
				{
					m_currentAngles.y -= m_trackingSpeed * UpdateManager.deltaTime;
					if(m_currentAngles.y <= m_minYAngle)
					{
						m_currentAngles.y = m_minYAngle;
					}
				}
			}

			// Applies the full stored euler angles, so tilt and roll stay those of the original
			// pose during the sweep.
			transform.rotation = Quaternion.Euler(m_currentAngles);

			// Tracking starts when the leader is within tracking distance and within the sweep
			// angle of the original forward, measured in 3D including height.
			if(dirToEnt.sqrMagnitude <= m_trackingDistanceSqr && (Vector3.Angle(dirToEnt, m_originalForward) <= m_idleTrackingAngle))
			{
				m_trackingPlayer = true;
			}
		}
	}
}
