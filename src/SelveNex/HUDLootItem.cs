/*
 * Fills one HUD entry with a single reward: `SetReward` picks a setter by reward type, and each
 * setter sets the localized title, an icon and a tag, then fires the animator trigger for that
 * kind of reward. `m_animator` is fetched in `Awake`, so every setter relies on `Awake` having run
 * first. The setters overwrite the same title, icon and tag fields on each call. Only the unlock
 * paths touch the background tint, so a later non-unlock reward keeps the earlier color.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections.Generic;


namespace Sellaren.SelveNex
{
	public class HUDLootItem : MonoBehaviour
	{
		[SerializeField] private Image m_icon;
		[SerializeField] private Image m_characterIcon;
		[SerializeField] private Localizable m_title;
		[SerializeField] private TextMeshProUGUI m_genericTag;
		[SerializeField] private Localizable m_itemTag;
		[SerializeField] private Localizable m_abilityTag;

		[SerializeField] private Color m_marcelineColor;
		[SerializeField] private Sprite m_marcelineUnlockIcon;

		[SerializeField] private Color m_BMOColor;
		[SerializeField] private Sprite m_BMOUnlockIcon;


		/// <summary>
		/// Recolored only by the two unlock methods, each Image in the list getting the same color.
		/// </summary>
		[SerializeField] private List<Image> m_backgroundsToTint;

		[SerializeField] private Sprite m_finnAbilityIcon;
		[SerializeField] private Sprite m_jakeAbilityIcon;
		[SerializeField] private Sprite m_marcelineAbilityIcon;
		[SerializeField] private Sprite m_BMOAbilityIcon;
		[SerializeField] private Sprite m_doshIcon;
		[SerializeField] private Sprite m_APIcon;
		[SerializeField] private string m_doshText = "TID_Reward_Dosh";
		[SerializeField] private string m_apText = "TID_Reward_Energy";
		[SerializeField] private string m_itemText = "TID_Reward_Item";
		[SerializeField] private string m_abilityText = "TID_Reward_Ability";
		[SerializeField] private string m_heroText = "TID_Reward_Hero";


		private Animator m_animator;
		/// <summary>
		/// Hashed once per instance so `SetTrigger` takes an int instead of hashing the string on
		/// every call.
		/// </summary>
		int m_animShowDoshID = Animator.StringToHash("ShowDosh");
		int m_animShowItemID = Animator.StringToHash("ShowItem");
		int m_animShowCharacterID = Animator.StringToHash("ShowCharacter");
		int m_animShowAbilityID = Animator.StringToHash("ShowAbility");
		int m_animShowAPIncreaseID = Animator.StringToHash("ShowAPIncrease");


		void Awake()
		{
			m_animator = GetComponent<Animator>();
		}


		public void SetDoshReward(int doshAmount)
		{
			m_title.SetID(m_doshText);
			m_title.Translate();
			// The amount is shown as a raw number, so 250 shows as "250" with no formatting.
			m_genericTag.text = doshAmount.ToString();
			m_icon.sprite = m_doshIcon;
			m_animator.SetTrigger(m_animShowDoshID);
		}


		public void SetAPReward(int APAmount)
		{
			m_title.SetID(m_apText);
			m_title.Translate();
			m_genericTag.text = APAmount.ToString();
			m_icon.sprite = m_APIcon;
			m_animator.SetTrigger(m_animShowAPIncreaseID);
		}

		public void SetItemReward( ItemReward itemToGet)
		{
			SetItemReward(itemToGet.type, itemToGet.amount);
		}

		void SetItemReward(ATItemsManager.ItemsList itemType, int amount)
		{
			m_title.SetID(m_itemText);
			m_title.Translate();
			// The enum value is cast to int to look up the item info.
			ATInventoryItem itemInfo = Singleton<ATItemsManager>.Instance.GetItemInfo((int)itemType);
			// The localization ID is built from the item's title plus " X" and the count, so an
			// amount of 3 appends " X3". Unlike the title, this tag gets no `Translate` call here.
			m_itemTag.SetID(itemInfo.title+" X"+amount);
			m_icon.sprite = itemInfo.icon;
			m_animator.SetTrigger(m_animShowItemID);
		}


		public void SetReward(Reward reward)
		{
			switch (reward.type) 
			{
				case RewardType.Money:
				{
					SetDoshReward(reward.GetDosh());
					break;
				}
				case RewardType.APBarIncrease:
				{
					SetAPReward(reward.GetAP());
					break;
				}
				case RewardType.Item:
				{
					// Reads the item type and count straight from the reward's `itemValue` and
					// `intValue`.
					SetItemReward(reward.itemValue, reward.intValue);
					break;
				}
				case RewardType.Achievement:
				{
					// Achievement rewards change no field and fire no trigger, so the entry keeps
					// whatever it showed before.
					break;
				}
				case RewardType.Ability:
				{
					ShowAbility(reward.GetPlayerType(), reward.abilityValue);
					break;
				}
				case RewardType.PlayerUnlock:
				{
					// Any player type other than BMO, Finn and Jake included, takes the Marceline
					// unlock branch.
					if (reward.GetPlayerType() == ATPlayerPawn.PlayerType.BMO)
					{
						ShowBMOUnlocked();
					}
					else
					{
						ShowMarcelineUnlocked();
					}
					break;
				}
			} // switch(reward.type)
		}


		/// <summary>
		/// Maps Ability1, Ability2 and Ability3 to 0, 1 and 2. Any other value also returns 0, the
		/// same as Ability1.
		/// </summary>
		int AbilityToIndex(UpgradeType type)
		{
			switch( type ) 
			{
				case UpgradeType.Ability1: return 0;
				case UpgradeType.Ability2: return 1;
				case UpgradeType.Ability3: return 2;
			}
			return 0;
		}


		void ShowAbility(ATPlayerPawn.PlayerType playerType, UpgradeType ability)
		{
			m_title.SetID(m_abilityText);
			m_title.Translate();
			IBattlePawn pawn = SelveNexGame.ATInstance.party.GetMember(playerType);
			// If the player is not in the party, only the title changes and no animation is
			// triggered.
			if (pawn != null)
			{
				m_characterIcon.sprite = GetPortraitImage(playerType);
				int index = AbilityToIndex(ability);
				// The index from `AbilityToIndex` picks the pawn's special ability, so that array
				// needs at least index+1 entries.
				m_abilityTag.SetID(pawn.battleActions.specialAbilities[index].name);
				m_icon.sprite = Singleton<TrainingAbilities>.Instance.GetAbilityIcon(playerType, index);
				m_animator.SetTrigger(m_animShowAbilityID);
			}
		}


		Sprite GetPortraitImage(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn: return m_finnAbilityIcon;
				case ATPlayerPawn.PlayerType.Jake: return m_jakeAbilityIcon;
				case ATPlayerPawn.PlayerType.Marceline: return m_marcelineAbilityIcon;
				case ATPlayerPawn.PlayerType.BMO: return m_BMOAbilityIcon;
			}
			// A player type outside the four cases falls back to the Finn portrait.
			return m_finnAbilityIcon;
		}


		void ShowBMOUnlocked()
		{
			m_title.SetID(m_heroText);
			m_title.Translate();
			m_icon.sprite = m_BMOUnlockIcon;
			for (int i=0;i<m_backgroundsToTint.Count;++i)
			{
				m_backgroundsToTint[i].color = m_BMOColor;
			}
			m_animator.SetTrigger(m_animShowCharacterID);
		}


		void ShowMarcelineUnlocked()
		{
			m_title.SetID(m_heroText);
			m_title.Translate();
			m_icon.sprite = m_marcelineUnlockIcon;
			for (int i=0;i<m_backgroundsToTint.Count;++i)
			{
				m_backgroundsToTint[i].color = m_marcelineColor;
			}
			m_animator.SetTrigger(m_animShowCharacterID);
		}
	}
}
