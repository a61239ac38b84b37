/*
 * A shop that rolls its stock from the item definitions and keeps the rolled collection until a
 * restock is due. StartRestockTimer arms a countdown that DoUpdate runs down; the first GetStock
 * call always rolls stock, and so does the next call after the countdown goes below zero. Each
 * item listed for this shop's location is stocked when a roll from 0 to 1 lands at or below its
 * chance percentage, with an amount drawn from its range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ATShop : BaseObject
	{
		[SerializeField]
		private GameRegion m_shopLocation;
		[SerializeField]
		private float m_restockInterval;

		private ATItemsCollection m_stock;
		private float m_internalTimer;
		private bool m_initialized;
		private bool m_shouldRestock;

		//shop logic
		private List<ATInventoryItem> m_itemDefinitions;
		private ATItemShopStockChancesDB m_shopStockChances;
		private ATItemShopAmountsDB m_shopStockAmounts;
		private Random m_random;

		public ATItemsCollection GetStock()
		{
			// With a 60 second interval, stock rolled earlier is kept until 60 seconds of updates
			// have passed after StartRestockTimer.
			if (m_stock == null || (m_shouldRestock && m_internalTimer < 0))
			{
				m_shouldRestock = false;
				m_internalTimer = 0.0f;
				GenerateShopStock();
			}
			return m_stock;
		}

		void Init()
		{
			m_itemDefinitions = Singleton<ATItemsManager>.Instance.itemDefinitions;
			m_shopStockChances = Singleton<ATItemsManager>.Instance.shopStockChances;
			m_shopStockAmounts = Singleton<ATItemsManager>.Instance.shopStockAmounts;
			m_random = SelveNexGame.ATInstance.random;
			m_initialized = true;
		}

		public void StartRestockTimer()
		{
			// Calls made while a countdown is running don't restart it.
			if (m_internalTimer <= 0.0f)
			{
				m_internalTimer = m_restockInterval;
				m_shouldRestock = true;
			}
		}
		
		void GenerateShopStock()
		{
			if (!m_initialized)
			{
				Init();
			}

			m_stock = new ATItemsCollection();

			for (int i = 0; i < m_itemDefinitions.Count; i++)
			{
				var itemDefinition = m_itemDefinitions[i];
				var itemShopData = itemDefinition.shopData;

				int index = itemShopData.FindIndex(x => x.shopLocation == m_shopLocation);

				if(index >= 0)
				{
					var shopData = itemShopData[index];

					int stockChance = m_shopStockChances.GetShopStockChance(shopData.stockChanceId);
					var itemStockAmount = m_shopStockAmounts.GetShopAmountRange(shopData.stockAmountId);

					float randomChance = m_random.Range(0.0f, 1.0f);
					// A stored chance of 25 becomes 0.25, so rolls up to 0.25 stock the item.
					float shopStockChancePercentage = stockChance / 100.0f;
					bool madeThatShit = randomChance <= shopStockChancePercentage;

					if (madeThatShit)
					{
						m_stock.SetItem(itemDefinition.id, m_random.Range(itemStockAmount.min, itemStockAmount.max));
					}
				}
			}
		}

		public override void DoUpdate()
		{
			base.DoUpdate();

			if (m_internalTimer >= 0)
			{
				m_internalTimer -= UpdateManager.deltaTime;
			}
		}
	}
}
