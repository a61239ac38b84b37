/*
 * Loads lip-sync data for a dialog clip when it starts playing and drives a LipSync component on
 * the playing instance's parent object with it. The asset is looked up in Resources under a fixed
 * folder plus the clip reference, only once a language index is set. If that lookup yields nothing
 * it is tried once more through the default language. A failed Resources lookup sets a flag that
 * stops later plays from trying again. Stops halt the lip-sync animation, while forced stops,
 * component stops, scene loads while playing, and Destroy unload the asset so the next play
 * reloads it. Awake subscribes to scene loads and Destroy unsubscribes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Fabric;
using RogoDigital.Lipsync;

namespace Sellaren {
    public class LipSyncDialogAudioComponent : DialogAudioComponent {
        #region Fields

        /// <summary>
        /// Folder prefix for every lookup; the clip reference is appended with ".asset" removed and
        /// backslashes turned into forward slashes.
        /// </summary>
        private static string lipSyncResourcesPath = "Audio/LipSyncData/ENG";
        [SerializeField]
        protected LipSyncData m_lipSyncData;
        private RogoDigital.Lipsync.LipSync m_lipSyncComponentRef;
        /// <summary>
        /// Starts true and becomes false after a failed Resources lookup; nothing resets it, so
        /// from then on PlayInternal skips loading.
        /// </summary>
        private bool m_thisIsLipSyncData = true;

        #endregion

        public override void Destroy() {
            SceneManager.sceneLoaded -= HandleSceneLoaded;
            UnloadLipSyncData();

            base.Destroy();
        }

        private void Awake() {
            SceneManager.sceneLoaded += HandleSceneLoaded;
        }

        private void HandleSceneLoaded(Scene scene, LoadSceneMode mode) {
            // A scene change while this component is not stopped drops both the lip-sync asset and
            // the audio.
            if (CurrentState != AudioComponentState.Stopped) {
                UnloadLipSyncData();
                UnLoad();
            }
        }

        // Use this to catch starting of audio manually.
        public override void PlayInternal(ComponentInstance zComponentInstance, float target, float curve, bool dontPlayComponents) {
            // Loading happens only when no asset is held and no earlier Resources lookup has
            // failed.
            if (m_lipSyncData == null && m_thisIsLipSyncData == true) {
                LoadLipSyncData();
            }
            base.PlayInternal(zComponentInstance, target, curve, dontPlayComponents);
            // Uses UnityEngine.Object's bool conversion, so it is false when nothing was loaded or
            // the asset was destroyed.
            if (m_lipSyncData) {
                // The reference is kept so that the stop paths can halt the same LipSync component
                // later.
                m_lipSyncComponentRef = zComponentInstance._parentGameObject.GetComponent<LipSync>();
                if (m_lipSyncComponentRef != null) {
                    m_lipSyncComponentRef.Play(m_lipSyncData);
                }
            }
        }

        private void LoadLipSyncData() {
            int zLanguageIndex = FabricManager.Instance.GetLanguageIndex();
            //early out if our language is set up before our AudioInit sets up current language
            if (zLanguageIndex < 0) {
                return;
            }
            LanguageProperties zLanguage = FabricManager.Instance.GetLanguagePropertiesByIndex(zLanguageIndex);

            // The second branch retries through the default language only when the current one
            // left the data null, and only if the default index is non-negative.
            if (m_lipSyncData == null && zLanguage != null) {
                LoadLanguageLipSyncData(zLanguage);

                if (m_lipSyncData == null) {
                    if (FabricManager.Instance._defaultLanguage >= 0) {
                        zLanguage = FabricManager.Instance.GetLanguagePropertiesByIndex(FabricManager.Instance._defaultLanguage);
                        if (zLanguage != null) {
                            LoadLanguageLipSyncData(zLanguage);
                        }
                    }
                }
            }

        }

        protected void LoadLanguageLipSyncData(LanguageProperties language) {
            // Example: AudioClipReference "Intro\Line01.asset" becomes
            // "Audio/LipSyncData/ENG/Intro/Line01", the extensionless path form that
            // Resources.Load expects.
            string zLipSyncDataPath = lipSyncResourcesPath + "/" + AudioClipReference.Replace(".asset", string.Empty);
            zLipSyncDataPath = zLipSyncDataPath.Replace(@"\", @"/");

            // Other load sources leave the data null without clearing the flag, so every play
            // calls the loader again.
            if (_dialogAudioLoadedFrom == DialogAudioLoadedFrom.Resources) {
                m_lipSyncData = Resources.Load(zLipSyncDataPath) as LipSyncData;
                if (m_lipSyncData == null) {
                    Debug.LogError("!!!!!!! LipSyncDialogAudioComponent::LoadLanguageLipSyncData im trying to load data that is not lipsync data as lipsync data\n\t->\t"
                        + this.name + ": " + this.AudioClipReference + " lipsync data not found", this);

                    m_thisIsLipSyncData = false;
                }
            }
        }

        /// <summary>
        /// Called within Stop() on an audio component.
        /// </summary>
        /// <param name="target">The volume amount we are trying to get to over time;</param>
        /// <param name="curve">The curve along which the volume changes.</param>
        public override void StopInternal(bool stopInstances, bool forceStop, float target, float curve, double scheduleEnd = 0) {
            base.StopInternal(stopInstances, forceStop, target, curve, scheduleEnd);
            if (m_lipSyncComponentRef != null) {
                m_lipSyncComponentRef.Stop(autoClear: false);
            }
            // A non-forced stop keeps the asset so that the next play can reuse it without
            // reloading.
            if (forceStop == true) {
                UnloadLipSyncData();
            }
        }

        protected override void StopAudioComponent(bool notifyParent) {
            // Passes true whatever notifyParent holds.
            base.StopAudioComponent(true);
            if (m_lipSyncComponentRef != null) {
                m_lipSyncComponentRef.Stop(autoClear: false);
            }
            UnloadLipSyncData();
        }

        private void UnloadLipSyncData() {
            Resources.UnloadAsset(m_lipSyncData);
            // Clearing the field makes the null check in PlayInternal load the asset again on the
            // next play.
            m_lipSyncData = null;
        }
    }
}
