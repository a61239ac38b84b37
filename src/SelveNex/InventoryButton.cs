/*
 * A single slot in an item grid that shows one inventory item's icon, stack count and optional
 * cost, and reflects sold-out and affordability states through animator flags. SetItem fills the
 * slot and Empty clears and disables it; both go through SetSoldOut, which also attaches a
 * listener to the wrapper's IsAnimating parameter. When that parameter turns false the button
 * raises onAnimCompleted with itself, so a caller can wait for a purchase or sold-out animation to
 * finish.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TMPro;

namespace Sellaren.SelveNex
{
    public class InventoryButton : FrontendMenuOption
    {
        [SerializeField]
        private Image m_icon;

        [SerializeField]
        private TextMeshProUGUI m_text;

        [SerializeField]
        private GameObject m_textGO;

        [SerializeField]
        private Image m_hightlight;

        [SerializeField]
        private TextMeshProUGUI m_costText;

        private ATInventoryItem m_item;

        /// <summary>
        /// Kept here as well as on the animator, since the animator is only updated while active.
        /// </summary>
        private bool m_soldOut;
        private bool m_canAfford;

        private AnimatorWrapper m_animatorWrapper;
        private bool m_animatingListenerAdded;

        private int m_animHashSoldOut = Animator.StringToHash("SoldOut");
        private int m_animHashCanAfford = Animator.StringToHash("CanAfford");
        private int m_animHashPurchase = Animator.StringToHash("Purchase");
        private int m_animHashAnimating = Animator.StringToHash("IsAnimating");

        public delegate void OnAnimCompleted(InventoryButton button);
        /// <summary>
        /// Raised each time IsAnimating turns false, with this button as the argument.
        /// </summary>
        public event OnAnimCompleted onAnimCompleted;

        public ATInventoryItem item
        {
            get { return m_item; }
        }

        public bool SoldOut
        {
            get { return m_soldOut; }
        }

        public bool CanAfford
        {
            get { return m_canAfford; }
        }

        protected override void Awake()
        {
            base.Awake();

            m_animatorWrapper = GetComponent<AnimatorWrapper>();
        }

        public void Empty()
        {
            SetButtonEnabled(false);

            m_icon.gameObject.SetActive(false);
            m_textGO.SetActive(false);
            
            if(m_costText != null)
            {
                m_costText.text = string.Empty;
            }

            SetSoldOut(false);
            SetCanAfford(true);
        }

        public void SetButtonEnabled(bool enabled)
        {
            // Selectable may be absent; the component's own enabled flag is set either way.
            if(this.Selectable != null)
            {
                this.Selectable.enabled = enabled;
            }

            this.enabled = enabled;
        }

        public void SetColor(Color color)
        {
            m_hightlight.color = color;
        }

        public void SetItem(ATInventoryItem item, int amount)
        {
            SetButtonEnabled(true);

            m_item = item;
            
            m_icon.gameObject.SetActive(true);
            m_icon.sprite = item.icon;
            m_text.text = amount.ToString();
            // The count is hidden for single items, so only stacks of two or more show a number.
            m_textGO.SetActive(amount > 1);
            
            if(m_costText != null)
            {
                m_costText.text = item.cost.ToString();
            }

            // A zero amount counts as sold out only on buttons with a cost label; without one the
            // slot just shows the item.
            bool soldOut = m_costText != null && amount == 0;

            SetSoldOut(soldOut);
            m_icon.gameObject.SetActive(true);
        }

        public void SetCanAfford(bool canAfford)
        {
            m_canAfford = canAfford;

            // While the animator is inactive or disabled only the stored flag changes, and the
            // animator sees the value only on a later call.
            if(m_animator.isActiveAndEnabled == true)
            {
                m_animator.SetBool(m_animHashCanAfford, m_canAfford);
            }
        }

        public void ShowPurchase()
        {
            AddAnimatingListener();
            m_animator.SetTrigger(m_animHashPurchase);
            
        }

        public void SetSoldOut(bool soldOut)
        {
            m_soldOut = soldOut;

            // Sold-out slots hide the count; clearing the flag does not show it again, SetItem
            // decides that.
            if(soldOut == true)
            {
                m_textGO.SetActive(false);
            }

            AddAnimatingListener();

            if(m_animator.isActiveAndEnabled == true)
            {
                m_animator.SetBool(m_animHashSoldOut, soldOut);
            }
        }

        /// <summary>
        /// The listener is added only once, so onAnimCompleted fires once per animation.
        /// </summary>
        private void AddAnimatingListener()
        {
            if(m_animatorWrapper != null && m_animatingListenerAdded == false)
            {
                m_animatorWrapper.AddParameterListener(m_animHashAnimating, OnAnimatingParamChanged);
                m_animatingListenerAdded = true;
            }
        }

        private void OnAnimatingParamChanged(int animParamHash)
        {
            if(animParamHash == m_animHashAnimating)
            {
                // The value is read back from the wrapper after the change, so a false reading
                // marks the end of the animation.
                bool isAnimating = m_animatorWrapper.GetBool(m_animHashAnimating);

                if(isAnimating == false)
                {
                    if(onAnimCompleted != null)
                    {
                        onAnimCompleted(this);
                    }
                }
            }
        }

        public void Select()
        {
            SetSelected();
            SetHighlighted(true);
        }

        public void Deselect()
        {
            
        }
    }
}
