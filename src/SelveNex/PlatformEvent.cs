/*
 * Carries the player with a moving platform: a triggering pawn is reparented under the platform
 * while keeping its world position, and the platform animation plays; on trigger exit the saved
 * parent is restored.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class PlatformEvent : TriggerEvent
	{
		[SerializeField]
		private QuickAnimationEvent platformAnimation;
		/// <summary>
		/// Only one previous parent is stored, so a second pawn entering overwrites it.
		/// </summary>
		private Transform previousParent;

		public override void Trigger(Collider collider, GameObject sender)
		{
			ATPlayerPawn playerPawn = collider.GetComponent<ATPlayerPawn>();
			if (playerPawn != null)
			{
				previousParent = playerPawn.transform.parent;
				playerPawn.transform.SetParent(gameObject.transform, true);
				if (platformAnimation != null)
				{
					platformAnimation.RequestPlay(collider, platformAnimation.tweenFunction, false);
				}
			}
		}

		public void OnTriggerExit(Collider collider)
		{
			ATPlayerPawn playerPawn = collider.GetComponent<ATPlayerPawn>();
			if (playerPawn != null)
			{
				playerPawn.transform.SetParent(previousParent, true);
				previousParent = null;
			}
		}
	}
}
