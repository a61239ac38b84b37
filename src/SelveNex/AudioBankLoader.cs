using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Loads and unloads audio banks through Fabric, counting requests, so a bank that several
	/// objects share is loaded by the first request and unloaded only when the last one has
	/// unloaded it.
	/// </summary>
	public class AudioBankLoader : Singleton<AudioBankLoader>
	{
		private Dictionary<string, int> m_loadedBanks = new Dictionary<string, int>();

		/// <summary>
		/// onLoaded runs once the bank is loaded (at once when it already was); onFailed runs
		/// instead when Fabric is not ready.
		/// </summary>
		public void LoadBank(AudioBankLoaderItem bank, System.Action onLoaded, System.Action onFailed)
		{
			if (!Fabric.FabricManager.IsInitialised())
			{
				Debug.LogError("AudioBankLoader::LoadBank - Fabric is not ready, can't load " + bank.prefabToLoad);
				if (onFailed != null)
				{
					onFailed();
				}
				return;
			}

			string key = GetUnloadPath(bank);
			int count;
			if (m_loadedBanks.TryGetValue(key, out count))
			{
				m_loadedBanks[key] = count + 1;
			}
			else
			{
				Fabric.FabricManager.Instance.LoadAsset(bank.prefabPath + "/" + bank.prefabToLoad, GetDestinationPath(bank));
				m_loadedBanks.Add(key, 1);
			}

			if (onLoaded != null)
			{
				onLoaded();
			}
		}

		/// <summary>
		/// Unloading a bank that is not loaded does nothing.
		/// </summary>
		public void UnloadBank(AudioBankLoaderItem bank)
		{
			string key = GetUnloadPath(bank);
			int count;
			if (!m_loadedBanks.TryGetValue(key, out count))
			{
				return;
			}

			if (count > 1)
			{
				m_loadedBanks[key] = count - 1;
			}
			else
			{
				m_loadedBanks.Remove(key);
				Fabric.FabricManager.Instance.UnloadAsset(key, false);
			}
		}

		/// <summary>
		/// The serialized path uses an underscore where Fabric's hierarchy separator is a pipe.
		/// </summary>
		private static string GetDestinationPath(AudioBankLoaderItem bank)
		{
			return bank.destinationPath.Replace("Audio Manager_dynamic", "Audio Manager|dynamic");
		}

		/// <summary>
		/// Fabric unloads an asset by its destination path plus prefab name.
		/// </summary>
		private static string GetUnloadPath(AudioBankLoaderItem bank)
		{
			return GetDestinationPath(bank) + "|" + bank.prefabToLoad;
		}
	}
}
