/*
 * Calls Showing on the InterrogationResult singleton when this animator state is entered.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class InterrogationResultShowingBehaviour : StateMachineBehaviour
	{
		public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Singleton<InterrogationResult>.Instance.Showing();
		}
	}
}
