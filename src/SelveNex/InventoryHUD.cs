/*
 * Battle item menu built on ItemsGrid that opens and closes with the player's action-selection
 * state. StartBattle subscribes to the battle director and EndBattle unsubscribes; in between,
 * entering SelectItem shows the grid and captures the current pawn's UseItemAction, and each
 * button selection writes its item into that action.
 */
using UnityEngine;
using UnityEngine.UI;
using Fabric;

namespace Sellaren.SelveNex
{
    public class InventoryHUD : ItemsGrid
    {
        private UseItemAction m_useItemAction;

        private bool m_isTutorial;

        public ATInventoryItem item { get { return m_buttons[m_currentButtonIndex].item; } }

        protected override void Start()
        {
            base.Start();

            gameObject.SetActive(false);
        }

        public void StartBattle()
        {
            var battle = SelveNexGame.ATInstance.battleController;
            battle.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;

            m_canSwitchTabs = true;

            m_isTutorial = battle.isTutorial;
        }

        public void EndBattle()
        {
            SelveNexGame.ATInstance.battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            m_isTutorial = false;
        }

        private void OnActionSelectionStateChanged(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
        {
            if (m_isTutorial)
            {
                var battle = SelveNexGame.ATInstance.battleController;
                var tutorialActionSelector = battle.playerBattleDirector as TutorialPlayerBattleDirector;
                // In a tutorial battle, tab switching is allowed only while the tutorial director
                // reports items as available, re-read on every state change.
                m_canSwitchTabs = tutorialActionSelector.itemsAreAvailable;
            }

            if(newState == PlayerBattleDirector.States.SelectItem)
            {
                m_isActive = true;
                // If the object was inactive this runs ItemsGrid.OnEnable, which resets to the
                // first tab and empties the buttons.
                gameObject.SetActive(true);
                m_animator.SetBool(m_visibleID, true);

                m_useItemAction = currentPawn.battleActions.currentAction as UseItemAction;

                Fabric.EventManager.Instance.PostEvent(m_sndMenuOpenEventID);
            }
            else if(lastState == PlayerBattleDirector.States.SelectItem)
            {
                m_isActive = false;
                m_animator.SetBool(m_visibleID, false);
                // Leaving item selection for any state hides the grid and clears the button and
                // tab highlight; only a move to target selection plays the select sound.
                m_buttons[m_currentButtonIndex].Deselect();
                SetTabSelected(m_currentTab, false);

                if (newState == PlayerBattleDirector.States.SelectTarget)
                {
                    Fabric.EventManager.Instance.PostEvent(m_sndSelectItemEventID);
                }
            }
        }

        protected override void OnButtonSelected()
        {
            base.OnButtonSelected();

            // Relies on the action captured when SelectItem was entered.
            m_useItemAction.item = m_buttons[m_currentButtonIndex].item;
        }
    }
}
