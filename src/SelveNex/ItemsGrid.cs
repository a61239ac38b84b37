/*
 * Paged, tabbed grid of inventory buttons driven by menu input, one tab per item category. Awake
 * creates one button per locator and resolves sound event IDs; OnEnable resets to the first tab
 * with every button emptied, and Open, a frame later, loads the item collection and selects the
 * first slot, after which DoUnscaledUpdate handles tab, page and slot navigation.
 * m_currentButtonIndex is a position on the current page, so list positions add m_currentPage
 * times the button count. Subclasses hook selection through OnButtonSelected and
 * OnEmptyButtonSelected and may replace the item source.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using Fabric;

namespace Sellaren.SelveNex
{
    public class ItemsGrid : UnscaledUpdateObject
    {
        [SerializeField]
        private Localizable m_tabNameText;
        
        [SerializeField]
        private TextMeshProUGUI m_nameText;

        [SerializeField]
        private TextMeshProUGUI m_descriptionText;

        [SerializeField]
        private Image m_zoomedIconImage;

        /// <summary>
        /// Rows per page. OnEnable derives the row width as locator count divided by this, so 8
        /// locators and 2 rows give rows of 4; up and down navigation only runs when this is above
        /// 1.
        /// </summary>
        [SerializeField]
        private int m_rowsCount = 1;

        [SerializeField]
        protected Animator[] m_tabAnimators;

        /// <summary>
        /// Indexed by tab for header backgrounds and button highlights, so it needs an entry for
        /// every tab.
        /// </summary>
        [SerializeField]
        private Color[] m_tabColors;

        /// <summary>
        /// Index 0 is the previous-page arrow and index 1 the next-page arrow.
        /// </summary>
        [SerializeField]
        private Animator[] m_arrows;
    
        [SerializeField]
        private Transform[] m_buttonLocators;

        [SerializeField]
        private InventoryButton m_buttonPrefab;

        [SerializeField]
        protected Animator[] m_tabButtons;

        [SerializeField]
        private Image[] m_headerBackgrounds;

        [SerializeField]
		private bool m_verticalPageLayout;

		[SerializeField]
		private bool m_switchTabWithTriggers;

        /// <summary>
        /// Resolved in Awake from the matching name strings below.
        /// </summary>
        [SerializeField, HideInInspector]
        protected int m_sndMenuOpenEventID;

        [SerializeField, HideInInspector]
        protected int m_sndSwitchTabEventID;

        [SerializeField, HideInInspector]
        protected int m_sndHightlightButtonEventID;

        [SerializeField, HideInInspector]
        protected int m_sndSelectItemEventID;

        [SerializeField]
        private string m_sndMenuOpenEvent = "sfx/gui/battle/gen/inv_open";

        [SerializeField]
        private string m_sndSwitchTabEvent = "sfx/gui/battle/gen/inv_tab";

        [SerializeField]
        private string m_sndHightlightButtonEvent = "sfx/gui/battle/gen/inv_hlight";

        [SerializeField]
        private string m_sndSelectItemEvent = "sfx/gui/battle/gen/inv_itm_sel";

        protected List<InventoryButton> m_buttons;
        
        protected int m_currentTab;
        /// <summary>
        /// Slot on the current page, from 0 to button count minus one.
        /// </summary>
        protected int m_currentButtonIndex;
        private int m_rowWidth;
        private int m_tabsCount;
        protected int m_itemsCount;
        private int m_currentPage;
        private int m_pageCount;

        protected AnimatorWrapper m_animator;
        protected ATInputManager m_input;
        protected ATItemsCollection m_items;

        private bool m_init;

        protected bool m_isActive;
        /// <summary>
        /// Mirrors the animator's Animating parameter; input is ignored while it is set.
        /// </summary>
        private bool m_isAnimating;

        protected int m_visibleID = Animator.StringToHash("Visible");
        protected int m_selectedID = Animator.StringToHash("Selected");
        protected int m_animatingID = Animator.StringToHash("Animating");

        protected bool m_canSwitchTabs = true;

        public bool IsAnimating
        {
            get { return m_isAnimating; }
        }

        /// <summary>
        /// Default item source; subclasses can override it to show another collection.
        /// </summary>
        protected virtual ATItemsCollection GetItemsSource()
        {
            return Singleton<ATItemsManager>.Instance.items;
        }

        private void InstanceButtons()
        {
            m_buttons = new List<InventoryButton>();

            for(int i = 0; i < m_buttonLocators.Length; i++)
            {
                InventoryButton newButton = Instantiate(m_buttonPrefab);
                // Parented without keeping world position, so each button takes its locator's
                // place.
                newButton.transform.SetParent(m_buttonLocators[i], false);
                m_buttons.Add(newButton);
            }
        }

        protected override void Awake()
        {
            base.Awake();

            m_sndMenuOpenEventID = Fabric.EventManager.GetIDFromEventName(m_sndMenuOpenEvent);
            m_sndSwitchTabEventID = Fabric.EventManager.GetIDFromEventName(m_sndSwitchTabEvent);
            m_sndHightlightButtonEventID = Fabric.EventManager.GetIDFromEventName(m_sndHightlightButtonEvent);
            m_sndSelectItemEventID = Fabric.EventManager.GetIDFromEventName(m_sndSelectItemEvent);

            m_animator = GetComponent<AnimatorWrapper>();

            if(m_animator != null)
            {
                m_animator.AddParameterListener(m_animatingID, OnAnimatingParameterChanged);
            }

            InstanceButtons();
        }
        
        protected override void OnEnable()
        {
            base.OnEnable();

            m_input = SelveNexGame.ATInstance.atInputManager;

            m_tabsCount = m_tabAnimators.Length;

            m_rowWidth = m_buttonLocators.Length / m_rowsCount;

            m_currentPage = 0;
            m_currentTab = 0;

            SetTabSelected(m_currentTab, true);
            UpdateTabNameBar();

            // Leaves every button empty and the texts blank until Open supplies items.
            ResetItems();
        }

        public void Open()
        {
            StartCoroutine(OpenNextFrame());
        }

        private IEnumerator OpenNextFrame()
        {
            // Waits a frame before reading the item source; m_init stays false until then, so
            // DoUnscaledUpdate ignores input.
            yield return null;
            m_items = GetItemsSource();
            
            SwitchPage(0);
            SelectButton(0);

            m_init = m_isActive = true;
        }

        private void OnAnimatingParameterChanged(int paramHash)
        {
            if(paramHash == m_animatingID)
            {
                m_isAnimating = m_animator.GetBool(m_animatingID);
            }
        }

        protected void SwitchPage(int newPage)
        {
            m_currentPage = newPage;

            if(m_currentButtonIndex >= 0)
            {
                 m_buttons[m_currentButtonIndex].Deselect();
            }
            
            RepopulateMenu();

            m_arrows[0].gameObject.SetActive(m_currentPage != 0);
            // The page count comes from RepopulateMenu just above, so the arrows reflect the
            // current tab and item count.
            m_arrows[1].gameObject.SetActive(m_currentPage < m_pageCount - 1);
        }

        protected void SwitchTab(bool right)
        {
            m_buttons[m_currentButtonIndex].Deselect();

            SetTabSelected(m_currentTab, false);

            m_currentTab += right ? 1 : -1;
            
            if(m_currentTab == m_tabsCount)
            {
                m_currentTab = 0;
            }
            else if(m_currentTab < 0)
            {
                // Wraps around: with 5 tabs, right from tab 4 goes to 0 and left from 0 goes to 4.
                m_currentTab = m_tabsCount - 1;
            }

            m_pageCount = 0;

            SetTabSelected(m_currentTab, true);

            m_buttons[m_currentButtonIndex].Deselect();

            SwitchPage(0);

            // Keeps the same slot when the new tab has enough items, otherwise moves to its last
            // item; an empty tab gives -1, which SelectButton treats as an empty selection.
            int newButtonIndex = Mathf.Min(m_currentButtonIndex, m_itemsCount - 1);

            SelectButton(newButtonIndex);
            UpdateTabNameBar();

            Fabric.EventManager.Instance.PostEvent(m_sndSwitchTabEventID);
        }

        protected void SetTabSelected(int tabIndex, bool selected)
        {
            m_tabAnimators[tabIndex].SetBool(m_selectedID, selected);
        }

        protected void SetTabButtonSelected(int buttonIndex)
        {
            m_tabButtons[buttonIndex].SetTrigger(m_selectedID);
        }

        protected void UpdateTabNameBar()
        {
            // The localisation key uses the ItemType name for the tab index, so tab order has to
            // match ItemType order and the category switch in RepopulateMenu.
            m_tabNameText.Translate("TID_" + (ItemType)m_currentTab);

            for(int i = 0; i < m_headerBackgrounds.Length; i++)
            {
                m_headerBackgrounds[i].color = m_tabColors[m_currentTab];
            }
        }

        public virtual void RepopulateMenu()
        {
            for(int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].SetColor(m_tabColors[m_currentTab]);
            }

            Dictionary<ATInventoryItem, int> itemsSource = null;

            // Tabs 0 to 4 map to healing, cure, defence, attack and special items; items appear in
            // the dictionary's key order.
            switch(m_currentTab)
            {
                case 0: itemsSource = m_items.healingItems; break;
                case 1: itemsSource = m_items.cureItems; break;
                case 2: itemsSource = m_items.defenceItems; break;
                case 3: itemsSource = m_items.attackItems; break;
                case 4: itemsSource = m_items.specialItems; break;
            }

            m_itemsCount = itemsSource.Count;
            // At least one page even with no items: 10 items on 8 buttons give 9 / 8 + 1 = 2
            // pages, 8 items give 1, 0 items give 1.
            m_pageCount = (Mathf.Max(m_itemsCount - 1, 0) / m_buttons.Count) + 1;

            ATInventoryItem[] items = new ATInventoryItem[itemsSource.Count];
            itemsSource.Keys.CopyTo(items, 0);

            int itemsPosition = m_buttons.Count * m_currentPage;

            // Fills from the first item of the page: with 8 buttons on page 1 this starts at item
            // 8 and, for 10 items, fills buttons 0 and 1.
            for(int i = itemsPosition; i - itemsPosition < m_buttons.Count && i < itemsSource.Count; i++)
            {
                ATInventoryItem item = items[i];
                m_buttons[i - itemsPosition].SetItem(item, itemsSource[item]);
            }

            // Empties the slots past the page's last item; in the same example buttons 2 to 7.
            for(int i = itemsSource.Count - itemsPosition; i < m_buttons.Count; i++)
            {
                m_buttons[i].Empty();
            }
        }

        public void ResetItems()
        {
            for(int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].SetColor(m_tabColors[m_currentTab]);
            }

            for(int i = 0; i < m_buttons.Count; i++)
            {
                m_buttons[i].Empty();
            }

            SelectButton(-1);
        }

        public override void DoUnscaledUpdate()
        {
            if(m_init == false || m_isAnimating || m_isActive == false)
            {
                return;
            }

            // Next and previous switch tabs unless m_switchTabWithTriggers is set, in which case
            // the right and left triggers do; m_canSwitchTabs blocks both.
            bool switchTab1 = m_canSwitchTabs && ((!m_switchTabWithTriggers && m_input.nextWasPressed) || (m_switchTabWithTriggers && m_input.rightTriggerWasPressed));
            bool switchTab2 = m_canSwitchTabs && ((!m_switchTabWithTriggers && m_input.previousWasPressed) || (m_switchTabWithTriggers && m_input.leftTriggerWasPressed));

            if(switchTab1)
            {
                SwitchTab(true);

				// Tab button 1 is the right-hand control and 0 the left-hand one.
				SetTabButtonSelected(1);
            }
            else if(switchTab2)
            {
                SwitchTab(false);

				SetTabButtonSelected(0);
            }

            int newButtonIndex = m_currentButtonIndex;

            int newPage = m_currentPage;

            if(m_input.leftWasPressed || m_input.dPadLeftWasPressed)
            {
                // At the start of a row in horizontal layout, left steps back a page and lands at
                // the end of the same row: with rows of 4, slot 4 becomes slot 7.
                if(m_currentButtonIndex % m_rowWidth == 0)
                {
                    if(m_verticalPageLayout == false && m_currentPage > 0)
                    {
                        newPage--;
                        newButtonIndex = newButtonIndex + m_rowWidth - 1;
                    }
                }
                else
                {
                    newButtonIndex--;
                }
			}
			else if(m_input.rightWasPressed || m_input.dPadRightWasPressed)
			{
                // At the end of any row in horizontal layout, right opens the next page at slot 0.
                if((m_currentButtonIndex + 1) % m_rowWidth == 0)
				{
					if(m_verticalPageLayout == false && m_currentPage < m_pageCount - 1)
					{
                        newPage++;
                        newButtonIndex = 0;
					}
				}
                else
                {
                    // Otherwise moves right but not past the page's last item: 10 items, 8
                    // buttons, page 1 give a limit of 10 - 8 - 1 = 1.
                    newButtonIndex = Mathf.Min(m_currentButtonIndex + 1, m_itemsCount - m_currentPage * m_buttons.Count - 1);
                }
            }
            else if(m_rowsCount > 1 && (m_input.downWasPressed || m_input.dPadDownWasPressed))
            {
                // Down from the last slot or the start of the last row turns the page in vertical
                // layout; elsewhere it moves a row down only if that slot holds an item.
                if(m_currentButtonIndex == m_buttons.Count - 1 || m_currentButtonIndex == m_buttons.Count - m_rowWidth)
                {
                    if(m_verticalPageLayout == true && m_currentPage < m_pageCount - 1)
                    {
                        newPage++;
                        newButtonIndex = 0;
                    }
                }
                else if(m_currentButtonIndex + m_rowWidth + m_currentPage * m_buttons.Count < m_itemsCount)
                {
                    newButtonIndex += m_rowWidth;
                }
            }
            else if(m_rowsCount > 1 && (m_input.upWasPressed || m_input.dPadUpWasPressed))
            {
                // Up from slot 0 or the end of the first row turns back a page in vertical layout,
                // moving to the index plus row width minus one; otherwise it moves a row up when
                // not in the first row.
                if(m_currentButtonIndex == 0 || m_currentButtonIndex == m_rowWidth - 1)
                {
                    if(m_verticalPageLayout == true && m_currentPage > 0)
                    {
                        newPage--;
                        newButtonIndex = newButtonIndex + m_rowWidth - 1;
                    }
                }
                else if(m_currentButtonIndex >= m_rowWidth)
                {
                    newButtonIndex -= m_rowWidth;
                }
            }

            // A page change takes priority, so the new slot is selected after the page has been
            // repopulated.
            if(newPage != m_currentPage)
            {
                m_buttons[m_currentButtonIndex].Deselect();
                SwitchPage(newPage);
                SelectButton(newButtonIndex);
            }
            else if(newButtonIndex != m_currentButtonIndex)
            {
                 m_buttons[m_currentButtonIndex].Deselect();
                 SelectButton(newButtonIndex);
            }
        }

        public void SetActive(bool active)
        {
            m_isActive = active;
        }

        private void SelectButton(int index)
        {
            // Tests the button at the new index before moving the selection.
            if(index >= 0 && m_buttons[index].item != null)
            {
                m_currentButtonIndex = index;

                // The hook runs after the index is updated, so it can read the new slot's item.
                OnButtonSelected();

                m_buttons[m_currentButtonIndex].Select();

                m_nameText.text = m_buttons[m_currentButtonIndex].item.title;
                m_descriptionText.text = m_buttons[m_currentButtonIndex].item.description;
                
                if(m_zoomedIconImage != null)
                {
                    // Items without an icon hide the zoomed image rather than showing an empty
                    // sprite.
                    m_zoomedIconImage.enabled = m_buttons[m_currentButtonIndex].item.icon != null;
                    m_zoomedIconImage.sprite = m_buttons[m_currentButtonIndex].item.icon;
                }

                Fabric.EventManager.Instance.PostEvent(m_sndHightlightButtonEventID);
            }
            else
            {
                // Negative or empty targets reset the selection to slot 0 with a blank name and
                // description, without calling Select on any button.
                m_currentButtonIndex = 0;

                OnEmptyButtonSelected();

                m_nameText.text = string.Empty;
                m_descriptionText.text = string.Empty;

                if(m_zoomedIconImage != null)
                {
                    m_zoomedIconImage.enabled = false;
                }
            }
        }

        public virtual ATInventoryItem GetSelectedItem()
        {
            if(m_buttons == null || m_buttons.Count < m_currentButtonIndex)
            {
                return null;
            }

            return m_buttons[m_currentButtonIndex].item;
        }

        /// <summary>
        /// Called by SelectButton when a slot with an item becomes current; empty by default.
        /// </summary>
        protected virtual void OnButtonSelected()
        {
			
        }

        /// <summary>
        /// Called when SelectButton lands on no item; empty by default.
        /// </summary>
        protected virtual void OnEmptyButtonSelected()
        {
            
        }
    }
}
