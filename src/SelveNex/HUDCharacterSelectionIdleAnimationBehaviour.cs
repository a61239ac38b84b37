using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Put on the idle states of the character selection animator so entering idle refreshes the
    /// portraits.
    /// </summary>
    public class HUDCharacterSelectionIdleAnimationBehaviour : StateMachineBehaviour
    {
        // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // The HUDCharacterSelection must sit on the same GameObject as the animator; otherwise
            // nothing happens.
            HUDCharacterSelection selection = animator.GetComponent<HUDCharacterSelection>();
            if (selection != null)
            {
                selection.OnEnterIdle();
            }
        }
    }
} // namespace Sellaren.SelveNex
