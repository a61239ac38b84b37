using System.Collections.Generic;
using UnityEngine;
using MyBox;

namespace Sellaren.SelveNex {
	/// <summary>
	/// Keeps one stack of zones per character index, outermost first; only the current list drives
	/// active zones and reverb.
	/// </summary>
	public class AudioEnvironmentZoneManager : Singleton<AudioEnvironmentZoneManager> {
		private Dictionary<int, List<AudioEnvironmentZone>> m_zoneLists = new Dictionary<int, List<AudioEnvironmentZone>>();
		private List<AudioEnvironmentZone> m_currentList = new List<AudioEnvironmentZone>();

		public void CreateNewList(int index) {
			// Dictionary.Add throws if the index already has a list.
			m_zoneLists.Add(index, new List<AudioEnvironmentZone>());
		}

		/// <summary>
		/// Switches which character's zones are audible and changes only zones that differ between
		/// the old and new stacks. An unknown index does nothing.
		/// </summary>
		public void SetCurrentList(int index) {
			List<AudioEnvironmentZone> newList;
			if (m_zoneLists.TryGetValue(index, out newList)) {
				if (newList.Count == 0) {
					//new list is empty, deactivate everything currently active
					if (m_currentList.Count != 0) {
						int zCurrentCount = m_currentList.Count;
						for (int i = 0; i < zCurrentCount; i++) {
							m_currentList[i].DeactivateZone();
						}
					}
					//set default settings
					Singleton<MixSystemController>.Instance.ApplyDefaultReverbSettings();
				} else if (newList.Count < m_currentList.Count) {
					int zNewListCount = newList.Count;
					//new list has fewer zones, see if there are any zones in current list that are the same as new list
					//if there are, keep those active, and deactivate everything else
					//if there aren't any, deactivate all old zones, activate all new zones, and set reverb settings of last new zone
					bool zLastNewZoneIsInCurrentList = false;
					// Walks from the innermost zone outward and stops at the first depth where
					// both stacks hold the same zone, since the zones outside it are shared.
					for (int i = m_currentList.Count - 1; i >= 0; i--) {
						if (i < zNewListCount) {
							if (m_currentList[i] == newList[i]) {
								zLastNewZoneIsInCurrentList = true;
								//activate the new zones inside the shared one and set reverb settings of the innermost new zone
								for (int j = i + 1; j < zNewListCount; j++) {
									newList[j].ActivateZone();
								}
								Singleton<MixSystemController>.Instance.SetReverbSettings(newList[zNewListCount - 1].ReverbSettings);
								break;
							} else {
								m_currentList[i].DeactivateZone();
							}

						} else {
							m_currentList[i].DeactivateZone();
						}
					}

					//current list and new list are completely different, update things
					if (!zLastNewZoneIsInCurrentList) {
						for (int i = 0; i < zNewListCount; i++) {
							newList[i].ActivateZone();
						}
						// Innermost zone of the new stack sets the reverb.
						Singleton<MixSystemController>.Instance.SetReverbSettings(newList[zNewListCount - 1].ReverbSettings);
					}
				} else if (newList.Count > m_currentList.Count) {
					//new list has more zones
					//activate all zones in new list that are beyond the end of the old list
					//then set reverb settings of the innermost zone of the new list
					int zCurrentListCount = m_currentList.Count;
					// Zones past the old stack's length are always activated; the walk stops where
					// the two stacks overlap.
					for (int i = newList.Count - 1; i >= 0; i--) {
						if (i >= zCurrentListCount) {
							newList[i].ActivateZone();
						} else {
							if (m_currentList[i] == newList[i]) {
								//this is the point where current zone and new list overlap, don't bother updating zones
								break;
							}
							m_currentList[i].DeactivateZone();
							newList[i].ActivateZone();
						}
					}
					//update reverb settings 
					Singleton<MixSystemController>.Instance.SetReverbSettings(newList[newList.Count - 1].ReverbSettings);
				} else {
					//new and current lists have same amount of zones
					int zCurrentListCount = m_currentList.Count;
					// Compares depth by depth and swaps only the zones that differ.
					for (int i = newList.Count - 1; i >= 0; i--) {
						if (m_currentList[i] != newList[i]) {
							m_currentList[i].DeactivateZone();
							newList[i].ActivateZone();
						}
					}
					//update reverb settings 
					Singleton<MixSystemController>.Instance.SetReverbSettings(newList[zCurrentListCount - 1].ReverbSettings);
				}

				//point current list to new one
				m_currentList = m_zoneLists[index];
			}
		}

