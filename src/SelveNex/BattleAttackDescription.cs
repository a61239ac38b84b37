/*
 * Shows the name and type icon of a special ability while it executes, on a panel serving either
 * the player side or the other team. StartBattle subscribes to the battle controller's state
 * changes and hides the panel, and EndBattle unsubscribes. Leaving the execute state hides the
 * panel again.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
	public class BattleAttackDescription : MonoBehaviour
	{
        [SerializeField]
        private AttackTypeIcon m_icon;

        [SerializeField]
        private TextMeshProUGUI m_textDescription;

        [SerializeField]
        private GameObject m_textBackground;

        /// <summary>
        /// Selects which side this panel serves. It is compared with whether the acting pawn is on
        /// Team.Player.
        /// </summary>
        [SerializeField]
        private bool m_player;

        [SerializeField]
        private Animator m_animator;

        public void StartBattle ()
        {
            BattleController battleController = SelveNexGame.ATInstance.battleController;
            battleController.OnBattleStateChanged += BattleStateChanged;
            gameObject.SetActive (false);
        }

        public void EndBattle ()
        {
            BattleController battleController = SelveNexGame.ATInstance.battleController;
            battleController.OnBattleStateChanged -= BattleStateChanged;
        }

        public void BattleStateChanged (BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
        {
            // Only special ability actions open the panel, and only for the matching side. Any
            // other transition out of ExecuteAction hides it.
            if (newState == BattleController.States.ExecuteAction && currentPawn.battleActions.currentAction.actionType == BattleActionType.SpecialAbility) {
                bool isPlayer = currentPawn.team == Team.Player;
                if (isPlayer == m_player) {
                    gameObject.SetActive (true);
                    StartCoroutine (Show (currentPawn));
                }
            } else if (lastState == BattleController.States.ExecuteAction) {
                gameObject.SetActive (false);
            }
        }

        /// <summary>
        /// Holds the animator off for 0.2 seconds, then sets the icon and clears the text. The
        /// ability name appears after another 0.2 seconds, about 0.4 seconds in all.
        /// </summary>
        IEnumerator Show (IBattlePawn currentPawn)
        {
            m_textBackground.gameObject.SetActive (false);
            // The as cast yields null when the current action is not an AbilityAction.
            AbilityAction ability = currentPawn.battleActions.currentAction as AbilityAction;
            m_animator.enabled = false;
            yield return new WaitForSeconds (0.2f);
            m_animator.enabled = true;
            m_icon.SetIconByType(ability.type);
            m_textDescription.gameObject.SetActive (true);
            m_textDescription.text = string.Empty;
            yield return new WaitForSeconds (0.2f);
            m_textDescription.text = ability.name;
        }
    }
}
