/*
 * Joystick queries over Unity's Input.GetJoystickNames, using 1-based joystick numbers where a
 * slot counts as connected when its name is non-empty. Init records the first connected joystick
 * number. Multiple joysticks and silent reconnection are always reported as supported.
 */
using UnityEngine;

namespace Sellaren
{
    public class StandaloneInputApi
    {
        #region Private Variables

        private int m_defaultJoystickNumber;

        #endregion

        #region Public Methods

        public void Init( UserManager userManager )
        {
            // GetFirstAvailableJoystickNumber returns -1 when none is connected. Mathf.Max turns
            // that into 1, so the default is always at least 1.
            m_defaultJoystickNumber = Mathf.Max(1, GetFirstAvailableJoystickNumber());
        }

        #endregion

        #region Getters

        public bool multipleJoysticksSupported
        {
            get { return true; }
        }

        public bool silentJoystickReconnectionAllowed
        {
            get { return true; }
        }

        public int defaultJoystickNumber
        {
            get { return m_defaultJoystickNumber; }
        }

        public bool IsJoystickConnected(int joystickNumber)
        {
            string[] joystickNames = Input.GetJoystickNames();
            return IsJoystickConnected(joystickNumber, joystickNames);
        }

        private bool IsJoystickConnected(int joystickNumber, string[] joystickNames)
        {
            // Joystick number 1 maps to array index 0. Zero, negative numbers and numbers past the
            // array length report false.
            var joystickIndex = joystickNumber - 1;
            return joystickIndex >= 0 && joystickIndex < joystickNames.Length &&
                   !string.IsNullOrEmpty(joystickNames[joystickIndex]);
        }

        public int GetFirstAvailableJoystickNumber()
        {
            string[] joystickNames = Input.GetJoystickNames();

            // Counts from 1 up to the length inclusive, so each array slot is checked exactly
            // once.
            for (int i = 1, length = joystickNames.Length; i <= length; i++)
            {
               if(IsJoystickConnected(i,joystickNames))
                    return i;
            }

            return -1;
        }

		#endregion
	}
}
