/*
 * Owns the player's item inventory. Once player progress has loaded, Load reads every item asset
 * from Resources, registers the definitions and fills the in-memory collection from the saved
 * counts, seeding missing entries from the starting items. Afterwards AddItem and UseItem change
 * the collection and write the new total back into the save list, and AddItem also raises
 * OnItemReceived. Shops and items read the definitions and the two shop databases from here.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	/// <summary>
	/// Inspector pair giving the count an item starts with when the save has no entry for it.
	/// </summary>
	[System.Serializable]
	public class StartingInventoryItem
	{
		public ATItemsManager.ItemsList key;
		public int value;
	}

	public class ATItemsManager : Singleton<ATItemsManager>
	{
		public delegate void ItemReceivedHandler(int item, int amount);

		/// <summary>
		/// Item asset names are parsed into these members, and the member value becomes the item id
		/// stored in saves. Renaming a member breaks the matching asset, and inserting or
		/// reordering members shifts the ids of saved items.
		/// </summary>
		public enum ItemsList
		{
			Attack_BagOfSand,
			Attack_BreakableElectroGem,
			Attack_BreakableFireGem,
			Attack_BreakableIceGem,
			Attack_BreakableJinxGem,
			Attack_BreakableRighteousnessGem,
			Attack_BreakableSwiftGem,
			Attack_CanOfBunWhoopin,
			Attack_PocketSand,
			Attack_RottenFish,
			Attack_SoftSkin,
			Attack_TinOfSpecialOvercharge,
			Attack_UsedTissue,
			Cure_Boggled,
			Cure_FlipOut,
			Cure_Flumped,
			Cure_Freeze,
			Cure_Overheat,
			Cure_PooBrain,
			Cure_Shocked,
			Cure_Sleepy,
			Resist_ALL,
			Resist_Boggled,
			Resist_FlipOut,
			Resist_Flumped,
			Resist_Freeze,
			Resist_Overheat,
			Resist_PooBrain,
			Resist_Shocked,
			Resist_Sleepy,
			Defence_AllShieldOrb,
			Defence_AntiSkronkDust,
			Defence_AntiSkronkPebble,
			Defence_AntiSkronkStone,
			Defence_BigButterflyLotion,
			Defence_ButterflyLotion,
			Defence_ElectroShieldOrb,
			Defence_FireShieldOrb,
			Defence_IceShieldOrb,
			Defence_JinxShieldOrb,
			Defence_RighteousnessShieldOrb,
			Defence_ShieldOrb,
			Defence_SwiftShieldOrb,
			Healing_Apple,
			Healing_ApplePie,
			Healing_BigHeartVial,
			Healing_BigStickyBandage,
			Healing_BigStickyBandagePack,
			Healing_CyclopsTears,
			Healing_HeartSwitch,
			Healing_HeartVial,
			Healing_MegaApple,
			Healing_MegaApplePie,
			Healing_Muffin,
			Healing_MuffinStar,
			Healing_StickyBandage,
			Healing_XtremeMuffin,
			Special_Battery,
			Special_BigBattery,
			Special_DoubleTurns,
			Special_JamesBaxter,
			Special_MegaBattery,
			Special_MixUpPortal,
			Special_QuickSharpCordial,
			Special_ReversoDust,
			Special_SliceOfActionCake,
			Special_StankSpray,
			None
		}

		[SerializeField]
		private List<StartingInventoryItem> m_startingItems;
		private List<ItemValue> m_saveData;
		private List<ATInventoryItem> m_itemDefinitions = new List<ATInventoryItem>();
		private ATItemsCollection m_items = new ATItemsCollection();
		private ATItemShopStockChancesDB m_shopStockChances;
		private ATItemShopAmountsDB m_shopStockAmounts;
		//debug
		public bool testBunkEffects;

		public List<ATInventoryItem> itemDefinitions
		{
			get { return m_itemDefinitions; }
		}

		public ATItemShopStockChancesDB shopStockChances
		{
			get { return m_shopStockChances; }
		}

		public ATItemShopAmountsDB shopStockAmounts
		{
			get { return m_shopStockAmounts; }
		}

		public ATItemsCollection items
		{
			get { return m_items; }
		}

		public event ItemReceivedHandler OnItemReceived;

		protected override void Start()
		{
			base.Start();

			// Load needs the save list, so it runs now if progress is ready; otherwise it runs
			// once on the load event, whose handler unsubscribes itself.
			if (SelveNexGame.ATInstance.playerProgress.isLoaded)
			{
				Load();
			}
			else
			{
				SelveNexGame.ATInstance.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
		}

		private void OnPlayerProgressLoaded()
		{
			SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;

			Load();
		}

		public void Load()
		{
			m_items.CleanItems();
			ATInventoryItem[] itemsDB = UnityEngine.Resources.LoadAll<ATInventoryItem>("Items");
			m_shopStockChances = Resources.Load<ATItemShopStockChancesDB>("Shop/ATItemShopStockChancesDB");
			m_shopStockAmounts = Resources.Load<ATItemShopAmountsDB>("Shop/ATItemShopAmountsDB");

			// From here on, save entries are read and replaced through this list.
			m_saveData = SelveNexGame.ATInstance.playerProgress.items;

			for (int i = 0; i < itemsDB.Length; i++)
			{
				itemsDB[i].Init();

				m_itemDefinitions.Add(itemsDB[i]);

				int itemValue = 0;

				var itemSaveData = m_saveData.Find(a => a.key == itemsDB[i].id);

				// With no save entry the count comes from m_startingItems, or 0, and an entry is
				// appended, so after Load every definition has one. AddItem and UseItem rely on
				// that when they index the result of FindIndex.
				if (itemSaveData == null)
				{
					StartingInventoryItem initialItem = m_startingItems.Find(a => (int)a.key == itemsDB[i].id);
					
					if (initialItem != null)
					{
						itemValue = initialItem.value;
					}

					m_saveData.Add(new ItemValue(itemsDB[i].id, itemValue));
				}
				else
				{
					itemValue = itemSaveData.value;
				}

				// Zero counts stay out of the collection but remain in the save list.
				if (itemValue > 0)
				{
					m_items.SetItem(itemsDB[i].id, itemValue);
				}
			}
		}

		public ATInventoryItem GetItemInfo(int itemID)
		{
			return m_itemDefinitions.Find(a => a.id == itemID);
		}

		public int GetItemQuantity(int itemID)
		{
			// Reads the save list, so a used-up item reports 0 although the collection has dropped
			// it.
			var item = m_saveData.Find(x => x.key == itemID);
			return item != null ? item.value : 0;
		}

		public void AddItem(int itemID, int amount = 1)
		{
			var item = m_itemDefinitions.Find(a => a.id == itemID);

			int newTotal = m_items.AddItem(item, amount);
			if (newTotal >= 0)
			{
				int index = m_saveData.FindIndex(a => a.key == item.id);
				m_saveData[index] = new ItemValue(item.id, newTotal);

				if (OnItemReceived != null)
				{
					// Passes the amount added, not the new total.
					OnItemReceived(itemID, amount);
				}
			}
		}

		public void UseItem(ATInventoryItem item)
		{
			int newTotal = m_items.UseItem(item);
			if (newTotal >= 0)
			{
				int index = m_saveData.FindIndex(a => a.key == item.id);
				m_saveData[index] = new ItemValue(item.id, newTotal);
			}
		}
	}
}
