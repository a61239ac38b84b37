/*
 * Specialises the items grid for a shop. The grid's items come from the assigned shop's stock, and
 * after each repopulation every button is marked affordable or not against the player's money.
 * Selection changes go out through onShopItemChanged, with null for an empty slot. Setters update
 * the zoomed item image, the quantity text and the money text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace Sellaren.SelveNex
{
    public class ShopHUD : ItemsGrid
    {
        public delegate void OnShopItemChanged(ATInventoryItem item);
        public event OnShopItemChanged onShopItemChanged;

        [SerializeField] private Image m_selectedItemZoomedImage = null;
        [SerializeField] private TextMeshProUGUI m_selectedItemQuantityText = null;

        [SerializeField] private TextMeshProUGUI m_doshText = null;

        private ATShop m_shop;
        public ATShop Shop
        {
            get { return m_shop; }
            set { m_shop = value; }
        }

        protected override ATItemsCollection GetItemsSource()
        {
            // Shop must be assigned before the grid asks for items.
            return m_shop.GetStock();
        }

        public override void RepopulateMenu()
        {
            base.RepopulateMenu();
            // Affordability is rechecked after each repopulation. If money changes otherwise,
            // UpdateItemsCost must be called again.
            UpdateItemsCost();
        }

        public void UpdateItemsCost()
        {
            int remainingDosh = SelveNexGame.ATInstance.playerProgress.money;

            for (int i = 0; i < m_buttons.Count; i++)
            {
                InventoryButton btn = m_buttons[i];
                // Empty slots count as affordable. With money 100, an item costing 100 is
                // affordable and one costing 101 is not.
                btn.SetCanAfford(btn.item == null || btn.item.cost <= remainingDosh);
            }
        }

        public void SetDoshAmount(float doshAmount)
        {
            m_doshText.text = doshAmount.ToString();
        }

        public void SetItemImage(Sprite newImage)
		{
            // A null sprite hides the image rather than showing an empty frame.
            m_selectedItemZoomedImage.enabled = newImage != null;
            m_selectedItemZoomedImage.sprite = newImage;
        }

        public void SetItemQuantityText(string newText)
		{
            m_selectedItemQuantityText.text = newText;
		}

		protected override void OnButtonSelected()
        {
            base.OnButtonSelected();

            if (onShopItemChanged != null)
            {
                // The base call runs first, and the item is read at m_currentButtonIndex.
                onShopItemChanged(m_buttons[m_currentButtonIndex].item);
            }
        }

        protected override void OnEmptyButtonSelected()
        {
            base.OnEmptyButtonSelected();

            if (onShopItemChanged != null)
            {
                onShopItemChanged(null);
            }
        }

        public List<InventoryButton> GetGridElements()
        {
            List<InventoryButton> gridElements = new List<InventoryButton>();
            for(int i=0; i<m_buttons.Count; ++i)
            {
                // Elements without the component are logged and skipped, so the list can be
                // shorter than m_buttons.
                InventoryButton btn = m_buttons[i].GetComponent<InventoryButton>();
                if(btn == null)
                {
                    Debug.LogError("Shop Item button doesn't have an associated FrontendMenuOption.");
                }
                else
                {
                    gridElements.Add(btn);
                }
            }

            return gridElements;
        }
    }
}
