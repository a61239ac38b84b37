// Stand-in for Fabric's FabricManager: the audio manager singleton; keeps the language table, the listener and which audio prefabs are loaded; no sound.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class FabricManager : MonoBehaviour
    {
        private static FabricManager s_instance;

        public int _defaultLanguage = -1;

        /// <summary>
        /// Index into _languageProperties of the language in use; -1 while none is set.
        /// </summary>
        public int _currentLanguage = -1;

        public List<LanguageProperties> _languageProperties = new List<LanguageProperties>();

        public AudioListener _audioListener;

        /// <summary>
        /// What LoadAsset loaded and UnloadAsset has not yet unloaded: "destinationPath|prefabName",
        /// the form UnloadAsset is given.
        /// </summary>
        public List<string> loadedAssets = new List<string>();

        /// <summary>
        /// The FabricManager in the scene; one is made on a new GameObject when there is none.
        /// </summary>
        public static FabricManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = UnityEngine.Object.FindObjectOfType<FabricManager>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject("FabricManager").AddComponent<FabricManager>();
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// The stand-in is ready as soon as it exists, so this makes it when needed and says true.
        /// </summary>
        public static bool IsInitialised()
        {
            return Instance != null;
        }

        public int GetLanguageIndex()
        {
            return _currentLanguage;
        }

        public LanguageProperties GetLanguagePropertiesByIndex(int index)
        {
            if (index < 0 || index >= _languageProperties.Count)
            {
                return null;
            }
            return _languageProperties[index];
        }

        /// <summary>
        /// assetPath is "prefabPath/prefabName"; the asset is recorded as "destinationPath|prefabName".
        /// </summary>
        public void LoadAsset(string assetPath, string destinationPath)
        {
            string prefabName = assetPath.Substring(assetPath.LastIndexOf('/') + 1);
            loadedAssets.Add(destinationPath + "|" + prefabName);
        }

        /// <summary>
        /// path is "destinationPath|prefabName", as LoadAsset recorded it; unloadUnused is not used.
        /// </summary>
        public void UnloadAsset(string path, bool unloadUnused)
        {
            loadedAssets.Remove(path);
        }
    }
}
