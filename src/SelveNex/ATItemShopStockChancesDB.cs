/*
 * Holds the per-id stock chances that ATShop reads as whole percentages; the first entry with a
 * matching id wins, and an unknown id yields 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex 
{
	[CreateAssetMenu(menuName = "SelveNex/Shop/ItemShopStockChancesDB")]
	public class ATItemShopStockChancesDB : ScriptableObject 
	{
		[SerializeField]
		private List<ItemShopStockChanceEntry> m_itemShopStockChances;

		public int GetShopStockChance(ItemShopStockChanceId id)
		{
			int index = m_itemShopStockChances.FindIndex(x => x.id == id);
			return index >= 0 ? m_itemShopStockChances[index].value : 0;
		}
	}
}
