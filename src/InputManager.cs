using System;
using System.Collections.Specialized;
using UnityEngine;

namespace Sellaren
{
    public class InputManager
    {
        #region Static Members

        private static JoystickPartsNames s_joystickPartsNamesWork = new JoystickPartsNames(-1);
        private static KeyboardPartsNames s_keyboardPartNames = new KeyboardPartsNames();
        private static MousePartsNames s_mousePartNames = new MousePartsNames();

        private static int GetJoystickNumAxes()
        {
            int count = EnumUtils.GetEnumSize<Axis>();

            return count;
        }


        private static int GetJoystickNumButtons()
        {    
            // ButtonFlags has None as a special item of the enum, so it has to be removed
            int count = EnumUtils.GetEnumSize<ButtonFlags>() - 1;

            return count;
        }


        private static int GetNumUIInputs()
        {
            int count = EnumUtils.GetEnumSize<UIInput>();

            return count;
        }


        private static int GetMouseNumButtons()
        {
            // MouseButtonFlags has None as a special item of the enum, so it has to be removed
            int count = EnumUtils.GetEnumSize<MouseButtonFlags>() - 1;

            return count;
        }


        private static string GetMouseButtonName(int buttonNum)
        {
            string name = string.Format("mouse button {0}", buttonNum);

            return name;
        }


        private static string GetMousePositiveButtonName(int buttonNum)
        {
            string name = string.Format("mouse {0}", buttonNum);

            return name;
        }


        private static string GetMouseVirtualJoystickButtonName(int buttonNum)
        {
            string name = string.Format("mouse joystick button {0}", buttonNum);

            return name;
        }


        private static string GetMouseAxisName(int axis)
        {
            string axisStr;

            switch (axis)
            {
                case 0:     axisStr = "none";  break;
                case 1:     axisStr = "x";     break;
                case 2:     axisStr = "y";     break;
                case 3:     axisStr = "z";     break;
                default:    axisStr = "UNDEFINED"; break;
            }

            string name = string.Format("mouse {0}", axisStr);

            return name;
        }


        private static string GetKeyboardVirtualJoystickButtonName(int buttonNum)
        {
            string name = string.Format("keyboard joystick button {0}", buttonNum);

            return name;
        }


        private static string GetKeyboardVirtualJoystickAxisName(int axis)
        {
            string axisStr;

            switch (axis)
            {
                case 0:     axisStr = "none";        break;
                case 1:     axisStr = "horizontal";  break;
                case 2:     axisStr = "vertical";    break;
                default:    axisStr = "UNDEFINED";   break;
            }

            string name = string.Format("keyboard joystick {0}", axisStr);

            return name;
        }


        private static string GetKeyboardVirtualJoystickUiInputName(int guiInputNum)
        {
            UIInput guiInput = (UIInput) guiInputNum;

            string guiInputStr = guiInput.ToString().ToLower();

            string name = string.Format("keyboard joystick gui {0}", guiInputStr);

            return name;
        }


        private static string GetJoystickAxisName(int joystick, int axis)
        {
            string name = string.Format("joystick {0} analog {1}", joystick, axis);

            return name;
        }


        private static string GetJoystickButtonName(int joystick, int buttonNum)
        {
            string name = string.Format("joystick {0} button {1}", joystick, buttonNum);

            return name;
        }


        private static string GetJoystickPositiveButtonName(int joystick, int buttonNum)
        {
            string name = string.Format("joystick {0} button {1}", joystick, buttonNum);

            return name;
        }


        private static string GetJoystickUiInputName(int joystick, int guiInputNum)
        {
            UIInput guiInput = (UIInput) guiInputNum;

            string guiInputStr = guiInput.ToString().ToLower();

            string name = string.Format("joystick {0} gui {1}", joystick, guiInputStr);

            return name;
        }


        public static string GetNoneName()
        {
            return "none";
        }

        #endregion





        #region Members

        private StandaloneInputApi m_inputApi;
        private float m_joystickDisconnectionRefreshElapsedTime = 0f;
        private JoystickPartsNames m_joystickPartsNames;
        private const float k_joystickRefreshTime = 2f;

        private int m_inputEnableCount = 0;
        private bool m_inputStateMustBeCleared = false;
        private bool m_hasFocus = false;

        // Input method control & variables
        private InputMethod                 m_currentInputMethod = InputMethod.None;
        private readonly ButtonFlags[]      m_buttonFlagsArray = EnumUtils.ToArray<ButtonFlags>();
        private ButtonFlags                 m_joystickManualSelectionByAnyButtonPressFlags = ButtonFlags.None;
        private int                         m_previousJoystickNumber = -1;
        private float                       m_joystickReconnectionRefreshElapsedTime = 1f;
        public  float                       lookXSensitivity = 1f;
        public  float                       mouseLookSensivityX = 0.1f;
        public  float                       mouseLookSensivityY = 0.05f;
        private readonly float              k_edge = Mathf.Sqrt(2f) * 0.5f;


