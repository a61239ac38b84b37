/*
 * Singleton that owns one point-light switcher and one directional-light switcher and routes light
 * registration to them. Awake copies the inspector settings into the point switcher before calling
 * its Init, because Init derives the batch count from refreshTime. Each DoUpdate passes the player
 * position to the point switcher, which switches lights on or off by distance. Directional lights
 * change only through the fade and reset calls or the directionalLightsEnabled property.
 */
using UnityEngine;
using UnityEngine.Serialization;

namespace Sellaren {
    public class LightManager : Singleton<LightManager> {

        #region attributes

        PointLightsSwitcher m_pointLightsSwitcher;
        DirectionalLightsSwitcher m_directionalLightsSwitcher;

        /// <summary>
        /// World units. The switcher compares against the squared value.
        /// </summary>
        [SerializeField]
        [Tooltip( "Point lights inside this radius are turned on." )]
        int m_pointLightsActivationRadius = 100;

        [SerializeField]
        [Tooltip( "Max number of point lights turned on." )]
        int m_maxPointLightsOn = 4;

        [SerializeField]
        [Tooltip( "Fading in and out time of the point lighsts." )]
        int m_pointLightsFadeTime = 2;

        /// <summary>
        /// Divided by Time.fixedDeltaTime to get the number of update batches. For example, 1 s at
        /// 0.02 s per step gives 50 batches.
        /// </summary>
        [SerializeField]
        [Tooltip( "Update frequency of the lights. A light is updated every Refresh Time seconds." )]
        int m_refreshTime = 1;

		/// <summary>
		/// Set to false by FadeOutDirectionalLight and back to true by ResetLightDirectionalLights.
		/// </summary>
		[FormerlySerializedAs("m_isDirectionalLightIntesIntensityOn")]
		public bool isDirectionalLightIntesIntensityOn = true;

        #endregion

        #region Properties
		public bool directionalLightsEnabled {
			get {
				return m_directionalLightsSwitcher.directionalLightsEnabled;
			}
			set {
				m_directionalLightsSwitcher.directionalLightsEnabled = value;
			}
		}
		#endregion

		#region init

		protected override void Awake() {
            base.Awake();
            m_pointLightsSwitcher = new PointLightsSwitcher();
            // Must precede Init, since Init reads refreshTime.
            SetValuesInPointLightsSwitcher();
            m_pointLightsSwitcher.Init();

            m_directionalLightsSwitcher = new DirectionalLightsSwitcher();
            m_directionalLightsSwitcher.Init();
        }

        /// <summary>
        /// Needs Game.Instance and its player to exist on every update.
        /// </summary>
        public override void DoUpdate() {
            m_pointLightsSwitcher.Update( GetPlayerPosition() );
        }

        #endregion

        #region registration

        public void RegisterPointLight( PointLight pointLight ) {
            m_pointLightsSwitcher.RegisterPointLight( pointLight );
        }

        public void UnregisterPointLight( PointLight pointLight ) {
            m_pointLightsSwitcher.UnregisterPointLight( pointLight );
        }

        public void RegisterDirectionalLight( DirectionalLight directionalLight ) {
            m_directionalLightsSwitcher.RegisterDirectionalLight( directionalLight );
        }

        /// <summary>
        /// Forwards to the switcher's UnregisterPointLight, which removes the light from the
        /// directional list.
        /// </summary>
        public void UnregisterDirectionalLight( DirectionalLight directionalLight ) {
            m_directionalLightsSwitcher.UnregisterPointLight( directionalLight );
        }

        #endregion

        #region Methods
		/// <summary>
		/// time becomes each directional light's fadeTime. An intensity of zero or less also
		/// disables those lights immediately.
		/// </summary>
		public void FadeOutDirectionalLight( float time, float intensity ) {
			isDirectionalLightIntesIntensityOn = false;
			m_directionalLightsSwitcher.FadeOut( time, intensity );
		}

		/// <summary>
		/// Restores each directional light to its Awake intensity at once, without fading.
		/// </summary>
		public void ResetLightDirectionalLights(){

			isDirectionalLightIntesIntensityOn = true;
			m_directionalLightsSwitcher.Reset();
		}

		#endregion

		#region Auxiliar

		protected virtual Vector3 GetPlayerPosition() {
            return Game.Instance.GetPlayer().transform.position;
        }

        /// <summary>
        /// Makes the round-robin distance checks start again from the first batch.
        /// </summary>
        protected void RestartPointLightsUpdate() {
            m_pointLightsSwitcher.RestartPointLightsUpdate();
        }

        void SetValuesInPointLightsSwitcher() {
            m_pointLightsSwitcher.activationRadius = m_pointLightsActivationRadius;
            m_pointLightsSwitcher.maxPointLightsOn = m_maxPointLightsOn;
            m_pointLightsSwitcher.pointLightsFadeTime = m_pointLightsFadeTime;
            m_pointLightsSwitcher.refreshTime = m_refreshTime;
        }

        #endregion
    }
}
