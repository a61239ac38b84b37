/*
 * Extends InputManager by naming game actions after controller buttons, triggers and the keyboard
 * virtual joystick, all read from the inherited currentInputState. Several actions share a button:
 * pickup, grab and the bmo app all read ButtonY. SendUIInputEvents first runs the base UI
 * dispatch. If a MenuManager exists, it then sends an IInputActionHandler event to the current
 * menu object for each mapped button pressed this frame.
 */
using Fabric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Timeline;

namespace Sellaren.SelveNex
{
    public class ATInputManager : InputManager
    {
        /// <summary>
        /// Adds triggers.y to the positive part of the keyboard y axis and clamps to 0..1. For
        /// example, trigger 0.6 with y = 1 gives 1.6, which clamps to 1. A negative y clamps to 0
        /// first, so holding back never reduces the trigger value.
        /// </summary>
        public float boatForward => Mathf.Clamp01(currentInputState.triggers.y + Mathf.Clamp01(currentInputState.keyboardVirtualJoystickAxes.y));

        /// <summary>
        /// Mirrors boatForward using triggers.x and the negated y axis, so y = -1 alone yields 1
        /// and y = 1 yields 0.
        /// </summary>
        public float boatBackward => Mathf.Clamp01(currentInputState.triggers.x + Mathf.Clamp01(-currentInputState.keyboardVirtualJoystickAxes.y));

        /// <summary>
        /// Reads the same trigger and axis as boatForward, so boat and scooter throttle always
        /// agree.
        /// </summary>
        public float scooterForward => Mathf.Clamp01(currentInputState.triggers.y + Mathf.Clamp01(currentInputState.keyboardVirtualJoystickAxes.y));

        public float scooterBackward => Mathf.Clamp01(currentInputState.triggers.x + Mathf.Clamp01(-currentInputState.keyboardVirtualJoystickAxes.y));

        /// <summary>
        /// pickup, grab and bmoApp all query ButtonY, so one press makes every one of them true at
        /// once.
        /// </summary>
        public bool pickupPressed => IsButtonPressed(ButtonFlags.ButtonY);

        public bool pickupWasPressed => WasButtonPressed(ButtonFlags.ButtonY);

        public bool grabPressed => IsButtonPressed(ButtonFlags.ButtonY);

        public bool grabWasPressed => WasButtonPressed(ButtonFlags.ButtonY);

        public bool bmoAppPressed => IsButtonPressed(ButtonFlags.ButtonY);

        public bool bmoAppWasPressed => WasButtonPressed(ButtonFlags.ButtonY);

        public bool bmoAppWasReleased => WasButtonReleased(ButtonFlags.ButtonY);

        public bool primaryAbilityPressed => IsButtonPressed(ButtonFlags.ButtonX);

        public bool primaryAbilityWasPressed => WasButtonPressed(ButtonFlags.ButtonX);

        public bool secondaryAbilityPressed => IsButtonPressed(ButtonFlags.ButtonB);

        public bool secondaryAbilityWasPressed => WasButtonPressed(ButtonFlags.ButtonB);

        public bool scooterHornPressed => IsButtonPressed(ButtonFlags.ButtonRightStick);

        public bool scooterHornWasPressed => WasButtonPressed(ButtonFlags.ButtonRightStick);

        public bool mapPressed => IsButtonPressed(ButtonFlags.ButtonSelect);

        public bool mapWasPressed => WasButtonPressed(ButtonFlags.ButtonSelect);

        public bool pausePressed => IsButtonPressed(ButtonFlags.ButtonStart);

        public bool pauseWasPressed => WasButtonPressed(ButtonFlags.ButtonStart);

        public Vector2 dPadMovement => currentInputState.dpad;

        /// <summary>
        /// Up counts only with neither side held; up plus a side is reported by rightUpSelected or
        /// leftUpSelected instead. With left and right held and no up, rightSelected and
        /// leftSelected are both true.
        /// </summary>
        public bool upSelected => upPressed && !rightPressed && !leftPressed;

        public bool rightSelected => rightPressed && !upPressed;

        public bool rightUpSelected => rightPressed && upPressed;

        public bool leftSelected => leftPressed && !upPressed;

        public bool leftUpSelected => leftPressed && upPressed;

        public override void SendUIInputEvents()
        {
            base.SendUIInputEvents();

            // Menu forwarding needs a MenuManager, so scenes without one get only the base
            // dispatch.
            if (!Singleton<MenuManager>.HasInstance)
                return;

            // The checks are independent, so several buttons pressed in one frame each send an
            // event, in this order.
            if (confirmWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonA), InputActionEventData.Execute);
            }
            if (cancelWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonB), InputActionEventData.Execute);
            }
            if (selectWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonBack), InputActionEventData.Execute);
            }
            if (startWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonStart), InputActionEventData.Execute);
            }
            if (primaryAbilityWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonX), InputActionEventData.Execute);
            }
            // The pickup action is forwarded to menus as ButtonY, which is the button it reads.
            if (pickupWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonY), InputActionEventData.Execute);
            }

            if (previousWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonLeftBumper), InputActionEventData.Execute);
            }
            if (nextWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonRightBumper), InputActionEventData.Execute);
            }
            if (leftTriggerWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonLeftTrigger), InputActionEventData.Execute);
            }
            if (rightTriggerWasPressed)
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonRightTrigger), InputActionEventData.Execute);
            }

            // A left click is forwarded as ButtonA only when the current menu's exact runtime type
            // is WorldMap. Because GetType() is compared by equality, a subclass of WorldMap does
            // not match.
            if (leftClickWasPressed && Singleton<MenuManager>.Instance.CurrentMenu.GetType() == typeof(WorldMap))
            {
                ExecuteEvents.Execute<IInputActionHandler>(Singleton<MenuManager>.Instance.CurrentMenuObject, new InputActionEventData(EventSystem.current, ButtonId.ButtonA), InputActionEventData.Execute);
            }
        }
    }
}
