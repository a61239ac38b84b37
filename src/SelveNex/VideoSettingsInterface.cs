using UnityEngine;

namespace Sellaren.SelveNex {

	/// <summary>
	/// Applies the video settings to the screen and reads them back. The defaults are the
	/// display's own resolution plus the fullscreen and vsync flags set in the Inspector.
	/// </summary>
	public class VideoSettingsInterface : Singleton<VideoSettingsInterface> {
		[SerializeField] bool m_defaultFullScreen = true;
		[SerializeField] bool m_defaultVSync = true;

		#region propierties
		public Resolution DefaultResolution { get { return Screen.currentResolution; } }
		public bool DefaultFullScreen { get { return m_defaultFullScreen; } }
		public bool DefaultVSync { get { return m_defaultVSync; } }

		/// <summary>
		/// The screen size now in use, with the display's refresh rate.
		/// </summary>
		public Resolution Resolution {
			get {
				Resolution resolution = Screen.currentResolution;
				resolution.width = Screen.width;
				resolution.height = Screen.height;
				return resolution;
			}
			set { Screen.SetResolution( value.width, value.height, Screen.fullScreen ); }
		}

		public bool FullScreen {
			get { return Screen.fullScreen; }
			set { Screen.fullScreen = value; }
		}

		public bool VSync {
			get { return QualitySettings.vSyncCount > 0; }
			set { QualitySettings.vSyncCount = value ? 1 : 0; }
		}
		#endregion

		#region life cycle
		protected override void Start() {
			base.Start();
			StartCoroutine( DelayedInitVideoSettings() );
		}

		/// <summary>
		/// Waits one frame at a time until the player config has loaded, so InitVideoSettings never
		/// applies settings from a config that is not loaded yet.
		/// </summary>
		System.Collections.IEnumerator DelayedInitVideoSettings() {
			PlayerConfig playerConfig = SelveNexGame.ATInstance.playerConfig;

			while( !playerConfig.isLoaded ) {
				yield return null;
			}

			playerConfig.InitVideoSettings();
		}
		#endregion
	}
}
