using UnityEngine.EventSystems;

namespace Sellaren
{
    /// <summary>
    /// A button press sent to the current menu object through ExecuteEvents.
    /// </summary>
    public class InputActionEventData : BaseEventData
    {
        #region Properties

        // --- Properties ---

        public ButtonId buttonId;

        /// <summary>
        /// Hands the event to each IInputActionHandler on the target object.
        /// </summary>
        public static readonly ExecuteEvents.EventFunction<IInputActionHandler> Execute = (handler, eventData) =>
        {
            handler.OnInputAction(eventData as InputActionEventData);
        };

        #endregion


        #region Constructors

        // --- Constructors ---

        public InputActionEventData(EventSystem eventSystem, ButtonId buttonId)
            : base(eventSystem)
        {
            this.buttonId = buttonId;
        }

        #endregion
    }
}
