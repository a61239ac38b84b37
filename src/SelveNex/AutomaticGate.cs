/*
 * Slides a gate between two local positions as pawns come and go through its trigger. A count of
 * pawn colliders inside drives a four-state cycle: Closed → Opening → Open → Closing. Update
 * advances the tween only while Opening or Closing, and it rechecks the count when each tween
 * ends. Closing runs in a coroutine that first waits out a minimum open time, so the gate stays
 * open for at least m_minCloseDelay after it finishes opening.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
	public class AutomaticGate : MonoBehaviour {
		// This class opens when anyone comes close, and closes shortly after there is no
		// one near.
		[SerializeField] private Transform m_gate;
		[SerializeField] private Vector3 m_positionClosed;
		[SerializeField] private Vector3 m_positionOpen;
		[SerializeField] public QuickAnimationEvent.TinyTweenScaleEnum m_openTween;
		[SerializeField] public QuickAnimationEvent.TinyTweenScaleEnum m_closeTween;
		[SerializeField] private string m_sndOpenGateEvent;
		[SerializeField] private string m_sndCloseGateEvent;
		private int m_sndOpenGateEventID;
		private int m_sndCloseGateEventID;
		[Tooltip("Minimum time before closing again")]
		[SerializeField] private float m_minCloseDelay = 1.0f;
		[SerializeField] private float m_openDuration = 2.0f;
		[SerializeField] private float m_closeDuration = 1.5f;

		/// <summary>
		/// Pawn collider entries minus exits. It counts collider events, not distinct pawns.
		/// </summary>
		private int m_count = 0;
		private State m_state = State.Closed;
		private float m_closeTimeout;
		private TinyTween.Vector3Tween m_tween = new TinyTween.Vector3Tween();

		private enum State {
			Closed,
			Opening,
			Open,
			Closing
		};

		private void Awake( ) {
			// Sound event names are turned into IDs once, so Open and Close post by ID.
			m_sndOpenGateEventID = Fabric.EventManager.GetIDFromEventName(m_sndOpenGateEvent);
			m_sndCloseGateEventID = Fabric.EventManager.GetIDFromEventName(m_sndCloseGateEvent);	}

		private void OnTriggerEnter(Collider other) {
			Pawn pawn = other.GetComponent<Pawn>();
			if (pawn != null) {
				++m_count;
				UpdateGate();
			}
		}	

		private void OnTriggerExit(Collider other) {
			Pawn pawn = other.GetComponent<Pawn>();
			if (pawn != null) {
				--m_count;
				UpdateGate();
			}
		}

		private void UpdateGate() {
			// Opening and Closing ignore count changes here; Update acts on m_count when each
			// tween stops.
			switch (m_state) {
				case State.Closed:
					if (m_count > 0) {
						Open();
					}
					break;
				case State.Opening:
					break;
				case State.Open:
					if (m_count == 0) {
						StartCoroutine(Close());
					}
					break;
				case State.Closing:
					break;
			}
		}

		private void Update() {
			// Check gate animation
			switch (m_state) {
			case State.Opening:
				m_tween.Update(UpdateManager.deltaTime);
				m_gate.transform.localPosition = m_tween.CurrentValue;
				if (m_tween.State == TinyTween.TweenState.Stopped) {
					m_state = State.Open;
					// Example: opening finishes at time 10 with a delay of 1, so closing cannot
					// start before 11.
					m_closeTimeout = UpdateManager.time + m_minCloseDelay;
					// Close if no one is near
					if (m_count == 0) {
						StartCoroutine(Close());
					}
				}
				break;
			case State.Closing:
				m_tween.Update(UpdateManager.deltaTime);
				m_gate.transform.localPosition = m_tween.CurrentValue;
				if (m_tween.State == TinyTween.TweenState.Stopped) {
					m_state = State.Closed;
					if (m_count > 0) {
						Open();
					}
				}
				break;
			}
		}

		private void Open() {
			m_state = State.Opening;
			m_tween.Start(
				m_positionClosed,
				m_positionOpen,
				m_openDuration,
				QuickAnimationEvent.GetTweenFunction(m_openTween)); 
			Fabric.EventManager.Instance.PostEvent(m_sndOpenGateEventID, gameObject);
		}

		private IEnumerator Close() {
			// Waits out what is left of the minimum delay. A last pawn leaving at 10.4 with a
			// timeout of 11 waits 0.6 seconds.
			if (m_closeTimeout > 0) {
				var delay = m_closeTimeout - UpdateManager.time;
				yield return new WaitForSeconds(delay);
			}

			// Set after the wait; a pawn entering during it keeps the gate open.
			if (m_count > 0) {
				yield break;
			}
			m_state = State.Closing;
			m_tween.Start(
				m_positionOpen,
				m_positionClosed,
				m_closeDuration,
				QuickAnimationEvent.GetTweenFunction(m_closeTween));
			Fabric.EventManager.Instance.PostEvent(m_sndCloseGateEventID, gameObject);
		}
	}
}
