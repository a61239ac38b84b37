/*
 * A singleton that owns the master AudioMixer. It moves between inspector-assigned snapshots kept
 * on a stack, writes reverb parameters, and keeps the four volume channels in step with the
 * mixer's exposed parameters. PushMixerSnapshot picks the settings for a MixerSnapshotType,
 * transitions to them and pushes them; PopMixerSnapshot removes the top entry and transitions to
 * whatever is now on top. Start pushes Default, switches the mixer to unscaled time, reads back
 * the current volumes and applies the default reverb. It also waits for Fabric to initialise
 * before fetching the component that reports whether dialogue is playing.
 */
using UnityEngine;
using UnityEngine.Audio;
using Fabric;
using System.Collections.Generic;
namespace Sellaren
{
	public class MixSystemController : Singleton<MixSystemController>
	{
		[SerializeField]
		private AudioMixer m_masterMixer;

		[SerializeField]
		private SnapshotSettings m_mixerSnapDefault;

		[SerializeField]
		private SnapshotSettings m_mixerSnapPause;

		[SerializeField]
		private SnapshotSettings m_mixerSnapCutscene;

		[SerializeField]
		private SnapshotSettings m_mixerSnapBattle;

		[SerializeField]
		private SnapshotSettings m_mixerSnapInterrogation;

		[SerializeField]
		private SnapshotSettings m_mixerSnapLoading;
		[SerializeField]
		private SnapshotSettings m_mixerSnapMap;
		[SerializeField]
		private SnapshotSettings m_mixerSnapShop;

		private AudioMixerUpdateMode m_mixerUpdateMode;

		/// <summary>
		/// The top entry is the snapshot the mixer was last sent to. Entries can repeat, because a
		/// push does not check for duplicates.
		/// </summary>
		private Stack<SnapshotSettings> m_mixerSnapshotStack = new Stack<SnapshotSettings>();

		private Fabric.Component m_dialogueComponent;

		[SerializeField]
		private ReverbSettings m_defaultReverbSettings;

		[SerializeField]
		private VolumeSettings m_defaultVolumeSettings;

		/// <summary>
		/// Holds the last volumes read from or written to the mixer, so the getters don't need to
		/// query the mixer.
		/// </summary>
		private VolumeSettings m_currentVolumeSettings = new VolumeSettings();

		public bool sndDialoguePlaying
		{
			// False until InitDialogComponentCoroutine has found the component, and whenever that
			// component reports that it is inactive.
			get { return m_dialogueComponent != null ? m_dialogueComponent._isComponentActive : false; }
		}

		public float MasterVolume
		{
			get
			{
				return m_currentVolumeSettings.master;
			}
			set
			{
				m_currentVolumeSettings.master = value;
				// The cache and the exposed mixer parameter are written together, so the getter
				// returns what the mixer was given.
				m_masterMixer.SetFloat("m_masterVol", value);
			}
		}
		public float SFXVolume
		{
			get
			{
				return m_currentVolumeSettings.SFX;
			}
			set
			{
				m_currentVolumeSettings.SFX = value;
				m_masterMixer.SetFloat("m_sfxVol", value);
			}
		}
		public float MusicVolume
		{
			get
			{
				return m_currentVolumeSettings.music;
			}
			set
			{
				m_currentVolumeSettings.music = value;
				m_masterMixer.SetFloat("m_musicVol", value);
			}
		}
		public float VOVolume
		{
			get
			{
				return m_currentVolumeSettings.VO;
			}
			set
			{
				m_currentVolumeSettings.VO = value;
				m_masterMixer.SetFloat("m_voVol", value);
			}
		}

		public float DefaultMasterVolumeDB
		{
			get
			{
				return m_defaultVolumeSettings.master;
			}
		}
		public float DefaultSFXVolumeDB
		{
			get
			{
				return m_defaultVolumeSettings.SFX;
			}
		}
		public float DefaultMusicVolumeDB
		{
			get
			{
				return m_defaultVolumeSettings.music;
			}
		}
		public float DefaultVOVolumeDB
		{
			get
			{
				return m_defaultVolumeSettings.VO;
			}
		}
		/// <summary>
		/// -80 dB is the bottom of a Unity mixer volume fader's range.
		/// </summary>
		public float DefaultMinVolumeDB
		{
			get
			{
				return -80.0f;
			}
		}
		protected override void Start()
		{
			base.Start();

			// -1 selects the snapshot's own defaultTransitionTime.
			PushMixerSnapshot(MixerSnapshotType.Default, -1.0f);

			StartCoroutine( InitDialogComponentCoroutine() );

			// Unscaled time keeps snapshot transitions running while Time.timeScale is 0, for
			// example while the game is paused.
			m_masterMixer.updateMode = AudioMixerUpdateMode.UnscaledTime;
			// Reads the mixer's current volume parameters into the cache, so the properties start
			// from the mixer's own values.
			InitVolumeSettings();
			ApplyDefaultReverbSettings();
		}

