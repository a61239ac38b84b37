/*
 * Shop menu built over a grid of item buttons. OnMenuInstantiated caches managers and registers
 * for ShopOpenEvent, and that event calls OpenShop, which assigns the shop, shows the player's
 * money, subscribes to item changes and enables the grid. BuildOptionsList makes each grid cell a
 * menu option using the first option definition's actions. Buy spends money, adds the item to the
 * inventory, takes one from shop stock and blocks input until the button's animation ends; Exit
 * saves progress and closes. Opening pushes the shop mixer snapshot and hides the HUD, and closing
 * restores both.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ShopMenu : FrontendMenuOptionsList, IMenuActionDefiner
    {
        public enum MenuAction
        {
            Buy,
            Exit
        }

        [SerializeField]
        private ShopHUD m_shopItemsGrid;

        private ATItemsManager m_itemsManager;

        private PlayerProgress m_playerProgress;

        private SelveNexGame m_atGame;

        System.Type IMenuActionDefiner.GetActionIndexType()
        {
            return typeof(ShopMenu.MenuAction);
        }

        public override void OnMenuInstantiated()
        {
            base.OnMenuInstantiated();
            m_atGame = SelveNexGame.ATInstance;

            m_itemsManager = Singleton<ATItemsManager>.Instance;
            m_playerProgress = m_atGame.playerProgress;
            m_UIEventBus.RegisterHandler<ATUIEvent.ShopOpenEvent>(this);
            m_shopItemsGrid.enabled = false;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Unsubscribes only while the grid is still enabled, which holds between OpenShop and
            // closing; OnClosingMenu has already unsubscribed otherwise.
            if (m_shopItemsGrid && m_shopItemsGrid.enabled)
            {
                m_shopItemsGrid.onShopItemChanged -= OnShopItemChanged;
                m_shopItemsGrid = null;
            }

            if (m_UIEventBus != null)
            {
                m_UIEventBus.UnregisterHandler<ATUIEvent.ShopOpenEvent>(this);
            }
        }

        protected override void OnMenuOpen()
        {
            base.OnMenuOpen();
            // Pushed here and popped in OnClosingMenu; the two must stay paired.
            Singleton<MixSystemController>.Instance.PushMixerSnapshot(MixerSnapshotType.Shop, -1f);
            Singleton<InGameUI>.Instance.HideCurrentHUD(false);
        }

        protected override void OnClosingMenu()
        {
            base.OnClosingMenu();
            // Unsubscribing on close means the next OpenShop adds the handler once, without
            // stacking a second subscription.
            m_shopItemsGrid.enabled = false;
            m_shopItemsGrid.onShopItemChanged -= OnShopItemChanged;
            Singleton<InGameUI>.Instance.RestoreCurrentHUD();
            Singleton<MixSystemController>.Instance.PopMixerSnapshot();
        }

        protected override void HandleEvent(UIEventBase uiEvent)
        {
            base.HandleEvent(uiEvent);
            ATUIEvent evt = (ATUIEvent)uiEvent;
            ATUIEventType eventType = evt.eventType;
            switch (eventType)
            {
                case ATUIEventType.ShopOpen:
                    {
                        ATUIEvent.ShopOpenEvent eventShop = (ATUIEvent.ShopOpenEvent)uiEvent;
                        OpenShop(eventShop.shop);
                        break;
                    }
            }
        }

        protected override void BuildOptionsList()
        {
            // Every cell shares the actions of the first option definition, so at least one
            // definition must exist.
            var actions = optionDefinitions[0].actions;

            var shopGridElements = m_shopItemsGrid.GetGridElements();
            for (int i = 0; i < shopGridElements.Count; i++)
            {
                InventoryButton inventoryButton = shopGridElements[i];
                // Each cell is cleared and given index i, so menu option order follows grid order.
                inventoryButton.Empty();
                inventoryButton.Owner = this;
                inventoryButton.MenuIndex = new MenuOptionIndex(i);
                inventoryButton.OptionActions = actions;
                inventoryButton.onOptionSelectionStateChanged += OnOptionSelectionStateChanged;
                inventoryButton.onOptionActionExecuted += ExecuteMenuAction;
                AddOption(inventoryButton);
            }
        }

        protected override void ExecuteMenuAction(MenuActionType actionType)
        {
            base.ExecuteMenuAction(actionType);
            switch ((MenuAction)actionType)
            {
                case MenuAction.Buy:
                    TryBuySelectedItem();
                    break;
                case MenuAction.Exit:
                    m_playerProgress.Save();
                    CloseMenu();
                    break;
                default:
                    break;
            }
        }

        private void OpenShop(ATShop currentShop)
        {
            m_shopItemsGrid.Shop = currentShop;
            m_shopItemsGrid.SetDoshAmount(m_playerProgress.money);
            m_shopItemsGrid.onShopItemChanged += OnShopItemChanged;
            // Passing null clears the item image and quantity text until an item is selected.
            OnShopItemChanged(null);

            m_shopItemsGrid.enabled = true;
        }

        public void OnShopItemChanged(ATInventoryItem item)
        {
            UpdateUIOnSelectedItemChanged(item);
        }

        private void UpdateUIOnSelectedItemChanged(ATInventoryItem item)
        {
            m_shopItemsGrid.SetItemImage(item != null ? item.icon : null);
            // The quantity is how many the player owns, from the items manager, not the shop's
            // remaining stock.
            m_shopItemsGrid.SetItemQuantityText(item != null ? m_itemsManager.GetItemQuantity(item.id).ToString() : string.Empty);
        }

        private void TryBuySelectedItem()
        {
            InventoryButton inventoryButton = GetSelectedOption() as InventoryButton;
            if (inventoryButton != null)
            {
                // Checked before ShowPurchase, so a sold-out item only plays the error sound.
                if (inventoryButton.SoldOut)
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Error, gameObject);
                    return;
                }
                // Runs before the money check, so it also runs when the error sound follows.
                inventoryButton.ShowPurchase();
                ATInventoryItem item = inventoryButton.item;
                if (inventoryButton.CanAfford)
                {
                    // For example, money 50 and cost 20 leave 30, which the grid then displays
                    // before its item costs are updated.
                    m_playerProgress.money -= item.cost;
                    m_shopItemsGrid.SetDoshAmount(m_playerProgress.money);
                    m_shopItemsGrid.UpdateItemsCost();
                }
                else
                {
                    Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Error, gameObject);
                    return;
                }
                m_itemsManager.AddItem(item.id, 1);
                Singleton<AchievementManager>.Instance.CallItemBought();
                ATItemsCollection items = m_shopItemsGrid.Shop.GetStock();
                // UseItem returns the stock left, which SetItem uses to refresh the cell.
                int quantityLeft = items.UseItem(item, true);
                // Grid and menu input stay off until this button raises onAnimCompleted;
                // OnAnimCompleted unsubscribes itself, so each purchase re-enables input once.
                inventoryButton.onAnimCompleted += OnAnimCompleted;
                m_shopItemsGrid.SetActive(false);
                m_isActive = false;
                inventoryButton.SetItem(item, quantityLeft);
                UpdateUIOnSelectedItemChanged(item);
            }
        }

        private void OnAnimCompleted(InventoryButton selectedOption)
        {
            selectedOption.onAnimCompleted -= OnAnimCompleted;
            m_isActive = true;
            m_shopItemsGrid.SetActive(true);
        }
    }
}
