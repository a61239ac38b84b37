/*
 * Jumps the player pawn to its scooter attachment point and attaches it to the scooter when the
 * state exits.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class ScooterPassengerJumpAnimationBehaviour : PassengerJumpAnimationBehaviour
	{
		protected override Transform GetEndPoint()
		{
			return m_playerPawn.GetScooterAttachmentPoint();
		}

		protected override void OnJumpEnd()
		{
			m_playerPawn.AttachToScooter();
		}
	}
}
