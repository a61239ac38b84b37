/*
 * Serializable records for saved player data: key/int pairs, item counts, quest progress
 * snapshots, object and material-group states, pirate lookout chest states, and quest rewards.
 * QuestProgress and PirateLookoutSave turn live game objects into plain fields that can be
 * serialized. Reward carries several value fields, and its type decides which of them applies.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren
{
	namespace SelveNex
	{
		// ----------------------------------------------------------------------------
		// KeyValue
		// ----------------------------------------------------------------------------

		[System.Serializable]
		public struct KeyValue
		{
			public string	key;
			public int		value;

			public KeyValue(string key, int value)
			{
				this.key = key;
				this.value = value;
			}

			public bool isTrue
			{
				// Any non-zero value counts as true, for example 2 or -1.
				get { return value != 0; }
			}
		}

		// ----------------------------------------------------------------------------

		[System.Serializable]
		public class ItemValue
		{
			public int	key;
			public int	value;
			
			public ItemValue(int key, int value)
			{
				this.key = key;
				this.value = value;
			}
		}

		// ----------------------------------------------------------------------------

		[System.Serializable]
		public class QuestProgress
		{
			public string		questID;
			public string		objective;
			public int			value;
			public Vector3		startPosition;
			public bool			hasBeenStarted;
			public bool			sideQuestActive;

			public QuestProgress(string questID, Quest.Progress progress)
			{
				this.questID = questID;
				// A null objective is stored as an empty string, so the saved field always holds a
				// string.
				if ( progress.objective != null ) { 
					this.objective = progress.objective.nameID;
				}
				else {
					this.objective = string.Empty;
				}
				this.value = progress.value;
				this.startPosition = progress.startPosition;
				this.hasBeenStarted = progress.hasBeenStarted;
				this.sideQuestActive = progress.sideQuestActive;
			}
		}

		[System.Serializable]
		public class SavedObjectState
		{
			public string objectID;
			public bool activationState;
			public Vector3 positionState;
			public Quaternion rotationState;
			/// <summary>
			/// The caller's list instance is stored as given, so later changes to that list also
			/// show up here.
			/// </summary>
			public List<bool> childsStates;

			public SavedObjectState(string objectID, bool activationState, Vector3 positionState, Quaternion rotationState, List<bool> childsStates)
			{
				this.objectID = objectID;
				this.activationState = activationState;
				this.positionState = positionState;
				this.rotationState = rotationState;
				this.childsStates = childsStates;
			}
		}

		[System.Serializable]
		public class MaterialGroupState
		{
			public string objectID;
			public bool activated;

			public MaterialGroupState(string objectID, bool activated)
			{
				this.objectID = objectID;
				this.activated = activated;
			}
		}

		[System.Serializable]
		public class PirateLookoutSave
		{
			public string objectID;
			public bool activationState;
			//Saving alive state instead of dead, since we want to initialize alive forcing the class constructor to set as false
			public List<bool> chestStates = new List<bool>();

			public PirateLookoutSave(string objectID, bool activationState)
			{
				this.objectID = objectID;
				this.activationState = activationState;

			}

			public void SetChestStates( List<LockedChest> lockedChests ) {

				// Entry i holds the alive state of lockedChests[i], so this mapping depends on the
				// chests staying in the same order.
				int numChests = lockedChests.Count;

				// A count mismatch rebuilds the list, for example 3 stored states and 5 chests
				// give 5 fresh entries, while equal counts are overwritten in place.
				if (chestStates.Count != numChests) {
					chestStates.Clear();

					for (int i = 0; i < numChests; i++) {
						chestStates.Add (lockedChests [i].IsAlive ());
					}
				}
				else{
					for (int i = 0; i < numChests; i++) {
						chestStates[i] = lockedChests[i].IsAlive();
					}
				}
			}
		}

		[System.Serializable]
		public struct Reward
		{
			/// <summary>
			/// Which of the value fields below applies depends on this type.
			/// </summary>
			public RewardType type;
			
			public string stringValue;
			public int intValue;
			public UpgradeType abilityValue;
			public ATItemsManager.ItemsList itemValue;
			public ATPlayerPawn.PlayerType playerType;

			public Reward(RewardType type,
			              string stringValue, 
			              int intValue, 
			              UpgradeType abilityValue, 
			              ATItemsManager.ItemsList itemValue,
			              ATPlayerPawn.PlayerType playerType)
			{
				this.type = type;
				this.stringValue = stringValue;
				this.intValue = intValue;
				this.abilityValue = abilityValue;
				this.itemValue = itemValue;
				this.playerType = playerType;
			}
			
			/// <summary>
			/// GetDosh and GetAP both return intValue, so a single reward carries only one of these
			/// amounts.
			/// </summary>
			public int GetDosh()
			{
				return intValue;
			}

			public int GetAP()
			{
				return intValue;
			}

			public ATPlayerPawn.PlayerType GetPlayerType()
			{
				return playerType;
			}

			public AbilitiesList GetAbilityToUnlock()
			{
				switch(abilityValue)
				{
				case UpgradeType.Ability1: return AbilitiesList.Ability1;
				case UpgradeType.Ability2: return AbilitiesList.Ability2;
				case UpgradeType.Ability3: return AbilitiesList.Ability3;
				}

				// Any other UpgradeType falls back to Ability1.
				return AbilitiesList.Ability1;
			}
		}
		
		[System.Serializable]
		public class ItemReward
		{
			public ATItemsManager.ItemsList type;
			public int amount;
		}
	}
}