        public bool invertLookX;
        public bool invertLookY;
        public InputState currentInputState;
        public InputState previousInputState;
        public InputActionsDatabase inputActionsDB;
        public PlatformButtonsDatabase buttonsDB;


        public event OnJoystickManuallySelectedHandler    OnJoystickManuallySelectedEvent;
        public event OnJoystickChangedHandler             OnJoystickChangedEvent;
        public event OnJoystickDisconnectedHandler        OnJoystickDisconnectedEvent;
        public event OnInputMethodChangedHandler          OnInputMethodChangedEvent;

        #endregion





        #region Init & Clear

        public void Init(UserManager userManager)
        {
            m_inputApi = new StandaloneInputApi();
            m_inputApi.Init(userManager);

            previousInputState = new InputState();
            currentInputState = new InputState();

            InitPartsNames();

#if !UNITY_WEBGL || UNITY_EDITOR
            Cursor.lockState = CursorLockMode.Locked;
#endif
        }


        internal void OnApplicationFocus(bool focus)
        {
            m_hasFocus = focus;

#if !UNITY_WEBGL || UNITY_EDITOR
            Cursor.lockState = CursorLockMode.Locked;
#endif
        }

        #endregion





        #region Getters

        public string GetAxisName(Axis axis)
        {
            string name;

            if (m_currentInputMethod == InputMethod.Joystick)
            {
                name = m_joystickPartsNames.GetAxisName(axis);
            }
            else
            {
                name = s_keyboardPartNames.GetAxisName(axis);
            }

            return name;
        }


        public string GetButtonName(ButtonFlags flag)
        {
            string name;

            if (m_currentInputMethod == InputMethod.Joystick)
            {
                name = m_joystickPartsNames.GetButtonName(flag);
            }
            else
            {
                name = s_keyboardPartNames.GetButtonName(flag);

                if (string.IsNullOrEmpty(name))
                {
                    name = s_mousePartNames.GetButtonName(flag);
                }
            }

            return name;
        }


        public string GetUIInputName(UIInput uiInput)
        {
            string name;


            if (m_currentInputMethod == InputMethod.Joystick)
            {
                name = m_joystickPartsNames.GetUiInputName(uiInput);
            }
            else
            {
                name = s_keyboardPartNames.GetUiInputName(uiInput);
            }

            return name;
        }

        #endregion





        #region Input Handling

        public void SetDefaultJoystick()
        {
            SetJoystick(m_inputApi.defaultJoystickNumber);
        }


        public void StartJoystickManualSelectionByAnyButtonPress(ButtonFlags flags)
        {
            if (!m_inputApi.multipleJoysticksSupported)
            {
                Debug.LogWarning("InputManager.StartJoystickManualSelectionByAnyButtonPress: this should never be called if the input API does not support multiple joysticks.");
            }

            m_joystickManualSelectionByAnyButtonPressFlags = flags;

            if (m_joystickPartsNames.number >= 0)
            {
                m_previousJoystickNumber = m_joystickPartsNames.number;
                SetJoystick(-1);
            }
        }


        public void StopJoystickManualSelection()
        {
            if (m_joystickManualSelectionByAnyButtonPressFlags == ButtonFlags.None)
            {
                return;
            }

            int joystick = m_previousJoystickNumber;

            if (!m_inputApi.IsJoystickConnected(joystick))
            {
                joystick = m_inputApi.GetFirstAvailableJoystickNumber();
            }

            m_joystickManualSelectionByAnyButtonPressFlags = ButtonFlags.None;

            SetJoystick(joystick);
        }


        private void InitPartsNames()
        {
            m_previousJoystickNumber = -1;
            m_joystickPartsNames = new JoystickPartsNames(m_previousJoystickNumber);

            if (s_keyboardPartNames == null)
            {
                s_keyboardPartNames = new KeyboardPartsNames();
            }

            if (s_mousePartNames == null)
            {
                s_mousePartNames = new MousePartsNames();
            }
        }


        private void SetJoystick(int joystickNumber)
        {
            if (m_joystickPartsNames.number == joystickNumber)
            {
                return;
            }

            m_joystickPartsNames.number = joystickNumber;

            if (Debug.isDebugBuild)
            {
                Debug.Log("InputManager: Joystick " + joystickNumber + " set.");
            }

            if (OnJoystickChangedEvent    != null)    OnJoystickChangedEvent(joystickNumber);
        }


