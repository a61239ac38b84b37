/*
 * Holds the player's settings (subtitles, video, audio and input) as a storable record saved under
 * the "settings" name. It pushes those settings into the video, mixer and input singletons.
 * LoadDefault clears the three settings groups, and each Init method then rebuilds a null group
 * from its interface's defaults, or applies a non-null group that was loaded. isInitialized turns
 * true, and OnPlayerConfigInitialized fires, only once both InitVideoSettings and
 * InitInputSettings have captured their interfaces. Each Save method copies the live values back
 * from its interface, persists the record, and shows the autosave icon when an in-game UI exists.
 */
using UnityEngine;

namespace Sellaren
{
	namespace SelveNex
	{
		[System.Serializable]
		public class PlayerConfig : AtStorable<PlayerConfig>
		{
			#region Properties

			protected override int version { get { return 1; } }

			#endregion

			#region Variables

			// Config
			private const string DATA_NAME = "settings";
			/// <summary>
			/// These text IDs are copied into m_dialogParam by the constructor, for the
			/// corrupted-load, corrupted-save and out-of-space messages.
			/// </summary>
			private const string LOAD_CORRUPTED_TEXT_ID = "TID_CorruptData_SettingDelete";
			private const string SAVE_CORRUPTED_TEXT_ID = "TID_SaveCorruptData_Settings";
			private const string SAVE_NO_SPACE_TEXT_ID = "TID_SaveSpace_Settings";
			
			// Settings
			//Best to show subtitles by default in case the player wants to activate the audio dubbing
			public bool showSubtitles;
			
			/// <summary>
			/// These are null after LoadDefault, and the matching Init method fills each one from
			/// its interface defaults.
			/// </summary>
			public VideoSettings videoSettings;
			public VolumeSettings audioVolumes;
			public InputSettings inputSettings;

			/// <summary>
			/// These are set only by the Init methods, so each Apply and Save method needs its
			/// matching Init to have run first.
			/// </summary>
			private VideoSettingsInterface m_videoSettingsInterface;
			private MixSystemController m_mixSystemController;
			private InputSettingsInterface m_inputSettingsInterface;

			// Is Initialized
			[System.NonSerialized]
			public bool isInitialized;

			// Events
			public event PlayerConfigInitializedHandler OnPlayerConfigInitialized;

			#endregion

			#region Initialization

			public PlayerConfig(StorageManager storageManager, bool corruptedDataDeletionEnabled, SystemDialogManager systemDialogManager = null ) : base( DATA_NAME, storageManager, corruptedDataDeletionEnabled, systemDialogManager )
			{		
				m_dialogParam.loadCorruptedTextId = LOAD_CORRUPTED_TEXT_ID;
				m_dialogParam.saveCorruptedTextId = SAVE_CORRUPTED_TEXT_ID;
				m_dialogParam.saveNoSpaceTextId = SAVE_NO_SPACE_TEXT_ID;
				
				if ( Debug.isDebugBuild ) {	Debug.Log("PlayerConfig::Construction"); }
			}

			protected override void UpdateFromOldSavedVersion( int oldSavedVersion )
			{
				// Default behaviour does nothing

				base.UpdateFromOldSavedVersion( oldSavedVersion );
			}

			#endregion

			#region Storable Methods

			public override void LoadDefault(LoadComplete onLoadCompleteCallback=null)
			{
				// Nulling these makes every Init method rebuild its group from the interface
				// defaults instead of keeping old values.
				videoSettings = null;
				audioVolumes = null;
				inputSettings = null;

				// Default persistence
				showSubtitles = true;
				// Even after defaults load, the event waits until TryNotifyConfigInitialized sees
				// both the video and input interfaces.
				isInitialized = false;


				base.LoadDefault(onLoadCompleteCallback);

				
			}
			
			#endregion
			#region Handlers

			public void OnConfigLoaded()
			{
				// If video and input were already initialized, the call to
				// TryNotifyConfigInitialized below sets this back to true and fires the event
				// again.
				isInitialized = false;
				//This should be the first thing to load. Among other things, this would take care of initializing the mixers.
				InitAudioSettings();
				
				TryNotifyConfigInitialized();
			}

			public void TryNotifyConfigInitialized()
			{
				// Audio is not part of this check, and nothing here sets the flag back to false.
				if (m_videoSettingsInterface != null && m_inputSettingsInterface != null)
					isInitialized = true;

				// The event fires on every call made after initialization, so listeners can
				// receive it more than once.
				if (OnPlayerConfigInitialized != null && isInitialized) {
					OnPlayerConfigInitialized();
				}
			}


			#endregion

			#region Settings init

