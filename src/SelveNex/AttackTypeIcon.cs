/*
 * A small attack-type badge made of a tinted background and an icon image, hidden when it wakes.
 * It shows itself when either setter is called. SetIconByType asks the battle HUD to fill the
 * badge for a type, then hides the icon image if no sprite was assigned.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class AttackTypeIcon : MonoBehaviour
    {
        [SerializeField]
        private Image m_background;

        [SerializeField]
        private Image m_icon;

        public Image Background
        {
            set { m_background = value; }
            get { return m_background; }
        }

        public Image Icon
        {
            set { m_icon = value; }
            get { return m_icon; }
        }

        private void Awake()
        {
            gameObject.SetActive(false);
        }

        public void SetIconSprite(Sprite typeIcon, Color tint)
        {
            gameObject.SetActive(true);
            m_icon.sprite = typeIcon;
            m_background.color = tint;
        }

        public void SetIconByType(AttackType attackType)
        {
            gameObject.SetActive(true);

            var battleHUD = Singleton<InGameUI>.Instance.BattleHUD;
            battleHUD.SetAttackIconByType(attackType, this);

            // Leaves the badge visible but hides the icon image when the HUD assigned no sprite.
            m_icon.enabled = (m_icon.sprite != null);
        }

        public void Hide()
        {
            gameObject.SetActive(false);
        }
    }
}
