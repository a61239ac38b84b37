/*
 * Calls TimeToWrite on the DialogUI singleton when this animator state exits.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;

	public class WriteLineBehaviour : StateMachineBehaviour
	{
		public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
		{
			Singleton<DialogUI>.Instance.TimeToWrite();
		}
	}
}
