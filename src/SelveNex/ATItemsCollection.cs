/*
 * Keeps item counts in one dictionary per item type, keyed by item definition, and serves both the
 * player's inventory and a shop's stock. AddItem and UseItem route by the item's type and return
 * the new count. They return -1 when the type has no dictionary or, for UseItem, when the item
 * isn't held, and callers treat a negative result as no change.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATItemsCollection
	{
		[NonSerialized]
		public Dictionary<ATInventoryItem, int> healingItems = new Dictionary<ATInventoryItem, int>();
		[NonSerialized]
		public Dictionary<ATInventoryItem, int> cureItems = new Dictionary<ATInventoryItem, int>();
		[NonSerialized]
		public Dictionary<ATInventoryItem, int> defenceItems = new Dictionary<ATInventoryItem, int>();
		[NonSerialized]
		public Dictionary<ATInventoryItem, int> attackItems = new Dictionary<ATInventoryItem, int>();
		[NonSerialized]
		public Dictionary<ATInventoryItem, int> specialItems = new Dictionary<ATInventoryItem, int>();

		public void SetItem(int itemId, int amount)
		{
			List<ATInventoryItem> itemDefinitions = Singleton<ATItemsManager>.Instance.itemDefinitions;

			if (itemDefinitions == null)
			{
				UnityEngine.Debug.LogError("Items definitions not loaded in ATItemsManager.");
				return;
			}

			// Resolves the numeric id to its definition, so the count lands under the shared asset
			// key.
			ATInventoryItem itemDefinition = itemDefinitions.Find(x => x.id == itemId);
			AddItem(itemDefinition, amount);
		}

		public int AddItem(ATInventoryItem item, int addAmount)
		{
			var itemsList = GetItemsList(item);

			if (itemsList == null)
			{
				Debug.LogError("AddItem: Couldn't find items list for type " + item.type);
				return -1;
			}

			int value = 0;
			// A missing key leaves value at 0, so a first add of 2 stores 2, and holding 3 then
			// adding 2 gives 5.
			itemsList.TryGetValue(item, out value);
			itemsList[item] = value + addAmount;
			return itemsList[item];
		}

		public int UseItem(ATInventoryItem item, bool keepIfZero = false)
		{
			var itemsList = GetItemsList(item);

			if (itemsList == null)
			{
				Debug.LogError("UseItem: Couldn't find items list for type " + item.type);
				return -1;
			}

			int value = 0;
			if (itemsList.TryGetValue(item, out value))
			{
				// Holding 1 drops to 0: the entry is removed unless keepIfZero keeps it at 0, and
				// 0 is returned either way.
				value--;
				if (value > 0)
				{
					itemsList[item] = value;
				}
				else
				{
					if(keepIfZero)
					{
						itemsList[item] = value = 0;
					}
					else
					{
						itemsList.Remove(item);
					}
				}
				return value;
			}
			else
			{
				Debug.LogWarning("Trying to use an item which doesn't exist in the inventory");
			}
			return -1;
		}

		private Dictionary<ATInventoryItem, int> GetItemsList(ATInventoryItem item)
		{
			switch (item.type)
			{
				case ItemType.Healing: return healingItems;
				case ItemType.Cure: return cureItems;
				case ItemType.Defence: return defenceItems;
				case ItemType.Attack: return attackItems;
				case ItemType.Specials: return specialItems;
			}
			return null;
		}

		public void CleanItems()
		{
			healingItems.Clear();
			cureItems.Clear();
			defenceItems.Clear();
			attackItems.Clear();
			specialItems.Clear();
		}
	}
}