		public void AddZoneToList(int index, AudioEnvironmentZone zone) {
			if (!m_zoneLists.ContainsKey(index)) {
				CreateNewList(index);
			}

			m_zoneLists[index].Add(zone);

			//if this is the current list, activate zone
			if (m_zoneLists[index] == m_currentList) {
				zone.ActivateZone();
				Singleton<MixSystemController>.Instance.SetReverbSettings(zone.ReverbSettings);
			}
		}

		public void RemoveZoneFromList(int index, AudioEnvironmentZone zone) {
			// Throws if the index has no list yet.
			var zEntry = m_zoneLists[index];
			if (zEntry.Count == 0) {
				Debug.LogWarning("Trying to remove " + zone + " from entry " + index + " but list contains no zones", zone);
				return;
			}
			AudioEnvironmentZone currentZone = zEntry[zEntry.Count - 1];
			bool zCurrentListMatchesEntry = (zEntry == m_currentList);
			//if this is the last zone in our list, remove it
			if (currentZone == zone) {
				zEntry.RemoveAt(zEntry.Count - 1);
				if (zCurrentListMatchesEntry) {
					currentZone.DeactivateZone();
				}
				//we just removed our last zone, so our reverb settings will need to be adjusted
				//check to see whether we're still in another audio zone
				bool listIsNotEmpty = (zEntry.Count > 0);
				if (listIsNotEmpty) {
					//loop over list until we find a zone our character is still inside
					while (listIsNotEmpty) {
						//grab new current zone
						currentZone = zEntry[zEntry.Count - 1];
						if (currentZone.IsCharacterInside(index)) {
							//still inside another zone. 
							if (zCurrentListMatchesEntry) {
								Singleton<MixSystemController>.Instance.SetReverbSettings(currentZone.ReverbSettings);
							}
							break;
						} else {
							//aren't inside this zone, remove it from the list, and continue looping
							zEntry.RemoveAt(zEntry.Count - 1);
							if (zCurrentListMatchesEntry) {
								currentZone.DeactivateZone();
							}
						}
						listIsNotEmpty = (zEntry.Count > 0);
					}
					//if list is empty at this point, that means character is no longer in any zones, so reset to default
					if (!listIsNotEmpty && zCurrentListMatchesEntry) {
						Singleton<MixSystemController>.Instance.ApplyDefaultReverbSettings();
					}
				} else if (zCurrentListMatchesEntry) {
					Singleton<MixSystemController>.Instance.ApplyDefaultReverbSettings();
				}
			}
		}

		public void ClearZoneList(int index) {
			if (!m_zoneLists.ContainsKey(index)) {
				return;
			}
			var zEntry = m_zoneLists[index];

			if (zEntry.Count == 0) {
				return;
			}

			bool zCurrentListMatchesEntry = (zEntry == m_currentList);
			if (zCurrentListMatchesEntry) {
				// For the current list every zone is deactivated and the default reverb applied;
				// otherwise the zones are only told to forget the character.
				AudioEnvironmentZone currentZone = zEntry[zEntry.Count - 1];
				zEntry.RemoveAt(zEntry.Count - 1);
				currentZone.DeactivateZone();
				// False stops the zone from calling back into this manager while the list is being
				// changed.
				currentZone.RemoveCharacterFromZone(index, removeZoneFromCharacterList: false);

				while (zEntry.Count > 0) {
					currentZone = zEntry[zEntry.Count - 1];
					zEntry.RemoveAt(zEntry.Count - 1);
					currentZone.DeactivateZone();
					currentZone.RemoveCharacterFromZone(index, removeZoneFromCharacterList: false);
				}
				Singleton<MixSystemController>.Instance.ApplyDefaultReverbSettings();
			} else {
				int count = m_zoneLists[index].Count;
				for (int i = 0; i < count; i++) {
					m_zoneLists[index][i].RemoveCharacterFromZone(index, removeZoneFromCharacterList: false);
				}
				m_zoneLists[index].Clear();
			}
		}

		public void CleanLists() {
			m_zoneLists.Clear();
		}
	}
}
