/*
 * Pause-menu item grid that reports selection changes: it raises OnSelectedItemChanged with the
 * newly selected slot's item, or with null when the selection lands on an empty slot or on
 * nothing.
 */
using UnityEngine;


namespace Sellaren.SelveNex
{
	public class PauseInventoryHUD : ItemsGrid
	{
        public delegate void SelectedItemChanged(ATInventoryItem item);

        public event SelectedItemChanged OnSelectedItemChanged;

        protected override void OnButtonSelected()
        {
            base.OnButtonSelected();

            if(OnSelectedItemChanged != null)
            {
                OnSelectedItemChanged(m_buttons[m_currentButtonIndex].item);
            }
        }

        protected override void OnEmptyButtonSelected()
        {
            base.OnEmptyButtonSelected();

            if(OnSelectedItemChanged != null)
            {
                OnSelectedItemChanged(null);
            }
        }
	}
}
