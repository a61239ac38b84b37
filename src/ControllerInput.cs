/*
 * Holds one list of timed vibration requests per VibrationController value in a singleton and ages
 * them every update. IsUsingGamepad returns true, so SetVibration adds each request to the gamepad
 * list, up to 50 entries. DoUpdate subtracts the elapsed milliseconds from every entry and removes
 * those that have run out.
 */
using UnityEngine;
using System;

using System.Collections.Generic;

namespace Sellaren
{
    // Singleton class that will handle all our generic input.

    public class ControllerInput : Singleton<ControllerInput>
    {
        // Define the controller types.
        public enum VibrationController
        {
            VC_Gamepad,
            VC_LTouch,
            VC_RTouch,
            VC_Count
        };

        public enum ControlScheme
        {
            HeadGaze,
            Touch,
            Hybrid
        }
        public ControlScheme controlScheme = ControlScheme.Touch;

        private class VibrationInfo
        {
            public float freq;
            public float amp;
            public float duration;

            public VibrationInfo(float f, float a, float d)
            {
                freq = f;
                amp = a;
                duration = d;
            }
        }

        /// <summary>
        /// Indexed by (int)VibrationController; Awake builds VC_Count lists, so VC_Count serves as
        /// the array length rather than as a device.
        /// </summary>
        List<VibrationInfo>[] m_vibrations;

        protected override void Awake()
        {
            base.Awake();

            // A copy that isn't the instance returns before the lists exist.
            if (Singleton<ControllerInput>.Instance != this)
            {
                return;
            }

            m_vibrations = new List<VibrationInfo>[(int)VibrationController.VC_Count];
            for (int i = 0; i < (int)VibrationController.VC_Count; ++i)
            {
                m_vibrations[i] = new List<VibrationInfo>();
            }
        }

        public override void DoUpdate()
        {
            for (int i = 0; i < (int)VibrationController.VC_Count; ++i)
            {
                if (m_vibrations[i].Count > 0)
                {
                    float maxFreq = 0;
                    float maxAmp = 0;
                    for (int j = 0; j < m_vibrations[i].Count; ++j)
                    {
                        // Durations are in milliseconds: a 16 ms frame takes 16 off, so a 100 ms
                        // request lasts about 7 frames.
                        m_vibrations[i][j].duration -= UpdateManager.deltaTime * 1000;
                        if (m_vibrations[i][j].duration <= 0)
                        {
                            m_vibrations[i].RemoveAt(j);
                            // Stepping j back makes the next entry, which shifts into slot j, be
                            // checked and not skipped.
                            j--;
                        }
                        else
                        {
                            maxFreq = Math.Max(maxFreq, m_vibrations[i][j].freq);
                            maxAmp = Math.Max(maxAmp, m_vibrations[i][j].amp);
                        }
                    }
                }
            }
        }

        // functions
        public void SetVibration(float freq, float amp, float duration, bool applyToLeft = true)
        {
            int c = 0; //index of the controller we should apply this to
            VibrationInfo info = null;

            if (IsUsingGamepad())
            {
                c = (int)VibrationController.VC_Gamepad;
                info = new VibrationInfo(freq, amp, duration);
            }

            // At most 50 requests wait per device; further ones are dropped.
            if (info != null && m_vibrations[c].Count < 50)
            {
                m_vibrations[c].Add(info);
            }
        }
        public void StopAllVibration(bool applyToLeft = true)
        {
        }
        public bool IsUsingGamepad()
        {
            return true;
        }
    }
}
