/*
 * Extends the player director with a scripted tutorial. On battle start every event is initialised
 * and the first message is shown at once. Later messages follow when the battle's action counter
 * equals an event's eventNumber, and one more follows the first enemy death. During menu turns,
 * actions are blocked according to the counter. A stick hint reappears after a stretch without
 * input.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class TutorialPlayerBattleDirector : PlayerBattleDirector
	{
		/// <summary>
		/// Ordered steps; m_tutorialCounter points at the next one to show.
		/// </summary>
		[SerializeField] private List<TutorialCombatEvent> m_tutorialDialogList;
		[SerializeField] private float m_showStickAnimationTimer = 3f;

		private int m_tutorialCounter = 0;
		private bool m_showStickAnimation = false;
		/// <summary>
		/// Turned on at action counter 4 and reset at battle start.
		/// </summary>
		[NonSerialized] public bool itemsAreAvailable = false;

		/// <summary>
		/// Seconds left before the stick hint shows; -1 marks a hint just dismissed by input.
		/// </summary>
		private float m_noInputTimer = 0;
		
		protected override void StartBattle()
		{
			base.StartBattle();
			for(int ii = 0; ii < m_tutorialDialogList.Count; ii++)
			{
				m_tutorialDialogList[ii].Init();
			}
		
			m_tutorialCounter = 0;
			ShowNextTutorialMessage();
			
			for(int ii = 0; ii < m_battle.enemyTeam.Count; ii++)
			{	
				m_battle.enemyTeam[ii].OnDeath += OnEnemyDeath;
			}
			
			itemsAreAvailable = false;
		}

		public void CheckTutorialMessage()
		{
			// Shows the next event only when its eventNumber equals the battle's current
			// actionCounter.
			if(m_tutorialCounter < m_tutorialDialogList.Count && m_battle.actionCounter == m_tutorialDialogList[m_tutorialCounter].eventNumber)
			{
				ShowNextTutorialMessage();
			}
		}
		
		public void ShowNextTutorialMessage()
		{
			// Post-increment: shows the event at the counter, then advances it.
			m_battle.ShowTutorialMessage(m_tutorialDialogList[m_tutorialCounter++]);
		}
		
		protected override void SelectAction_EnterState()
		{
			// Runs after the base, so flee stays blocked here even when the battle allows escape.
			base.SelectAction_EnterState();
						
			int currentCounter = m_battle.actionCounter;
			
			m_showStickAnimation = false;
			
			switch(currentCounter)
			{
			case 0:
				m_currentPawn.battleActions.fleeAction.isBlocked = true;
				m_currentPawn.battleActions.specialAbility.isBlocked = true;
				m_currentPawn.battleActions.useItemAction.isBlocked = true;
				m_currentPawn.battleActions.defendAction.isBlocked = true;
                m_showStickAnimation = true;
                m_noInputTimer = m_showStickAnimationTimer;
				break;
			case 3:
				m_currentPawn.battleActions.fleeAction.isBlocked = true;
				m_currentPawn.battleActions.specialAbility.isBlocked = true;
				// At counter 3 the basic ability is blocked only while an item can be used.
				m_currentPawn.battleActions.basicAbility.isBlocked = m_currentPawn.battleActions.useItemAction.isAvailable;
				m_currentPawn.battleActions.defendAction.isBlocked = true;
				break;
			case 4:
				// At counter 4 only the special ability stays usable.
				itemsAreAvailable = true;
				m_currentPawn.battleActions.fleeAction.isBlocked = true;
				m_currentPawn.battleActions.basicAbility.isBlocked = true;
				m_currentPawn.battleActions.useItemAction.isBlocked = true;
				m_currentPawn.battleActions.defendAction.isBlocked = true;
				break;
			default:			
				m_currentPawn.battleActions.fleeAction.isBlocked = true;
				m_currentPawn.battleActions.specialAbility.isBlocked = false;
				m_currentPawn.battleActions.basicAbility.isBlocked = false;
				m_currentPawn.battleActions.useItemAction.isBlocked = false;
				m_currentPawn.battleActions.defendAction.isBlocked = false;
				break;
			}
		}
		
		protected override void SelectAction_Update()
		{
			base.SelectAction_Update();
			if (m_showStickAnimation)
			{
				ShowStickAnimation(true);
			}
		}

		/// <summary>
		/// Clears every block and hides the up-direction stick hint.
		/// </summary>
		protected void SelectAction_ExitState()
		{
			m_currentPawn.battleActions.fleeAction.isBlocked = false;
			m_currentPawn.battleActions.specialAbility.isBlocked = false;
			m_currentPawn.battleActions.basicAbility.isBlocked = false;
			m_currentPawn.battleActions.useItemAction.isBlocked = false;
			m_currentPawn.battleActions.defendAction.isBlocked = false;
			Singleton<InGameUI>.Instance.BattleHUD.tutorialHUD.ShowStickAnimation(true, false);
		}
		
		protected override void SelectAbility_EnterState()
		{
			base.SelectAbility_EnterState();
		}
		
		protected override void SelectAbility_Update()
		{	
			base.SelectAbility_Update();
		}

		protected override void SelectSubAbility_EnterState()
		{
			base.SelectSubAbility_EnterState();
		}
		
		protected override void SelectSubAbility_Update()
		{
			base.SelectSubAbility_Update();
		}
		
		protected override void SelectItem_Update()
		{
			base.SelectItem_Update();
		}
		
		protected override void SelectTarget_EnterState()
		{
			base.SelectTarget_EnterState();
			m_showStickAnimation = false;
			// At counter 0 the left/right hint is armed and the chosen ability gets a dodge chance
			// of 0.
			if(m_battle.actionCounter == 0)
			{
                m_showStickAnimation = true;
                m_noInputTimer = m_showStickAnimationTimer;
                (m_currentAction as AbilityAction).dodgeChance = 0f;
			}
			else if(m_battle.actionCounter == 3)
			{
				AbilityAction action = m_currentAction as AbilityAction;
				if(action != null)
				{
					action.dodgeChance = 1f;
				}
				else
				{
					// At counter 3 a non-ability action, such as an item, keeps its initial
					// targets and can't move them.
					m_updateTargetSelection = false;
				}
			}
		}
		
		protected override void SelectTarget_Update()
		{
			base.SelectTarget_Update();
			if (m_showStickAnimation)
			{
				ShowStickAnimation(false);
			}
		}
		
		protected override void ConfirmFlee_EnterState()
		{
			base.ConfirmFlee_EnterState();
		}
		
		protected override void ConfirmFlee_Update()
		{
			base.ConfirmFlee_Update();
		}
		
		/// <summary>
		/// The timer counts down; when it goes below zero the hint shows and the timer restarts.
		/// Matching input hides the hint and sets the timer to -1, and the next idle frame restarts
		/// the countdown. The true direction checks up presses (menu); false checks left/right
		/// (targets).
		/// </summary>
		private void ShowStickAnimation(bool direction)
		{
			if (m_noInputTimer > 0f)
			{
				m_noInputTimer -= UpdateManager.deltaTime;
				if (m_noInputTimer < 0f )
				{
					Singleton<InGameUI>.Instance.BattleHUD.tutorialHUD.ShowStickAnimation(direction, true);
				}
			}
			if ((direction && m_input.upPressed) || (!direction && (m_input.leftPressed || m_input.rightPressed)) || (m_input.confirmWasPressed || m_input.cancelWasPressed))
			{
				m_noInputTimer = -1;
				Singleton<InGameUI>.Instance.BattleHUD.tutorialHUD.ShowStickAnimation(direction, false);
			}
			else if (m_noInputTimer < 0)
			{
				m_noInputTimer = m_showStickAnimationTimer;
			}
			
		}
		
		private void OnEnemyDeath(IBattlePawn instigator,IBattlePawn pawn,bool overskronked)
		{
			// The first enemy death unsubscribes from every enemy, so only one extra message
			// appears.
			pawn.OnDeath -= OnEnemyDeath;
			
			for(int ii = 0; ii < m_battle.enemyTeam.Count; ii++)
			{	
				m_battle.enemyTeam[ii].OnDeath -= OnEnemyDeath;
			}
			
			ShowNextTutorialMessage();
		}
	}
}
