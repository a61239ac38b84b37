/*
 * Keeps the registered directional lights and applies group operations to all of them: toggling
 * enabled, fading to a given intensity, and snapping back to full intensity. Init must run before
 * any registration, since it creates the list.
 */
using System.Collections.Generic;

namespace Sellaren {

    public class DirectionalLightsSwitcher {
        #region Attributes

        List<DirectionalLight> m_lights;
		bool m_lightsEnabled = true;

		public bool directionalLightsEnabled {
			get {
				return m_lightsEnabled;
			}
			// Applies only to lights registered at the time of the call; lights added later keep
			// their own enabled state.
			set {
				m_lightsEnabled = value;
				for( int i= 0, length = m_lights.Count; i<length; i++ ) {
					m_lights[i].lightEnabled = value;
				}
			}
		}


		#endregion

		#region Methods

		public void Init() {
            m_lights = new List<DirectionalLight>();
        }

        public void RegisterDirectionalLight( DirectionalLight directionalLight ) {
            m_lights.Add( directionalLight );
        }

        public void UnregisterPointLight( DirectionalLight directionalLight ) {
            m_lights.Remove( directionalLight );
        }

		/// <summary>
		/// time becomes each light's fadeTime. An intensity of zero or less disables each light at
		/// once.
		/// </summary>
		public void FadeOut( float time, float intensity ) {
			for( int i = 0; i < m_lights.Count; i++ ) {
				m_lights[i].TurnOffWithFading( time, intensity );
			}
		}

		public void Reset(){

			for( int i = 0; i < m_lights.Count; i++ ) {
				m_lights[i].TurnOnImmediately();
			}
		}

        #endregion
    }
}
