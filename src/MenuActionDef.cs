using System;

namespace Sellaren
{
    /// <summary>
    /// Binds an input action to a menu action. Only active definitions run, and only those also
    /// marked showOnInputBar are listed on the input bar.
    /// </summary>
    [Serializable]
    public class MenuActionDef
    {
        public InputActionTagIndex inputActionTagIndex;
        public MenuActionType menuAction;
        public bool showOnInputBar = true;
        public bool active = true;

        /// <summary>
        /// True when this definition is active and its input action is mapped to the button.
        /// </summary>
        public bool IsTriggeredBy(ButtonId buttonId)
        {
            if (!active || !Singleton<Game>.HasInstance || Singleton<Game>.Instance.inputManager == null)
            {
                return false;
            }

            InputActionsDatabase actionsDB = Singleton<Game>.Instance.inputManager.inputActionsDB;
            if (actionsDB == null)
            {
                return false;
            }

            InputAction inputAction = actionsDB.GetActionByIndex(inputActionTagIndex);
            return inputAction != null && inputAction.buttonId == buttonId;
        }
    }
}
