/*
 * Makes an object that player pawns can push and pull. Pawns entering its trigger register this
 * grab with themselves, and exits or disabling unregister it. CanGrab picks the nearest anchor and
 * checks the player's side, distance and facing. After DoGrab records the player position, each
 * UpdatePosition call moves the parent transform by the player's displacement unless a stop point
 * blocks the move. OnGrab and OnRelease notify listeners, and the move sound is started and
 * stopped at most once per run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Sellaren.SelveNex {
	[RequireComponent(typeof(Collider))]
	public class Grab : MonoBehaviour {

		internal delegate void GrabHandler(Grab grab);
		internal event GrabHandler OnGrab;

		internal delegate void ReleaseHandler(Grab grab);
		internal event ReleaseHandler OnRelease;

		[SerializeField] private string m_sndMoveEvent;

		private int m_sndMoveEventID;
		private bool m_playingMoveSound;
		protected Transform m_parentTransform;
		[SerializeField] protected Collider m_grabCollider;
		private Vector3 m_previousPlayerPosition;
		[SerializeField] private Transform[] m_anchorPoints = new Transform[] { };
		[SerializeField] [Tooltip("Set the push/pull target points that an object won't be pushed/pulled over (the system ignores any y value).")] private Transform[] m_pushPullStopPoints = new Transform[] { };

		// Hold different offsets for the different characters
		[SerializeField] private float m_finnOffsetFromAnchor = 1.25f;
		[SerializeField] private float m_jakeOffsetFromAnchor = 1.25f;
		[SerializeField] private float m_marcelineOffsetFromAnchor = 1.55f;
		[SerializeField] private float m_bmoOffsetFromAnchor = 0.65f;

		private List<ATPlayerPawn> m_recognizedPawns = new List<ATPlayerPawn>();


		protected virtual void Awake() {
			if (m_grabCollider == null) {
				m_grabCollider = GetComponent<Collider>();
			}

			m_sndMoveEventID = Fabric.EventManager.GetIDFromEventName(m_sndMoveEvent);
			m_parentTransform = transform.parent;
		}

		private void OnTriggerEnter(Collider collider) {
			ATPlayerPawn atPlayerPawn = collider.gameObject.GetComponent<ATPlayerPawn>();
			if (atPlayerPawn) {
				atPlayerPawn.RegisterGrab(this);
				if (!m_recognizedPawns.Contains(atPlayerPawn)) {
					m_recognizedPawns.Add(atPlayerPawn); // add to the list to make sure we unregister from the pawn in OnDisable
				}
			}
		}

		private void OnTriggerExit(Collider collider) {
			ATPlayerPawn atPlayerPawn = collider.gameObject.GetComponent<ATPlayerPawn>();
			if (atPlayerPawn) {
				m_recognizedPawns.Remove(atPlayerPawn);
				atPlayerPawn.UnregisterGrab(this);
			}
		}

		protected void OnDisable() { 
			// Skipped on application quit because m_recognizedPawns may hold a game object
			// whose scene has already been unloaded.
			if (!Singleton<Game>.applicationIsQuitting) {
				int pawnCount = m_recognizedPawns.Count;
				for (int i = 0; i < pawnCount; ++i) {
					// The Unity null check skips pawns destroyed since they entered.
					if (m_recognizedPawns[i] != null) {
						m_recognizedPawns[i].UnregisterGrab(this);
					}
				}
				m_recognizedPawns.Clear();
			}
		}

		/// <summary>
		/// Uses the nearest anchor and needs three things: the player is on the anchor's forward
		/// side, within 5 units (squared distance 25), and facing against anchor.forward. Example:
		/// anchor.forward (0,0,1) and player forward (0,0,-1) give a dot of -1, so the grab is
		/// allowed.
		/// </summary>
		internal bool CanGrab(Transform playerTransform) {
			Transform anchor = GetAnchor(playerTransform.position);

			if (anchor == null) {
				return false;
			}

			// Make sure the player is facing towards the anchor point that we want to grab.
			// Make sure the anchor is in front of the player
			if (anchor.InverseTransformPoint(playerTransform.position).z < 0) {
				return false;
			}

			// Make sure the player is close enough to me
			if ((anchor.transform.position - playerTransform.position).sqrMagnitude > 25) {
				return false;
			}

			return (Vector3.Dot(playerTransform.forward, anchor.forward) <= 0);
		}

		/// <summary>
		/// Returns the anchor with the smallest squared distance, taking the first one on ties.
		/// With no anchors it returns null.
		/// </summary>
		internal Transform GetAnchor(Vector3 playerPosition) {
			float closestYet = float.MaxValue;
			Transform closestAnchor = null;

			// Get closest anchor point to the player
			for (int i = 0; i < m_anchorPoints.Length; i++) {
				float thisDistance = (m_anchorPoints[i].position - playerPosition).sqrMagnitude;
				if (thisDistance < closestYet) {
					closestYet = thisDistance;
					closestAnchor = m_anchorPoints[i];
				}
			}

			return closestAnchor;
		}

		internal float GetOffsetFromAnchor(ATPlayerPawn.PlayerType playerType) {
			switch (playerType) {
				case ATPlayerPawn.PlayerType.Finn: return m_finnOffsetFromAnchor;
				case ATPlayerPawn.PlayerType.Jake: return m_jakeOffsetFromAnchor;
				case ATPlayerPawn.PlayerType.Marceline: return m_marcelineOffsetFromAnchor;
				case ATPlayerPawn.PlayerType.BMO: return m_bmoOffsetFromAnchor;
				// Types not listed use Finn's offset.
				default: return m_finnOffsetFromAnchor;
			}
		}

		/// <summary>
		/// The recorded position is the base for the displacement that UpdatePosition applies.
		/// </summary>
		internal virtual void DoGrab(ATPlayerPawn m_atPlayerPawn) {
			m_previousPlayerPosition = m_atPlayerPawn.position;
			m_playingMoveSound = false;
			if (OnGrab != null) {
				OnGrab(this);
			}
		}

		/// <summary>
		/// Returns false and leaves the parent in place when the object is within about 0.32 units
		/// (squared 0.1) of a stop point along that point's forward axis, ignoring height, and the
		/// movement points along that axis. Example: forward (1,0,0), stop at x 5 and parent at x
		/// 4.8 give 0.04, so pushing toward +x is refused and pulling toward -x is not. A zero
		/// movement normalizes to zero, and its dot of 0 also counts as blocked.
		/// </summary>
		internal bool UpdatePosition(Vector3 desiredMovement, Vector3 playerPosition) {
			int numTargetPoints = m_pushPullStopPoints.Length;
			if (numTargetPoints > 0) {
				Vector3 desiredTargetPoint = m_parentTransform.position;
				for (int i = 0; i < numTargetPoints; ++i) {
					if (m_pushPullStopPoints[i] == null) {
						Debug.LogWarning(name + " has a null push/pull stop point", this);
						continue;
					}
					// check if pushing towards target point
					float hitTest = Vector3.Dot(desiredMovement.normalized, m_pushPullStopPoints[i].forward);
					Vector3 targetPointToMatch = m_pushPullStopPoints[i].position;
					Vector3 closestPointOnLine = desiredTargetPoint + Vector3.Project(
						targetPointToMatch - desiredTargetPoint,
						m_pushPullStopPoints[i].forward);
					// Don't constrain at all in 'y'
					desiredTargetPoint.y = closestPointOnLine.y;
					if ((desiredTargetPoint - closestPointOnLine).sqrMagnitude <= 0.1f && hitTest >= 0) {
						// use parent
						// p4 001683154 need to update this even if we can't move else we get jerky walking
						m_previousPlayerPosition = playerPosition;
						OnReachConstraint(m_pushPullStopPoints[i]);
						return false;
					}
				}
			}
			// Otherwise the parent moves by exactly the player's displacement since the last call.
			// With a previous position of (0,0,0) and the player now at (0,0,0.1), the parent
			// shifts 0.1 along z.
			m_parentTransform.position = m_parentTransform.position + playerPosition - m_previousPlayerPosition;
			m_previousPlayerPosition = playerPosition;
			return true;
		}

		protected virtual void OnReachConstraint(Transform pushPullPoint) { ; }

		internal void DoRelease() {
			// The move sound stops before listeners hear of the release.
			StopMoveSound();
			if (OnRelease != null) {
				OnRelease(this);
			}
		}

		internal void PlayMoveSound() {
			// The flag keeps the start event from being posted again while the sound plays.
			// StopMoveSound, for its part, posts a stop only after a start.
			if (m_playingMoveSound) {
				return;
			}

			Fabric.EventManager.Instance.PostEvent(m_sndMoveEventID, gameObject);

			m_playingMoveSound = true;
		}

		internal void StopMoveSound() {
			if (!m_playingMoveSound) {
				return;
			}

			Fabric.EventManager.Instance.PostEvent(m_sndMoveEventID, Fabric.EventAction.StopSound, gameObject);

			m_playingMoveSound = false;
		}
	}
}
