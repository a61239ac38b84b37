/*
 * Turns the input manager's directional flags into a stats-menu button ID and a matching angle.
 * Both methods test the flags in the same order (right-up, right, left-up, left, up), and the
 * first true one wins. If none is set, the ref value is left as passed.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class TrainingHUDStats : ITrainingInput
    {
        public TrainingType GetMenuType()
        {
            return TrainingType.Stats;
        }

        public void InputAssessor(ref int buttonID)
        {
            var atInputManager = SelveNexGame.ATInstance.atInputManager;
            // Mapping: right-up 3, right 4, left-up 1, left 0, up 2; for example right-up and up
            // held together give 3.
            if (atInputManager.rightUpSelected)
            {
                buttonID = 3;
            }
            else if (atInputManager.rightSelected)
            {
                buttonID = 4;
            }
            else if (atInputManager.leftUpSelected)
            {
                buttonID = 1;
            }
            else if (atInputManager.leftSelected)
            {
                buttonID = 0;
            }
            else if (atInputManager.upSelected)
            {
                buttonID = 2;
            }
        }

        public void AngleAssessor(ref float angle)
        {
            // Angles pair with the button IDs above: button 3 gets 0.25, 4 gets 0, 1 gets 0.75, 0
            // gets 1 and 2 gets 0.5.
            var atInputManager = SelveNexGame.ATInstance.inputManager as ATInputManager;
            if (atInputManager.rightUpSelected)
            {
                angle = 0.25f;
            }
            else if (atInputManager.rightSelected)
            {
                angle = 0f;
            }
            else if (atInputManager.leftUpSelected)
            {
                angle = 0.75f;
            }
            else if (atInputManager.leftSelected)
            {
                angle = 1f;
            }
            else if (atInputManager.upSelected)
            {
                angle = 0.5f;
            }
        }
    }
}
