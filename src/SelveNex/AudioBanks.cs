/*
 * Ties a set of audio banks to this object's lifetime. Awake asks the AudioBankLoader singleton to
 * load each listed bank, and OnDestroy unloads the same list. If the loader is missing at either
 * point, only an error is logged and no bank is handled.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class AudioBanks : MonoBehaviour
    {
        [SerializeField]
        private AudioBankLoaderItem[] m_audioBanks;

        private void Awake()
        {
            AudioBankLoader bankLoader = Singleton<AudioBankLoader>.Instance;
            if (bankLoader != null)
                for (int i = 0, count = m_audioBanks.Length; i < count; ++i)
                {
                    bankLoader.LoadBank(m_audioBanks[i], null, null);
                }
            else
                Debug.LogError("AudioBanks::Awake - cant Awake properly because \"AudioBankLoader.Instance\" does not exist!");
        }

        private void OnDestroy()
        {
            AudioBankLoader bankLoader = Singleton<AudioBankLoader>.Instance;

            if (bankLoader != null)
                for (int i = 0, count = m_audioBanks.Length; i < count; ++i)
                {
                    bankLoader.UnloadBank(m_audioBanks[i]);
                }
            else
                Debug.LogError("AudioBanks::OnDestroy - cant destroy properly because \"AudioBankLoader.Instance\" does not exist!");
        }
        
    }
}
