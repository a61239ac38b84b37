/*
 * Animator state behaviour that calls InterrogationResult.Hiding whenever the animator exits the
 * state it is attached to, handing the finish or restart decision to that moment.
 */
namespace Sellaren.SelveNex
{
    using UnityEngine;

    public class InterrogationResultHidingBehaviour : StateMachineBehaviour
    {
        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            Singleton<InterrogationResult>.Instance.Hiding();
        }
    }
}
