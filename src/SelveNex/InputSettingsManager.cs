/*
 * Holds the inspector default input settings and a separate runtime copy, and pushes changes to
 * the game's InputManager. Awake copies the defaults and caches the input manager. Start waits
 * each frame until the player config has loaded, then has it apply its stored input settings. The
 * setters update both the stored value and the matching InputManager field.
 */
namespace Sellaren.SelveNex {

	[System.Serializable]
	public class InputSettings {
		public float cameraSpeedMultiplier;
		public bool invertYAxis;
	}

	public class InputSettingsInterface : Singleton<InputSettingsInterface> {
		[UnityEngine.SerializeField] InputSettings m_defaultInputSettings;

		public float defaultMinCameraSpeed = 0.5f;
		public float defaultMaxCameraSpeed = 1.5f;

		InputSettings m_currentInputSettings;

		InputManager m_inputManager;

		#region propierties
		/// <summary>
		/// Read from the inspector settings, so they are unaffected by changes to the current
		/// settings.
		/// </summary>
		public float DefaultCameraSpeedMultiplier { get { return m_defaultInputSettings.cameraSpeedMultiplier; } }
		public bool DefaultInvertYAxis { get { return m_defaultInputSettings.invertYAxis; } }

		public float CameraSpeedMultiplier {
			get { return m_currentInputSettings.cameraSpeedMultiplier; }
			set { SetCameraSpeedMultiplier( value ); }
		}

		public bool InvertYAxis {
			get { return m_currentInputSettings.invertYAxis; }
			set { SetInvertYAxis( value ); }
		}
		#endregion

		#region life cycle
		protected override void Awake() {
			base.Awake();

			// Game.Instance and its inputManager must exist by the time this Awake runs.
			m_inputManager = Game.Instance.inputManager;

			// A separate object, so later edits never change the default settings.
			m_currentInputSettings = new InputSettings();
			m_currentInputSettings.cameraSpeedMultiplier = m_defaultInputSettings.cameraSpeedMultiplier;
			m_currentInputSettings.invertYAxis = m_defaultInputSettings.invertYAxis;
		}

		protected override void Start() {
			base.Start();
			StartCoroutine( DelayedInitInputSettings() );
		}

		System.Collections.IEnumerator DelayedInitInputSettings() {
			PlayerConfig playerConfig = SelveNexGame.ATInstance.playerConfig;

			while( !playerConfig.isLoaded ) {
				yield return null;
			}
				
			playerConfig.InitInputSettings();
		}
		#endregion

		#region privatemethods
		/// <summary>
		/// Linear map into look sensitivity: with min 0.5 and max 1.5, a value of 0 gives 0.5, 0.5
		/// gives 1.0 and 1 gives 1.5. Values outside 0 to 1 extrapolate past the bounds.
		/// </summary>
		private void SetCameraSpeedMultiplier( float value ) {
			m_currentInputSettings.cameraSpeedMultiplier = value;
			m_inputManager.lookXSensitivity = defaultMinCameraSpeed + ( defaultMaxCameraSpeed - defaultMinCameraSpeed ) * value;
		}

		private void SetInvertYAxis( bool active ) {
			m_currentInputSettings.invertYAxis = active;
			m_inputManager.invertLookY = active;
		}
		#endregion
	}
}
