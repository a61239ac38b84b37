using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Put on the compass idle state; entering it starts the compass updates and leaving it stops
    /// them.
    /// </summary>
    public class HUDCompassBehaviorState : StateMachineBehaviour
    {
        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var comp = animator.GetComponent<HUDCompass>();
            if (comp)
            {
                comp.OnEnterIdle();
            }
        }

        // OnStateExit is called when a transition ends and the state machine finishes evaluating this state
        override public void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            var comp = animator.GetComponent<HUDCompass>();
            if (comp)
            {
                comp.OnExitIdle();
            }
        }

    }
} // namespace Sellaren.SelveNex
