/*
 * Turns directional input into a button id and an angle for the abilities training menu: right
 * gives 4 and 0, left gives 0 and 1, up gives 2 and 0.5. Right takes precedence over left and left
 * over up, and with no direction held both values are left unchanged.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class TrainingHUDAbilities : ITrainingInput
    {
        public TrainingType GetMenuType()
        {
            return TrainingType.Abilities;
        }

        public void InputAssessor(ref int buttonID)
        {
            var input = SelveNexGame.ATInstance.atInputManager;

            if (input.rightSelected)
            {
                buttonID = 4;
            }
            else if (input.leftSelected)
            {
                buttonID = 0;
            }
            else if (input.upSelected)
            {
                buttonID = 2;
            }
        }

        public void AngleAssessor(ref float angle)
        {
            // Reads the same input state as InputAssessor, through a cast of inputManager rather
            // than atInputManager.
            ATInputManager input = SelveNexGame.ATInstance.inputManager as ATInputManager;
            if (input.rightSelected) angle = 0f;
            else if (input.leftSelected) angle = 1f;
            else if (input.upSelected) angle = .5f;
        }
    }
}
