/*
 * A single radial menu button that shows one battle action's icon, tint and AP cost, and reflects
 * locked, unaffordable and selected states through animator parameters. The menu calls
 * InitButtonData once, then SetAction or SetIcon on each state change, and starts SetSelected as a
 * coroutine to move the highlight.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class BattleActionSelectionButton : MonoBehaviour
	{
        [SerializeField]
        private Animator m_buttonAnimator;

        [SerializeField]
        private Image m_iconImage;

        [SerializeField]
        private BattleAPCostButton m_apCostIcon;

        [SerializeField]
        private Image m_backgroundImage;

        [SerializeField]
        private AttackTypeIcon m_attackTypeIcon;

        [SerializeField]
        private List<AnimatorOverrideController> m_positionalAnimators;

        [SerializeField]
        private GameObject m_tutorialGlow;

        private int m_animIsSelectedID;

        private int m_animIsLockedID;

        private int m_animNoAPID;

        private BattleAction m_battleAction;
        public BattleAction action { get { return m_battleAction; } }

        private BattleHUD.RadialMenuIconSelection m_menuIndex;

        private Color m_tint;

        /// <summary>
        /// Must run before SetAction or SetSelected, since the animator parameter hashes are only
        /// computed here. The menu index selects the positional animator override, so
        /// m_positionalAnimators needs an entry for every index used.
        /// </summary>
        public void InitButtonData (BattleHUD.RadialMenuIconSelection menuIndex, Color tint)
        {
            m_menuIndex = menuIndex;
            m_buttonAnimator.runtimeAnimatorController = m_positionalAnimators [(int)m_menuIndex];
            m_backgroundImage.color = tint;
            m_tint = tint;
            m_apCostIcon.SetAPCost(0);
            m_animIsSelectedID = Animator.StringToHash ("IsSelected");
            m_animNoAPID = Animator.StringToHash ("HasNoAP");
            m_animIsLockedID = Animator.StringToHash ("IsLocked");
        }

        public IEnumerator SetSelected (BattleHUD.RadialMenuIconSelection actionType, bool normalSelection = true)
        {
            // Waits one frame first. Inactive buttons, empty buttons and blocked actions are then
            // left unchanged.
            yield return null;
            if (gameObject.activeSelf && m_battleAction != null && !m_battleAction.isBlocked) {
                if (normalSelection) {
                    // A normal selection sets IsSelected only when the selected index matches this
                    // button's index. Passing false forces it on.
                    m_buttonAnimator.SetBool (m_animIsSelectedID, actionType == m_menuIndex);
                } else {
                    m_buttonAnimator.SetBool (m_animIsSelectedID, true);
                }
            }
        }

        public void EneabeGlow(bool enable)
        {
            m_tutorialGlow.gameObject.SetActive(enable);
        }

        public void SetAction (BattleAction action)
        {
            m_battleAction = action;
            if (action == null) {
                gameObject.SetActive (false);
            } else {
                gameObject.SetActive (true);
                m_apCostIcon.SetAPCost (action.isUnlocked ? action.cost : 0);
                // Rebind clears the previous action's animator parameters before the locked or
                // no-AP flag is set.
                m_buttonAnimator.Rebind ();
                m_iconImage.overrideSprite = action.icon;
                m_backgroundImage.color = m_tint;
                // A locked action shows no icon and a zero cost. An unlocked action that is not
                // available keeps its icon and cost but plays HasNoAP.
                if (!action.isUnlocked) {
                    m_iconImage.overrideSprite = null;
                    m_buttonAnimator.SetBool (m_animIsLockedID, true);
                } else if (!action.isAvailable) {
                    m_buttonAnimator.SetBool (m_animNoAPID, true);
                }
            }
        }

        /// <summary>
        /// Swaps in a plain icon and color but keeps the stored action, so action still returns the
        /// previous one.
        /// </summary>
        public void SetIcon(Sprite sprite, Color color)
        {
            gameObject.SetActive(true);
            m_apCostIcon.SetAPCost(0);
            m_buttonAnimator.Rebind();
            m_iconImage.overrideSprite = sprite;
            m_backgroundImage.color = color;
        }
    }
}
