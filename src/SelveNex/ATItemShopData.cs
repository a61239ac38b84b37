/*
 * Serializable record that pairs a shop's GameRegion with its stock chance and stock amount
 * identifiers.
 */
using UnityEngine;
using System;

namespace Sellaren.SelveNex
{
	
	[System.Serializable]
	public struct ATItemShopData
	{
		public GameRegion shopLocation;
		public ItemShopStockChanceId stockChanceId;
		public ItemShopAmountId stockAmountId;
	}
}
