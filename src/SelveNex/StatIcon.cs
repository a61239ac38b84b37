/*
 * One status icon in a HUD slot, showing a stat modifier or attack gem sprite on a buff or debuff
 * background, with an arrow for the direction of the change. Start caches the animator and hides
 * the parent slot. Show activates the slot and sets the sprites, Hide triggers the animator, and
 * OnDisableEvent deactivates the slot again.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex {
    public class StatIcon : BaseObject {
        [SerializeField]
        private Image m_background = null;
        [SerializeField]
        private Image m_icon = null;
        [SerializeField]
        private Image m_arrow = null;

        [SerializeField]
        private Sprite m_buffBG = null;
        [SerializeField]
        private Sprite m_buffArrow = null;
        [SerializeField]
        private Sprite m_debuffBG = null;
        [SerializeField]
        private Sprite m_debuffArrow = null;

        private int m_animDodgeID = Animator.StringToHash("Hide");
        private Animator m_animator;

        private GameObject m_parentGameObject;

        [System.NonSerialized]
        public StatModifierType currentType;

        protected override void Start()
        {
            base.Start();

            m_animator = GetComponent<Animator>();
            // The icon must have a parent, because the parent slot object is what gets shown and
            // hidden, not the icon itself.
            m_parentGameObject = transform.parent.gameObject;
            m_parentGameObject.SetActive(false);
        }

        public void Show(StatModifierType type, StatBuffType buffType)
        {
            m_parentGameObject.SetActive(true);
            currentType = type;
            m_icon.sprite = InGameUI.Instance.BattleHUD.GetStatEffectIcon(type);
            // Only Negative uses the debuff sprites; Positive and Neutral both use the buff
            // sprites.
            m_background.sprite = buffType == StatBuffType.Negative ? m_debuffBG : m_buffBG;
            m_arrow.sprite = buffType == StatBuffType.Negative ? m_debuffArrow : m_buffArrow;
            // Neutral hides the arrow.
            m_arrow.gameObject.SetActive(buffType == StatBuffType.Neutral ? false : true);
        }

        public void Show(AttackType type)
        {
            m_parentGameObject.SetActive(true);
            // Attack gems are tagged AttackGem, so a removal by modifier type can find them.
            currentType = StatModifierType.AttackGem;
            m_icon.sprite = InGameUI.Instance.BattleHUD.GetAttackGemIcon(type);
            m_background.sprite = m_buffBG;
            m_arrow.gameObject.SetActive(false);
        }

        public void Hide()
        {
            // This only fires the trigger; the slot stays active until OnDisableEvent is called.
            m_animator.SetTrigger(m_animDodgeID);
        }

        public void OnDisableEvent()
        {
            m_parentGameObject.SetActive(false);
        }
    }
}