		private System.Collections.IEnumerator InitDialogComponentCoroutine()
		{
			// Polls once per frame until Fabric reports that it is initialised, then takes the
			// Fabric.Component on the FabricManager's GameObject.
			while( !Fabric.FabricManager.IsInitialised() )
			{
				yield return null;
			}

			m_dialogueComponent = Fabric.FabricManager.Instance.GetComponent<Fabric.Component>();
		}

		/// <summary>
		/// Any negative transTime means the snapshot's defaultTransitionTime. For example, Battle
		/// with transTime -1 and defaultTransitionTime 0.5 blends over 0.5 seconds, while 0
		/// switches at once. Unknown types fall back to the Default settings.
		/// </summary>
		public void PushMixerSnapshot(MixerSnapshotType snapshotType, float transTime = -1.0f)
		{
			Debug.LogWarning("[AUDIO] PushMixerSnapshot, count before: " + m_mixerSnapshotStack.Count + ", type: " + snapshotType);

			SnapshotSettings snapshotSettings;
			switch(snapshotType)
			{
			case MixerSnapshotType.Default:
				snapshotSettings = m_mixerSnapDefault;
				break;
			case MixerSnapshotType.Pause:
				snapshotSettings = m_mixerSnapPause;
				break;
			case MixerSnapshotType.Cutscene:
				snapshotSettings = m_mixerSnapCutscene;
				break;
			case MixerSnapshotType.Battle:
				snapshotSettings = m_mixerSnapBattle;
				break;
			case MixerSnapshotType.Interrogation:
				snapshotSettings = m_mixerSnapInterrogation;
				break;
			case MixerSnapshotType.Loading:
				snapshotSettings = m_mixerSnapLoading;
				break;
			case MixerSnapshotType.Map:
				snapshotSettings = m_mixerSnapMap;
				break;
			case MixerSnapshotType.Shop:
				snapshotSettings = m_mixerSnapShop;
				break;
			default:
				snapshotSettings = m_mixerSnapDefault;
				break;
			}
			snapshotSettings.snapshot.TransitionTo(transTime < 0.0f ? snapshotSettings.defaultTransitionTime : transTime);
			m_mixerSnapshotStack.Push(snapshotSettings);
		}

		public void PopMixerSnapshot()
		{
			// On an empty stack nothing is popped; only the log runs.
			if (m_mixerSnapshotStack.Count > 0)
			{
				m_mixerSnapshotStack.Pop();

				// Popping the last entry leaves nothing for Peek, which then throws. The catch
				// absorbs that, and the mixer stays on the snapshot it was already in.
				try
				{
					SnapshotSettings snapshotSettings = m_mixerSnapshotStack.Peek();
					// Going back to the previous snapshot always uses its default time, not the
					// time it was pushed with.
					snapshotSettings.snapshot.TransitionTo(snapshotSettings.defaultTransitionTime);
				}
				catch
				{
					// beware the stack emptying issue...
				}
			}
			Debug.LogWarning("[AUDIO] PopMixerSnapshot done, count now: " + m_mixerSnapshotStack.Count);
		}

		public void ApplyDefaultReverbSettings()
		{
			SetReverbSettings(m_defaultReverbSettings);
		}

		/// <summary>
		/// Writes each reverb field to its exposed mixer parameter. No cache is kept, so these
		/// values can't be read back from this class.
		/// </summary>
		public void SetReverbSettings(ReverbSettings settings)
		{
			m_masterMixer.SetFloat("m_fxRvbRoom",			settings.room);
			m_masterMixer.SetFloat("m_fxRvbRoomHF",		settings.roomHF);
			m_masterMixer.SetFloat("m_fxRvbDecayTime",	settings.decayTime);
			m_masterMixer.SetFloat("m_fxRvbDecayHF",		settings.decayHF);
			m_masterMixer.SetFloat("m_fxRvbReflections",	settings.reflections);
			m_masterMixer.SetFloat("m_fxRvbReflectDelay",	settings.reflectDelay);
			m_masterMixer.SetFloat("m_fxRvbReverb",		settings.reverb);
			m_masterMixer.SetFloat("m_fxRvbReverbDelay",	settings.reverbDelay);
			m_masterMixer.SetFloat("m_fxRvbHFRef",		settings.HFRef);
			m_masterMixer.SetFloat("m_fxRvbRoomLF",		settings.roomLF);
			m_masterMixer.SetFloat("m_fxRvbLFRef",		settings.LFRef);
		}

		public void InitVolumeSettings()
		{
			m_masterMixer.GetFloat("m_masterVol", out m_currentVolumeSettings.master);
			m_masterMixer.GetFloat("m_sfxVol", out m_currentVolumeSettings.SFX);
			m_masterMixer.GetFloat("m_musicVol", out m_currentVolumeSettings.music);
			m_masterMixer.GetFloat("m_voVol", out m_currentVolumeSettings.VO);
		}

		/// <summary>
		/// Inspector-editable pairing of a snapshot with the blend time used when no time is given
		/// or when popping back to it.
		/// </summary>
		[System.Serializable]
		internal class SnapshotSettings
		{
			public MixerSnapshotType snapshotType;
			public AudioMixerSnapshot snapshot;
			public float defaultTransitionTime = 0.5f;
		}
	}
}
