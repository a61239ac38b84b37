/*
 * Holds the inspector-edited stock amount ranges that ATShop reads by id; Find returns the first
 * matching entry, or the entry type's default when none matches.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex 
{
	[CreateAssetMenu(menuName = "SelveNex/Shop/ItemShopAmountsDB")]
	public class ATItemShopAmountsDB : ScriptableObject 
	{
		[SerializeField]
		private List<ItemShopAmountRangeEntry> m_itemShopAmountsRanges;

		public ItemShopAmountRangeEntry GetShopAmountRange(ItemShopAmountId id)
		{
			return m_itemShopAmountsRanges.Find(x => x.id == id);
		}
	}
}
