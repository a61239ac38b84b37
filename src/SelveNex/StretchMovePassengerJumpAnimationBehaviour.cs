/*
 * A passenger jump aimed at Jake's hand attachment point. The end point is fetched again every
 * frame, so the motion follows it as it moves. If that point is Jake's own transform, the position
 * blends toward a fixed offset from Jake captured on entry. On exit the pawn is attached to Jake's
 * hand.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class StretchMovePassengerJumpAnimationBehaviour : PassengerJumpAnimationBehaviour
	{
		Vector3 m_jakePositionWithOffset;
		Transform m_jakeTransform;
		Vector3 m_stretchMoveOffset = new Vector3(-2.310856f, 0.6622314f, 0.08016205f);

		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			base.OnStateEnter(animator, stateInfo, layerIndex);

			if(m_jakeTransform == null)
				m_jakeTransform = SelveNexGame.ATInstance.party.jake.transform;

			// The offset is in Jake's local space and is converted to world space once per entry,
			// so later movement of Jake does not move this target.
			m_jakePositionWithOffset = m_jakeTransform.TransformPoint(m_stretchMoveOffset);
		}

		public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			if(m_playerPawn == null || stateInfo.normalizedTime < m_normalizedJumpTime.min)
				return;

			m_jumpEndPoint = GetEndPoint();
			m_jumpTimer += UpdateManager.deltaTime / m_jumpTime;

			if(m_jumpTimer >= 1)
			{
				// Snaps to the end point's own position, not the offset point.
				m_playerPawn.transform.position = m_jumpEndPoint.position;
				m_playerPawn.transform.rotation = m_jumpEndPoint.rotation;
				return;
			}
			
			float ratio = m_jumpTimer;
			if(m_jumpEndPoint == m_jakeTransform)
			{
				m_playerPawn.transform.position = Vector3.Lerp(m_startPosition, m_jakePositionWithOffset, ratio);
			}
			else
			{
				m_playerPawn.transform.position = Vector3.Lerp(m_startPosition, m_jumpEndPoint.position, ratio);
			}
			
			// Rotation always blends toward the end point, whichever position target is used.
			m_playerPawn.transform.rotation = Quaternion.Lerp(m_startingRotation, m_jumpEndPoint.rotation, ratio);
		}

		protected override Transform GetEndPoint()
		{
			return m_playerPawn.GetJakesHandAttachmentPoint();
		}

		protected override void OnJumpEnd()
		{
			m_playerPawn.AttachToJakesHand();
		}
	}
}
