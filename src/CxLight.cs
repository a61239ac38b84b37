/*
 * Abstract light component that drives the Light on its own GameObject. Awake captures the
 * inspector intensity as the full-on level, and Start and OnDestroy register and unregister
 * through the subclass hooks. Turn-on and turn-off calls either set the intensity at once or run
 * the Fade coroutine, which changes intensity linearly over fadeTime. Only one fade is tracked in
 * m_fader, and any running fade is stopped before a new one starts. isOn reflects the requested
 * state as soon as a call is made, not the progress of the fade.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren {
    public abstract class CxLight : MonoBehaviour {

        #region Attributes

        protected Light m_light;
        /// <summary>
        /// Intensity read in Awake; TurnOnWithFading fades toward it and TurnOnImmediately snaps
        /// back to it.
        /// </summary>
        private float m_maxIntensity;
        private Coroutine m_fader;

        #endregion

        #region Properties

        public bool isOn { get; private set; }
        /// <summary>
        /// Read by Fade when it starts, so it must be set before a fade begins; changing it
        /// mid-fade does not affect the running fade.
        /// </summary>
        public float fadeTime { get; set; }

        public bool lightEnabled {
            get { return m_light.enabled; }
            set { m_light.enabled = value; }
        }

        #endregion

        #region Registration

        protected abstract void RegisterToLightManager();
        protected abstract void UnregisterFromLightManager();

        #endregion

        #region MonoBehaviourMethods

        protected virtual void Awake() {
            m_light = GetComponent<Light>();
            m_maxIntensity = m_light.intensity;
            isOn = m_light.enabled;
        }

        protected virtual void Start() {
            RegisterToLightManager();
        }

        protected virtual void OnDestroy() {
            UnregisterFromLightManager();
        }

        #endregion

        #region LightingMethods

        /// <summary>
        /// The light is enabled before fading so the ramp is visible. The fade starts from the
        /// current intensity, so interrupting a fade-out continues smoothly upward from wherever it
        /// was.
        /// </summary>
        public void TurnOnWithFading() {
            m_light.enabled = true;
            if (m_fader != null ) {
                StopCoroutine( m_fader );
            }
            m_fader = StartCoroutine( Fade(m_light.intensity, m_maxIntensity, () => m_fader = null) );
            isOn = true;
        }

        /// <summary>
        /// The light stays enabled while fading to zero and is left enabled at intensity 0
        /// afterwards.
        /// </summary>
        public void TurnOffWithFading() {
			if (m_fader != null) {
				StopCoroutine( m_fader );
			}
            m_fader = StartCoroutine(Fade(m_light.intensity, 0, () => {}));
            isOn = false;
        }

		/// <summary>
		/// Also stores fadeTime for later fades. For a target of zero or less, the light is
		/// disabled right away and isOn cleared. For a positive target, enabled and isOn are left
		/// as they were.
		/// </summary>
		public void TurnOffWithFading( float fadeTime, float intesity ) {
			this.fadeTime = fadeTime;

			if (m_fader != null) {
				StopCoroutine( m_fader );
			}
			m_fader = StartCoroutine( Fade( m_light.intensity, intesity, () => m_fader = null ) );

			if( intesity <= 0 ){
				m_light.enabled = false;
				isOn = false;
			}
		}

        public void TurnOnImmediately() {
            if (m_fader != null) {
                StopCoroutine( m_fader );
                m_fader = null;
            }

            m_light.intensity = m_maxIntensity;
            m_light.enabled = true;
            isOn = true;
        }

        public void TurnOffImmediately() {
            if (m_fader != null) {
                StopCoroutine( m_fader );
                m_fader = null;
            }
            
            m_light.intensity = 0;
            m_light.enabled = false;
            isOn = false;
        }

		/// <summary>
		/// Samples UpdateManager.time each frame. Example: from 0 to 2 with fadeTime 2, at 0.5 s
		/// ratio is 0.25 and intensity is 0.5. After the loop, intensity is set exactly to the
		/// target, because the last sample usually falls before endTime.
		/// </summary>
		IEnumerator Fade( float from, float to, System.Action onComplete = null ) {
            float startTime = UpdateManager.time;
            float endTime = UpdateManager.time + fadeTime;
            float time = startTime;

            float deltaIntensity = to - from;

            while( time <= endTime ){
                float ratio = (time - startTime) / fadeTime;
                m_light.intensity = from + deltaIntensity * ratio;

                yield return null;
                time = UpdateManager.time;
            }

            m_light.intensity = to;

			if( onComplete != null ) {
				onComplete();
			}
        }

        #endregion

    }
}