        private void UpdateJoystickManualSelection()
        {
            if (m_joystickManualSelectionByAnyButtonPressFlags != ButtonFlags.None)
            {
                int joystick = SelectJoystickByAnyButtonPress(m_joystickManualSelectionByAnyButtonPressFlags);

                if (joystick >= 0)
                {
                    m_joystickManualSelectionByAnyButtonPressFlags = ButtonFlags.None;
                    SetJoystick(joystick);

                    if (OnJoystickManuallySelectedEvent != null)    OnJoystickManuallySelectedEvent(joystick);
                }
            }
        }
        private void UpdateJoystickReconnection()
        {
            m_joystickReconnectionRefreshElapsedTime += Time.unscaledDeltaTime;

            if (m_joystickReconnectionRefreshElapsedTime <= k_joystickRefreshTime)
            {
                return;
            }

            m_joystickReconnectionRefreshElapsedTime = 0f;

            if (m_joystickManualSelectionByAnyButtonPressFlags != ButtonFlags.None)
            {
                return;
            }

            if (m_joystickPartsNames.number == -1)
            {
                // We try to connect to a joystick
                
                int number = -1;

                if (m_previousJoystickNumber >= 0 && m_inputApi.IsJoystickConnected(m_previousJoystickNumber))
                {
                    number = m_previousJoystickNumber;
                }
                else
                {
                    number = m_inputApi.GetFirstAvailableJoystickNumber();
                }

                SetJoystick(number);
            }
        }


        private void UpdateJoystickDisconnection()
        {
            m_joystickDisconnectionRefreshElapsedTime += Time.unscaledDeltaTime;

            if (m_joystickDisconnectionRefreshElapsedTime <= k_joystickRefreshTime)
            {
                return;
            }

            m_joystickDisconnectionRefreshElapsedTime = 0f;

            if (m_joystickPartsNames.number >= 0 && !m_inputApi.IsJoystickConnected(m_joystickPartsNames.number))
            {
                // The current joystick has been disconnected.

                m_previousJoystickNumber = m_joystickPartsNames.number;

                if (Debug.isDebugBuild)
                {
                    Debug.Log("InputManager: Joystick " + m_previousJoystickNumber + " was disconnected.");
                }

                SetJoystick(-1);

                // Raise event so that other systems are aware of the issue.
                if (OnJoystickDisconnectedEvent != null)    OnJoystickDisconnectedEvent(m_previousJoystickNumber);
            }
        }


        private void UpdateCurrentInputState()
        {
            previousInputState = currentInputState;

            currentInputState.ResetStatusesRaw();

            if (!inputEnabled)
            {
                if (m_inputStateMustBeCleared)
                {
                    currentInputState = new InputState();
                    m_inputStateMustBeCleared = false;
                }

                return;
            }

            
            UpdateJoystickInCurrentInputState();
            UpdateMouseInCurrentInputState();
            UpdateKeyboardInCurrentInputState();

            CheckForInputMethodChange();
        }

