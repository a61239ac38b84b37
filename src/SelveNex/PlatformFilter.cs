/*
 * At Awake, sets its GameObject active or inactive from m_enable, but only when the platform mask
 * includes the static current platform, which is PC.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PlatformFilter : MonoBehaviour
    {
        [Flags]
        public enum Platform
        {
            PC = 1,
            Switch = 2,
			PS4 = 4,
			XboxOne = 8
        }

        private static Platform m_currentPlatform = Platform.PC;

        [SerializeField, EnumFlags]
        private Platform m_platform;
        [SerializeField]
        private bool m_enable;

        [SerializeField]
        public string group = null;

        private void Awake()
        {
            SetActive(m_enable);
        }

        internal void SetActive(bool enabled)
        {
            // The filter applies only when every bit of the current platform is in the mask.
            // PC|Switch (3) & PC (1) gives 1, so it applies; a Switch-only mask gives 0 and leaves
            // the object alone.
            if ((m_platform & m_currentPlatform) == m_currentPlatform)
            {
                this.gameObject.SetActive(enabled);
            }
        }
    } 
}