			public void InitVideoSettings()
			{
				m_videoSettingsInterface = VideoSettingsInterface.Instance;

				if (videoSettings == null)
				{
					videoSettings = new VideoSettings();
					// Only a missing group gets defaults, and a loaded group keeps its saved
					// resolution, fullscreen and vSync values.
					videoSettings.resolution = m_videoSettingsInterface.DefaultResolution;
					videoSettings.fullScreen = m_videoSettingsInterface.DefaultFullScreen;
					videoSettings.vSync = m_videoSettingsInterface.DefaultVSync;
				}
				
				ApplyVideoSettings();

				TryNotifyConfigInitialized();
			}

			private void ApplyVideoSettings()
			{
				m_videoSettingsInterface.VSync = videoSettings.vSync;
				
				// Resolution
				Resolution resolution = videoSettings.resolution;
				m_videoSettingsInterface.Resolution = resolution;
				
				// Fullscreen
				m_videoSettingsInterface.FullScreen = videoSettings.fullScreen;
				
				// VSync
				m_videoSettingsInterface.VSync = videoSettings.vSync;

				// Retrieve back the resolution data from unity. Note: This is done because there could be AspectRatio resolution changes which would make the customized resolution unsuitable.
				if (!m_videoSettingsInterface.Resolution.Equals(videoSettings.resolution))
					videoSettings.resolution = m_videoSettingsInterface.Resolution;

			}

			public void SaveVideoSettings()
			{
				// The values are read back from the interface, so changes made directly on it are
				// the ones that get saved.
				videoSettings.resolution = m_videoSettingsInterface.Resolution;
				videoSettings.fullScreen = m_videoSettingsInterface.FullScreen;
				videoSettings.vSync = m_videoSettingsInterface.VSync;

				// Save persists the whole record, including the audio, input and subtitle fields.
				Save();

				//Show the autosave icon
				if ( InGameUI.HasInstance ) {
					InGameUI.Instance.ShowAutosaveIcon();
				}
			}

			public void InitAudioSettings()
			{
				m_mixSystemController = MixSystemController.Instance;

				if ( audioVolumes == null )
				{
					audioVolumes = new VolumeSettings();
					// The defaults come from the mixer controller, so a missing audio group always
					// matches the mixer's own defaults.
					audioVolumes.master = m_mixSystemController.DefaultMasterVolumeDB;
					audioVolumes.SFX = m_mixSystemController.DefaultSFXVolumeDB;
					audioVolumes.music = m_mixSystemController.DefaultMusicVolumeDB;
					audioVolumes.VO = m_mixSystemController.DefaultVOVolumeDB;
				}

				ApplyAudioSettings();

			}

			private void ApplyAudioSettings()
			{
				m_mixSystemController.MasterVolume = audioVolumes.master;
				m_mixSystemController.SFXVolume = audioVolumes.SFX;
				m_mixSystemController.MusicVolume = audioVolumes.music;
				m_mixSystemController.VOVolume = audioVolumes.VO;
			}

			public void SaveAudioSettings()
			{
				audioVolumes.master = m_mixSystemController.MasterVolume;
				audioVolumes.SFX = m_mixSystemController.SFXVolume;
				audioVolumes.music = m_mixSystemController.MusicVolume;
				audioVolumes.VO = m_mixSystemController.VOVolume;
				
				Save();

				//Show the autosave icon
				if ( InGameUI.HasInstance ) {
					InGameUI.Instance.ShowAutosaveIcon();
				}
			}

			public void InitInputSettings()
			{
				m_inputSettingsInterface = InputSettingsInterface.Instance;
				// The input interface is initialized before its default values are read.
				m_inputSettingsInterface.Initialize();

				if ( inputSettings == null )
				{
					inputSettings = new InputSettings();
					inputSettings.cameraSpeedMultiplier = m_inputSettingsInterface.DefaultCameraSpeedMultiplier;
					inputSettings.invertYAxis = m_inputSettingsInterface.DefaultInvertYAxis;
				}

				ApplyInputSettings();

				TryNotifyConfigInitialized();
			}

			private void ApplyInputSettings()
			{
				m_inputSettingsInterface.CameraSpeedMultiplier = inputSettings.cameraSpeedMultiplier;
				m_inputSettingsInterface.InvertYAxis = inputSettings.invertYAxis;
			}

			public void SaveInputSettings()
			{
				// As with video and audio, the live interface values overwrite the stored ones
				// before saving.
				inputSettings.cameraSpeedMultiplier = m_inputSettingsInterface.CameraSpeedMultiplier;
				inputSettings.invertYAxis = m_inputSettingsInterface.InvertYAxis;

				Save();

				//Show the autosave icon
				if ( InGameUI.HasInstance ) {
					InGameUI.Instance.ShowAutosaveIcon();
				}
			}

			#endregion
			
		}
	}
}
