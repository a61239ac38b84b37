/*
 * Marks one radial menu slot. Init instantiates the HUD's button prefab under this transform and
 * hands it the slot's serialized menu index and a tint.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BattleActionSelectionButtonAnchor : MonoBehaviour
    {
        [SerializeField]
        private BattleHUD.RadialMenuIconSelection m_menuIndex;

        private BattleActionSelectionButton m_button;

        public BattleActionSelectionButton Button {
            get {
                return m_button;
            }

            set {
                m_button = value;
            }
        }

        public void Init (Color tint)
        {
            m_button = Object.Instantiate(Singleton<InGameUI> .Instance.BattleHUD.ButtonPrefab, this.transform);
            m_button.transform.SetParent (this.transform);
            // The serialized index picks the button's positional animator and decides which
            // selection highlights it.
            m_button.InitButtonData (m_menuIndex, tint);
        }
    }
}
