/*
 * Enables the parent Boat's cannon while this animator state is active and disables it on exit;
 * without a Boat above the animator nothing happens.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class BoatTurretAnimationBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Boat boat = animator.GetComponentInParent<Boat>();
			if(boat != null)
				boat.EnableCannon();
		}

		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Boat boat = animator.GetComponentInParent<Boat>();
			if(boat != null)
				boat.DisableCannon();
		}
	}
}
