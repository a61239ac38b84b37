/*
 * Tracks an AI pawn's item stock as a ScriptableObject asset. Initialize turns the serialized
 * starting entries into a dictionary from item definition to count, matching each entry's key
 * against the items manager's definition ids, and stores the owning pawn. TryChooseItem reads that
 * dictionary and the owner to pick an item that has stock left and a target found by the item's
 * SetAITarget. UseItem and AddItem then change the counts. Initialize has to run before the other
 * methods, since they rely on the stored owner or the rebuilt dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    [CreateAssetMenu(menuName = "SelveNex/AI Inventory")]
    public class ATAIInventory : ScriptableObject
    {
        [SerializeField]
        private List<StartingInventoryItem> m_inventory;

        private IBattlePawn m_owner;
        public Dictionary<ATInventoryItem, int> m_items = new Dictionary<ATInventoryItem, int>();
        public void Initialize(IBattlePawn owner)
        {
            m_owner = owner;
            // Rebuilt on each call, so calling Initialize again resets every count to its starting
            // value.
            m_items = new Dictionary<ATInventoryItem, int>(m_inventory.Count);
            var list = Singleton<ATItemsManager>.Instance.itemDefinitions;
            if(list != null)
            {
                for (int i = 0; i < m_inventory.Count; i++)
                {
                    // Find yields null when no definition id matches, and a null or repeated
                    // definition makes Add throw.
                    var def = list.Find(a => a.id == (int)m_inventory[i].key);
                    m_items.Add(def, m_inventory[i].value);
                }
            }
        }

        public bool TryChooseItem(ref ATInventoryItem chosenItem, ref IBattlePawn chosenTarget)
        {
            var possibleItems = new List<ATInventoryItem>(5);
            var possibleTargets = new List<IBattlePawn>(5);
            var priority = -1;
            foreach (var pair in m_items)
            {
                // Only entries with stock left whose priority beats every priority accepted so far
                // are tried.
                if(pair.Value > 0 && pair.Key.priority > priority)
                {
                    var target = pair.Key.SetAITarget(m_owner);
                    if(target != null)
                    {
                        priority = pair.Key.priority;
                        possibleItems.Add(pair.Key);
                        possibleTargets.Add(target);
                        // At most five candidates are gathered, matching the initial list
                        // capacity.
                        if(possibleItems.Count >= 5)
                        {
                            break;
                        }
                    }
                }
            }
            if(possibleItems.Count > 0)
            {
                var chosenIndex = SelveNexGame.ATInstance.random.Range(0, possibleItems.Count);
                chosenItem = possibleItems[chosenIndex];
                chosenTarget = possibleTargets[chosenIndex];
                return true;
            }
            return false;
        }

        public void UseItem(ATInventoryItem item)
        {
            // The item must already be a key, otherwise the indexer throws.
            m_items[item]--;
        }

        public void AddItem(int itemID)
        {
            var matchingItem = Singleton<ATItemsManager>.Instance.GetItemInfo(itemID);
            if (m_items.ContainsKey(matchingItem))
            {
                m_items[matchingItem]++;
            }
            else
            {
                m_items.Add(matchingItem, 1);
            }
            m_owner.battleActions.useItemAction.ApplyShieldOrb(matchingItem);
        }
    }
}
