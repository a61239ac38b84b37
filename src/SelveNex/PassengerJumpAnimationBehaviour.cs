/*
 * Moves the player pawn from its pose at state entry to an end point supplied by a subclass.
 * Position and rotation blend once the state's normalized time passes the window start, and on
 * state exit the subclass attaches the pawn. The pawn and end point are cached on first entry,
 * while the start pose and timer reset on every entry.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public abstract class PassengerJumpAnimationBehaviour : StateMachineBehaviour
	{
		/// <summary>
		/// Only the width, max minus min, sets the blend duration; reaching max itself does not
		/// stop the motion.
		/// </summary>
		[SerializeField, Tooltip("Min and Max represent start and stop movement times")]
		protected MinMax m_normalizedJumpTime = new MinMax(0.25f, 0.75f);

		protected ATPlayerPawn m_playerPawn;
		protected Vector3 m_startPosition;
		protected Quaternion m_startingRotation;
		protected Transform m_jumpEndPoint;

		protected float m_jumpTime;
		protected float m_jumpTimer;

		protected virtual void Awake()
		{
			m_jumpTime = m_normalizedJumpTime.max - m_normalizedJumpTime.min;
		}

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(m_playerPawn == null)
			{
				// Cached after the first entry, so GetEndPoint is also called only once.
				m_playerPawn = animator.GetComponentInParent<ATPlayerPawn>();
				m_jumpEndPoint = GetEndPoint();
			}

			if(m_playerPawn != null)
			{
				m_startPosition = m_playerPawn.transform.position;
				m_startingRotation = m_playerPawn.transform.rotation;
			}

			m_jumpTime = m_normalizedJumpTime.max - m_normalizedJumpTime.min;
			m_jumpTimer = 0;
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(m_playerPawn == null || stateInfo.normalizedTime < m_normalizedJumpTime.min)
				return;

			// The timer grows by frame seconds divided by the window width. For example, 0.25 to
			// 0.75 gives a width of 0.5, so the ratio climbs by 2 per second and reaches 1 half a
			// second after the start.
			m_jumpTimer += UpdateManager.deltaTime / m_jumpTime;
			if(m_jumpTimer >= 1)
			{
				// At 1 or above, the pawn is placed exactly on the end point every frame.
				m_playerPawn.transform.position = m_jumpEndPoint.position;
				m_playerPawn.transform.rotation = m_jumpEndPoint.rotation;
			}
			else
			{
				// The timer is already normalized to the window length, so it is used directly as
				// the blend ratio.
				float ratio = m_jumpTimer;
				m_playerPawn.transform.position = Vector3.Lerp(m_startPosition, m_jumpEndPoint.position, ratio);
				m_playerPawn.transform.rotation = Quaternion.Lerp(m_startingRotation, m_jumpEndPoint.rotation, ratio);
			}
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			// Without a pawn, OnJumpEnd is not called.
			if(m_playerPawn == null)
				return;

			OnJumpEnd();
		}

		protected abstract Transform GetEndPoint();
		protected abstract void OnJumpEnd();
	}
}
