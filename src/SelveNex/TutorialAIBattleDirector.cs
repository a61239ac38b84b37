/*
 * Scripted enemy turns for the tutorial battle. At the start the first two enemies are set to skip
 * their turns. While the battle's action counter is below 4, the basic ability is used on
 * party.finn with no dodge chance. From 4 to 8 the first special ability is used, and later turns
 * fall back to the normal AI.
 */
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class TutorialAIBattleDirector : AIBattleDirector
	{
		public override void StartBattle()
		{
			base.StartBattle();
			for(int ii = 0; ii < 2; ii++)
			{	
				m_battle.enemyTeam[ii].info.skipTurn = true;
			}
		}
		
		public override void SelectAction(IBattlePawn battlePawn)
		{
			if(m_battle.actionCounter < 4)
			{
				m_selectedAction = battlePawn.battleActions.basicAbility; 
				AbilityAction action = m_selectedAction as AbilityAction;
				battlePawn.battleActions.currentAction = m_selectedAction;
			
				action.dodgeChance = 0f;			
				action.targets = new List<IBattlePawn>(){SelveNexGame.ATInstance.party.finn};
				
				m_battle.currentState = BattleController.States.ExecuteAction;
			}
			else if(m_battle.actionCounter < 9)
			{
				m_selectedAction = battlePawn.battleActions.specialAbilities[0];
				AbilityAction action = m_selectedAction as AbilityAction;
				battlePawn.battleActions.currentAction = m_selectedAction;
				
				// Here actionCounter is 4 to 8, so actionCounter / 2 is at least 2 and the target
				// is party.finn.
				IBattlePawn target = m_battle.actionCounter / 2 > 0 ? SelveNexGame.ATInstance.party.finn : SelveNexGame.ATInstance.party.jake;
				
				action.targets = new List<IBattlePawn>(){target};
				
				m_battle.currentState = BattleController.States.ExecuteAction;
			}
			else
			{
				base.SelectAction(battlePawn);
			}
		}		
	}
}