        private void UpdateJoystickInCurrentInputState()
        {
            if (m_joystickPartsNames.number >= 0)
            {
                for (int i = 0, iMax = m_joystickPartsNames.numButtons; i < iMax; ++i)
                {
                    if (Input.GetButton(m_joystickPartsNames.buttons[i]))
                    {
                        currentInputState.SetJoystickButton(m_buttonFlagsArray[i + 1]);
                    }
                }

                currentInputState.leftStick.Set(
                    Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.LeftStickX]),
                    -Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.LeftStickY])
                );

                currentInputState.rightStick.Set(
                    Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.RightStickX]),
                    -Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.RightStickY])
                );

                currentInputState.triggers.Set(
                    Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.TriggerL]),
                    Input.GetAxis(m_joystickPartsNames.axes[(int) Axis.TriggerR])
                );

                currentInputState.dpad.Set(
                    Input.GetAxisRaw(m_joystickPartsNames.axes[(int) Axis.DpadX]),
                    Input.GetAxisRaw(m_joystickPartsNames.axes[(int) Axis.DpadY])
                );

                currentInputState.joystickNumber = m_joystickPartsNames.number;
            }
        }


        private void UpdateMouseInCurrentInputState()
        {
            if (m_hasFocus)
            {
                if (Input.GetButton(s_mousePartNames.mouseButtons[0]))
                {
                    currentInputState.SetMouseButton(MouseButtonFlags.ButtonL);
                }

                if (Input.GetButton(s_mousePartNames.mouseButtons[1]))
                {
                    currentInputState.SetMouseButton(MouseButtonFlags.ButtonR);
                }

                if (Input.GetButton(s_mousePartNames.mouseButtons[2]))
                {
                    currentInputState.SetMouseButton(MouseButtonFlags.ButtonM);
                }

                currentInputState.mousePosition.Set(Input.mousePosition.x, Input.mousePosition.y);
                currentInputState.mouseDelta.Set(Input.GetAxis(s_mousePartNames.axes[0]), Input.GetAxis(s_mousePartNames.axes[1]));
                for (int i = 0, iMax = m_joystickPartsNames.numButtons; i < iMax; ++i)
                {
                    if (Input.GetButton(s_mousePartNames.joystickButtons[i]))
                    {
                        currentInputState.SetMouseVirtualJoystickButton(m_buttonFlagsArray[i + 1]);
                    }
                }
            }
            else
            {
                currentInputState.mouseDelta.Set(0f, 0f);
            }
        }


        private void UpdateKeyboardInCurrentInputState()
        {
            currentInputState.keyboardVirtualJoystickAxes.Set
            (
                Input.GetAxisRaw(s_keyboardPartNames.axes[(int) Axis.LeftStickX]),
                Input.GetAxisRaw(s_keyboardPartNames.axes[(int) Axis.LeftStickY])
            );

            for (int i = 0, iMax = m_joystickPartsNames.numButtons; i < iMax; ++i)
            {
                if (Input.GetButton(s_keyboardPartNames.joystickButtons[i]))
                {
                    currentInputState.SetKeyboardVirtualJoystickButton(m_buttonFlagsArray[i + 1]);
                }
            }
        }


        private void CheckForInputMethodChange()
        {
            bool isJoystickMoved =    currentInputState.buttonStatusRaw != 0
                                   || currentInputState.dpad            != Vector2.zero
                                   || currentInputState.leftStick       != Vector2.zero
                                   || currentInputState.rightStick      != Vector2.zero
                                   || currentInputState.triggers        != Vector2.zero
            ;

            bool isMouseKeyboardUsed =    currentInputState.keyboardVirtualJoystickAxes       != Vector2.zero
                                       || currentInputState.keyboardVirtualJoystickButtonStatusRaw   != 0
                                       || currentInputState.mouseDelta                         != Vector2.zero
                                       || currentInputState.mouseVirtualJoystickButtonStatusRaw != 0
            ;

            bool hasInputMethodChanged = false;

            if (m_currentInputMethod != InputMethod.Joystick && isJoystickMoved)
            {
                m_currentInputMethod = InputMethod.Joystick;
                hasInputMethodChanged = true;
            }
            else if (m_currentInputMethod != InputMethod.MouseKeyboard && isMouseKeyboardUsed)
            {
                m_currentInputMethod = InputMethod.MouseKeyboard;
                hasInputMethodChanged = true;
            }

            if (hasInputMethodChanged && OnInputMethodChangedEvent != null)     OnInputMethodChangedEvent(m_currentInputMethod);                   
        }


        private int SelectJoystickByAnyButtonPress(ButtonFlags buttonFlags)
        {
            string[] joystickNames = Input.GetJoystickNames();
            BitVector32 flagsVector = new BitVector32((int) buttonFlags);

            for (int i = 0, iMax = joystickNames.Length; i < iMax; ++i)
            {
                s_joystickPartsNamesWork.number = i + 1;

                for (int bit = 1; bit <= s_joystickPartsNamesWork.numButtons; ++bit)
                {
                    int mask = 1 << bit;
                    ButtonFlags button = (ButtonFlags) mask;
                    string buttonName = s_joystickPartsNamesWork.GetButtonName(button);

                    if (flagsVector[mask] && Input.GetButtonDown(buttonName))
                    {
                        if (!m_inputApi.IsJoystickConnected(s_joystickPartsNamesWork.number))
                        {
                            continue;
                        }

                        return s_joystickPartsNamesWork.number;
                    }
                }
            }

            return -1;
        }

        #endregion





        #region Public & Protected Methods

        public bool inputEnabled
        {
            get
            {
                return (m_inputEnableCount >= 0);
            }
        }


        public void EnableInput()
        {
            ++m_inputEnableCount;
        }


        public void DisableInput()
        {
            --m_inputEnableCount;

            if (m_inputEnableCount == -1)
            {
                m_inputStateMustBeCleared = true;
            }
        }








        public InputMethod currentInputMethod
        {
            get
            {
                return m_currentInputMethod;
            }
        }


        public bool multipleJoysticksSupported
        {
            get
            {
                return m_inputApi.multipleJoysticksSupported;
            }
        }


        public bool IsJoystickConnected(int joystickNumber)
        {
            return m_inputApi.IsJoystickConnected(joystickNumber);
        }


        public bool silentJoystickReconnectionAllowed
        {
            get
            {
                return m_inputApi.silentJoystickReconnectionAllowed;
            }
        }


        internal void SetInput(InputState newInputState)
        {
            previousInputState = currentInputState;
            currentInputState = newInputState;
        }


        internal InputState UpdateInput()
        {
            UpdateCurrentInputState();

            UpdateJoystickDisconnection();
            UpdateJoystickManualSelection();

            if (m_inputApi.silentJoystickReconnectionAllowed)
            {
                UpdateJoystickReconnection();
            }


            return currentInputState;
        }


        public virtual void SendUIInputEvents()
        {
        }

        





        protected bool IsButtonPressed(ButtonFlags button)
        {
            bool flag = (currentInputState.buttonStatusRaw & button) == button || (currentInputState.keyboardVirtualJoystickButtonStatusRaw & button) == button || (currentInputState.mouseVirtualJoystickButtonStatusRaw & button) == button;

            return flag;
        }


        protected bool WasButtonPressed(ButtonFlags button)
        {
            bool flag =       ((currentInputState.buttonStatusRaw & button) == button && (previousInputState.buttonStatusRaw & button) != button) 
                           || ((currentInputState.keyboardVirtualJoystickButtonStatusRaw & button) == button && (previousInputState.keyboardVirtualJoystickButtonStatusRaw & button) != button)
                           || ((currentInputState.mouseVirtualJoystickButtonStatusRaw & button) == button && (previousInputState.mouseVirtualJoystickButtonStatusRaw & button) != button);

            return flag;
        }


        protected bool WasButtonReleased(ButtonFlags button)
        {
            bool flag =        ((currentInputState.buttonStatusRaw & button) != button && (previousInputState.buttonStatusRaw & button) == button) 
                            || ((currentInputState.keyboardVirtualJoystickButtonStatusRaw & button) != button && (previousInputState.keyboardVirtualJoystickButtonStatusRaw & button) == button)
                            || ((currentInputState.mouseVirtualJoystickButtonStatusRaw & button) != button && (previousInputState.mouseVirtualJoystickButtonStatusRaw & button) == button);

            return flag;
        }
        #endregion





        #region Public Properties

        public bool jumpPressed 
        {
            get 
            {
                return IsButtonPressed(ButtonFlags.ButtonA);
            }
        }


        public bool jumpWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonA);
            }
        }


        public bool attackPressed 
        {
            get 
            {
                return IsButtonPressed(ButtonFlags.ButtonX);
            }
        }


        public bool attackWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonX);
            }
        }

        public bool interactPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonA);
            }
        }


        public bool interactWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonA);
            }
        }
        public bool confirmPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonA);
            }
        }


        public bool confirmWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonA);
            }
        }


        public bool cancelPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonB);
            }
        }


        public bool cancelWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonB);
            }
        }


        public bool dPadUpPressed
        {
            get
            {
                return currentInputState.dpad.y > 0f;
            }
        }


        public bool dPadUpWasPressed
        {
            get
            {
                return currentInputState.dpad.y > 0f && previousInputState.dpad.y == 0f;
            }
        }


        public bool dPadDownPressed
        {
            get
            {
                return currentInputState.dpad.y < 0f;
            }
        }


        public bool dPadDownWasPressed
        {
            get
            {
                return currentInputState.dpad.y < 0f && previousInputState.dpad.y == 0f;
            }
        }


        public bool dPadRightPressed
        {
            get
            {
                return currentInputState.dpad.x > 0f;
            }
        }


        public bool dPadRightWasPressed
        {
            get
            {
                return currentInputState.dpad.x > 0f && previousInputState.dpad.x == 0f;
            }
        }


        public bool dPadLeftPressed
        {
            get
            {
                return currentInputState.dpad.x < 0f;
            }
        }


        public bool dPadLeftWasPressed
        {
            get
            {
                return currentInputState.dpad.x < 0f && previousInputState.dpad.x == 0f;
            }
        }


        public bool anyButtonPressed
        {
            get
            {
                return currentInputState.buttonStatusRaw != 0;
            }
        }


        public bool anyButtonWasPressed
        {
            get
            {
                return (((int)currentInputState.buttonStatusRaw & ((int)currentInputState.buttonStatusRaw ^ (int)previousInputState.buttonStatusRaw)) != 0);
            }
        }


        public Vector2 move
        {
            get
            {
                float moveX = currentInputState.keyboardVirtualJoystickAxes.x;
                float moveY = currentInputState.keyboardVirtualJoystickAxes.y;

                if (!Mathf.Approximately(moveX, 0f)  &&  !Mathf.Approximately(moveY, 0f))
                {
                    moveX = Mathf.Clamp(moveX, -k_edge, k_edge);
                    moveY = Mathf.Clamp(moveY, -k_edge, k_edge);
                }

                float x = (Mathf.Approximately(moveX, 0f)) ? currentInputState.leftStick.x : moveX;
                float y = (Mathf.Approximately(moveY, 0f)) ? currentInputState.leftStick.y : moveY;

                Vector2 vector2 = new Vector2(x, y);
                return vector2;
            }
        }


        public Vector2 look
        {
            get
            {
                float lx = currentInputState.rightStick.x + mouseLookSensivityX * currentInputState.mouseDelta.x;
                float ly = currentInputState.rightStick.y + mouseLookSensivityY * currentInputState.mouseDelta.y;

                lx *= (invertLookX) ? 1 : -1;
                ly *= (invertLookY) ? -1 : 1;

                Vector2 vector2 = new Vector2(lx, ly);
                return vector2;
            }
        }


        public bool inDeadZone
        {
            get
            {
                return (currentInputState.leftStick + previousInputState.keyboardVirtualJoystickAxes).magnitude < 0.2f;
            }
        }


        public Vector2 pointerDirection
        {
            get
            {
                return move;
            }
        }


        public bool upPressed
        {
            get
            {
                return currentInputState.leftStick.y > 0.5f || currentInputState.keyboardVirtualJoystickAxes.y > 0.5f;
            }
        }


        public bool upWasPressed
        {
            get
            {
                return (currentInputState.leftStick.y > 0.5f && previousInputState.leftStick.y <= 0.5f) || (currentInputState.keyboardVirtualJoystickAxes.y > 0.5f && previousInputState.keyboardVirtualJoystickAxes.y <= 0.5f);
            }
        }


        public bool downPressed
        {
            get
            {
                return currentInputState.leftStick.y < -0.5f || currentInputState.keyboardVirtualJoystickAxes.y < -0.5f;
            }
        }


        public bool downWasPressed
        {
            get
            {
                return (currentInputState.leftStick.y < -0.5f && previousInputState.leftStick.y >= -0.5f) || (currentInputState.keyboardVirtualJoystickAxes.y < -0.5f && previousInputState.keyboardVirtualJoystickAxes.y >= -0.5f);
            }
        }


        public bool rightPressed
        {
            get
            {
                return currentInputState.leftStick.x > 0.5f || currentInputState.keyboardVirtualJoystickAxes.x > 0.5f;
            }
        }


        public bool rightWasPressed
        {
            get
            {
                return (currentInputState.leftStick.x > 0.5f && previousInputState.leftStick.x <= 0.5f) || (currentInputState.keyboardVirtualJoystickAxes.x > 0.5f && previousInputState.keyboardVirtualJoystickAxes.x <= 0.5f);
            }
        }


        public bool leftPressed
        {
            get
            {
                return currentInputState.leftStick.x < -0.5f || currentInputState.keyboardVirtualJoystickAxes.x < -0.5f;
            }
        }


        public bool leftWasPressed
        {
            get
            {
                return (currentInputState.leftStick.x < -0.5f && previousInputState.leftStick.x >= -0.5f) || (currentInputState.keyboardVirtualJoystickAxes.x < -0.5f && previousInputState.keyboardVirtualJoystickAxes.x >= -0.5f);
            }
        }
        public bool selectPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonSelect);
            }
        }


        public bool selectWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonSelect);
            }
        }


        public bool startPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonStart);
            }
        }


        public bool startWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonStart);
            }
        }


        public bool previousPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonLB);
            }
        }


        public bool previousWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonLB);
            }
        }


        public bool nextPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonRB);
            }
        }


        public bool nextWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonRB);
            }
        }


        public bool leftTriggerPressed
        {
            get
            {
                return currentInputState.triggers.x >= 0.5f;
            }
        }


        public bool leftTriggerWasPressed
        {
            get
            {
                return ((currentInputState.triggers.x >= 0.5f && previousInputState.triggers.x < 0.5f) || Input.GetKeyDown(KeyCode.Alpha1));
            }
        }


        public bool rightTriggerPressed
        {
            get
            {
                return currentInputState.triggers.y >= 0.5f;
            }
        }


        public bool rightTriggerWasPressed
        {
            get
            {
                return ((currentInputState.triggers.y >= 0.5f && previousInputState.triggers.y < 0.5f) || Input.GetKeyDown(KeyCode.Alpha2));
            }
        }


        public bool leftStickPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonLeftStick);
            }
        }


        public bool leftStickWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonLeftStick);
            }
        }


        public bool rightStickPressed
        {
            get
            {
                return IsButtonPressed(ButtonFlags.ButtonRightStick);
            }
        }


        public bool rightStickWasPressed
        {
            get
            {
                return WasButtonPressed(ButtonFlags.ButtonRightStick);
            }
        }


        public bool leftClickPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonL) == MouseButtonFlags.ButtonL;
            }
        }


        public bool leftClickWasPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonL) == MouseButtonFlags.ButtonL && (previousInputState.mouseStatusRaw & MouseButtonFlags.ButtonL) != MouseButtonFlags.ButtonL;
            }
        }


        public bool rightClickPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonR) == MouseButtonFlags.ButtonR;
            }
        }


        public bool rightClickWasPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonR) == MouseButtonFlags.ButtonR && (previousInputState.mouseStatusRaw & MouseButtonFlags.ButtonR) != MouseButtonFlags.ButtonR;
            }
        }


        public bool middleClickPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonM) == MouseButtonFlags.ButtonM;
            }
        }


        public bool middleClickWasPressed
        {
            get
            {
                return (currentInputState.mouseStatusRaw & MouseButtonFlags.ButtonM) == MouseButtonFlags.ButtonM && (previousInputState.mouseStatusRaw & MouseButtonFlags.ButtonM) != MouseButtonFlags.ButtonM;
            }
        }


        public Vector2 mousePosition
        {
            get
            {
                return currentInputState.mousePosition;
            }
        }

        public bool mouseWasMoved
        {
            get
            {
                return (currentInputState.mousePosition != previousInputState.mousePosition);
            }
        }


        public Vector2 uiMove
        {
            get
            {
                return currentInputState.leftStick + currentInputState.keyboardVirtualJoystickAxes + currentInputState.dpad;
            }
        }

        #endregion





        #region Public Types

        public interface InputManagerProvider
        {
            InputManager GetInputManager();
        }


        [Serializable]
        public struct InputState
        {
            public int        joystickNumber;
            public ButtonFlags buttonStatusRaw;
            public Vector2    rightStick;
            public Vector2    leftStick;
            public Vector2    dpad;
            public Vector2    triggers;
            public MouseButtonFlags mouseStatusRaw;
            public Vector2    mousePosition;
            public Vector2    mouseDelta;
            public ButtonFlags mouseVirtualJoystickButtonStatusRaw;
            public ButtonFlags keyboardVirtualJoystickButtonStatusRaw;
            public Vector2    keyboardVirtualJoystickAxes;

            public void ResetStatusesRaw()
            {
                buttonStatusRaw = 0;
                mouseStatusRaw  = 0;

                mouseVirtualJoystickButtonStatusRaw    = 0;
                keyboardVirtualJoystickButtonStatusRaw = 0;
            }


            public void SetJoystickButton(ButtonFlags flag)
            {
                buttonStatusRaw |= flag;
            }


            public void SetMouseButton(MouseButtonFlags flag)
            {
                mouseStatusRaw |= flag;
            }


            public void SetMouseVirtualJoystickButton(ButtonFlags flag)
            {
                mouseVirtualJoystickButtonStatusRaw |= flag;
            }


            public void SetKeyboardVirtualJoystickButton(ButtonFlags flag)
            {
                keyboardVirtualJoystickButtonStatusRaw |= flag;
            }
        }


        [Flags]
        public enum ButtonFlags
        {
            None             = 0x01,
            ButtonA          = 0x02,
            ButtonB          = 0x04,
            ButtonX          = 0x08,
            ButtonY          = 0x10,
            ButtonLB         = 0x20,
            ButtonRB         = 0x40,
            ButtonSelect     = 0x80,
            ButtonStart      = 0x100,
            ButtonLeftStick  = 0x200,
            ButtonRightStick = 0x400
        }


        [Flags]
        public enum MouseButtonFlags
        {
            None     = 0x01,
            ButtonL  = 0x02,
            ButtonR  = 0x04,
            ButtonM  = 0x08,
        }


        public enum Axis
        {
            LeftStickX = 0,
            LeftStickY = 1,
            NotInUse0  = 2,
            RightStickX = 3,
            RightStickY = 4,
            DpadX       = 5,
            DpadY       = 6,
            NotInUse1   = 7,
            TriggerL    = 8,
            TriggerR    = 9,
        }


        public enum UIInput
        {
            Horizontal = 0,
            Vertical   = 1
        }
        
        public enum InputMethod
        {
	        None          = 0,
	        MouseKeyboard = 1,
	        Joystick      = 2
        }       


        public delegate void OnJoystickManuallySelectedHandler(int newJoystick);
        public delegate void OnJoystickChangedHandler(int joystick);
        public delegate void OnJoystickDisconnectedHandler(int disconnectedJoystick);
        public delegate void OnInputMethodChangedHandler(InputMethod inputMethod);

        #endregion





        #region Private Types

        private class JoystickPartsNames
        {
            #region Members

            public string[] axes;
            public string[] buttons;
            public string[] uiInputs;

            private int m_number;

            public readonly int numAxes = GetJoystickNumAxes();
            public readonly int numButtons = GetJoystickNumButtons();
            public readonly int numUiInputs = GetNumUIInputs();

            #endregion





            #region Init

            public JoystickPartsNames(int parNumber)
            {
                axes = new string[numAxes];
                buttons = new string[numButtons];
                uiInputs = new string[numUiInputs];

                m_number = -1;

                number = parNumber;
            }

            #endregion





            #region Getters & Setters

            public int number
            {
                get
                {
                    return m_number;
                }

                set
                {
                    m_number = value;

                    if (value == -1)
                    {
                        SetToNoJoystick();
                        return;
                    }

                    int count = axes.Length;

                    for (int i = 0; i < count; ++i)
                    {
                        axes[i] = GetJoystickAxisName(m_number, i);
                    }

                    count = buttons.Length;

                    for (int i = 0; i < count; ++i)
                    {
                        buttons[i] = GetJoystickButtonName(m_number, i);
                    }

                    count = uiInputs.Length;

                    for (int i = 0; i < count; ++i)
                    {
                        uiInputs[i] = GetJoystickUiInputName(m_number, i);
                    }
                }
            }

            #endregion





            #region Public Methods

            public string GetAxisName(Axis axis)
            {
                int index = (int)axis;

                string name = axes[index];

                return name;
            }


            public string GetButtonName(ButtonFlags button)
            {
                int index = MathUtils.GetLog2Fast((int)button) - 1;

                string name = buttons[index];

                return name;
            }


            public string GetUiInputName(UIInput uiInput)
            {
                int index = (int)uiInput;

                string name = uiInputs[index];

                return name;
            }

			#endregion





            #region Private Methods

            private void SetToNoJoystick()
            {
                m_number = -1;

                int count = axes.Length;

                for (int i = 0; i < count; ++i)
                {
                    axes[i] = GetNoneName();
                }

                count = buttons.Length;

                for (int i = 0; i < count; ++i)
                {
                    buttons[i] = GetNoneName();
                }

                count = uiInputs.Length;

                for (int i = 0; i < count; ++i)
                {
                    uiInputs[i] = GetNoneName();
                }
            }

			#endregion
		}


        private class KeyboardPartsNames
        {
            #region Members

            public string[] axes;
            public string[] joystickButtons;
            public string[] uiInputs;

            #endregion





            #region Init

            public KeyboardPartsNames()
            {
                axes = new string[2];
                axes[0] = GetKeyboardVirtualJoystickAxisName(1);
                axes[1] = GetKeyboardVirtualJoystickAxisName(2);

                int count = GetJoystickNumButtons();
                joystickButtons = new string[count];

                for (int i = 0; i < count; ++i)
                {
                    joystickButtons[i] = GetKeyboardVirtualJoystickButtonName(i);
                }

                count = GetNumUIInputs();
                uiInputs = new string[count];

                for (int i = 0; i < count; ++i)
                {
                    uiInputs[i] = GetKeyboardVirtualJoystickUiInputName(i);
                }
            }
			#endregion





            #region Public Methods

            public string GetAxisName(Axis axis)
            {
                int index = (int)axis;

                string name = axes[index];

                return name;
            }


            public string GetButtonName(ButtonFlags button)
            {
                int index = MathUtils.GetLog2Fast((int)button) - 1;

                string name = joystickButtons[index];

                return name;
            }


            public string GetUiInputName(UIInput uiInput)
            {
                int index = (int)uiInput;

                string name = uiInputs[index];

                return name;
            }

            #endregion
		}


        private class MousePartsNames
        {
            #region Members

            public string[] axes;
            public string[] mouseButtons;
            public string[] joystickButtons;

            #endregion





            #region Init

            public MousePartsNames()
            {
                axes = new string[2];
                axes[0] = GetMouseAxisName(1);
                axes[1] = GetMouseAxisName(2);

                int count = GetMouseNumButtons();
                mouseButtons = new string[count];

                for (int i = 0; i < count; ++i)
                {
                    mouseButtons[i] = GetMouseButtonName(i);
                }

                count = GetJoystickNumButtons();
                joystickButtons = new string[count];

                for (int i = 0; i < count; ++i)
                {
                    joystickButtons[i] = GetMouseVirtualJoystickButtonName(i);
                }
            }
			#endregion





            #region Public Methods

            public string GetAxisName(Axis axis)
            {
                int index = (int)axis;

                string name = axes[index];

                return name;
            }


            public string GetButtonName(ButtonFlags button)
            {
                int index = MathUtils.GetLog2Fast((int)button) - 1;

                string name = joystickButtons[index];

                return name;
            }

            #endregion
		}

		#endregion
	}
}
