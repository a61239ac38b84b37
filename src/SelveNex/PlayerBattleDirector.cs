/*
 * Runs a human player's turn in battle as a state machine. It stays Idle until SelectAction is
 * given a pawn, then moves through the action, ability, sub-ability, item, target and
 * flee-confirmation states on radial stick input and confirm/cancel presses. The per-state
 * EnterState and Update handlers share the acting pawn, the highlighted indices, one reused target
 * list and an input gate that DoUpdate reopens each frame. A turn ends when the director sets
 * itself back to Idle and switches the BattleController to ExecuteAction. The four events report
 * state changes, the highlighted option, the pointer arrow and the current target set to
 * listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Fabric.Internal.Threading;

namespace Sellaren.SelveNex
{
	public class PlayerBattleDirector : StateMachine, IBattleDirector
	{
		public enum States
		{
			Idle,
			SelectAction,
			SelectAbility,
			SelectSubAbility,
			SelectItem,
			SelectTarget,
			ConfirmFlee
		}

		/// <summary>
		/// Raised from ChangingState on every transition with currentState, lastState and the
		/// acting pawn.
		/// </summary>
		public event PlayerActionSelectionStateHandler OnPlayerActionSelectionStateChanged;
		public event PlayerActionSelectionHandler OnPlayerActionSelectionChanged;
		public event PlayerActionSelectionArrowHandler OnPlayerActionSelectionArrowChanged;
		public event PlayerTargetSelectionHandler OnPlayerTargetSelectionChanged;

		/// <summary>
		/// Last action the stick pointed at; compared each frame so the selection event only fires
		/// when the highlight changes.
		/// </summary>
		private BattleActionType m_actionIdx;
		/// <summary>
		/// Set to -1 per turn and to int.MaxValue on entering the ability state, so the first
		/// comparison in Update sees a change and reports the current highlight.
		/// </summary>
		private int m_abilityIndex = 0;
		private int m_subAbilityIndex = 0;
		/// <summary>
		/// Index into the chosen side's position list of the first selected target; the
		/// target-moving methods shift it left or right.
		/// </summary>
		private int m_targetIdx = 0;

		protected BattleController m_battle = null;
		protected ATInputManager m_input = null;

		/// <summary>
		/// Registers the States enum with the base machine and starts Idle, so no selection handler
		/// runs before SelectAction.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			InitializeStates<States>();
			currentState = States.Idle;
		}
		
		/// <summary>
		/// Caches the battle controller and input manager; DoUpdate calls this while m_battle is
		/// unset and does nothing else that frame.
		/// </summary>
		protected virtual void StartBattle()
		{			
			m_battle = SelveNexGame.ATInstance.battleController;
			m_input = SelveNexGame.ATInstance.atInputManager;
		}
		
		public void EndBattle()
		{
			currentState = States.Idle;
		}

		/// <summary>
		/// When false, left/right presses in SelectTarget are ignored.
		/// </summary>
		protected bool m_updateTargetSelection = false;
		/// <summary>
		/// One list reused for every selection; it is cleared, never reallocated.
		/// </summary>
		protected List<IBattlePawn> m_selectedTargets = new List<IBattlePawn>(4);
		protected IBattlePawn m_currentPawn = null;
		#region Battle Action Selection
		
		/// <summary>
		/// Resets per-turn selection and re-allows backing out of target selection. The state is
		/// only assigned when not already SelectAction, so a call for another pawn while in that
		/// state doesn't rerun its enter handler.
		/// </summary>
		public virtual void SelectAction(IBattlePawn battlePawn)
		{
			m_canGoBack = true;
			m_currentPawn = battlePawn;
			// Kept so the select states can call UpdatePickAbility on it each frame.
			m_battleStateMachine = m_currentPawn.bsm as ATPlayerBattleStateMachine;
			m_actionIdx = BattleActionType.None;
			m_abilityIndex = -1;
			m_subAbilityIndex = -1;
			
			if((States)currentState != States.SelectAction)
			{
				currentState = States.SelectAction;
			}
		}

		private ATPlayerBattleStateMachine m_battleStateMachine = null;
		protected TargetableAction m_currentAction = null;
		
		
		private bool m_targetFriends = false;
		private bool m_wideAction = false;
		/// <summary>
		/// Input is closed on every transition, so the Update handlers ignore presses until
		/// DoUpdate reaches its last line again.
		/// </summary>
		protected override void ChangingState (Enum value)
		{
			m_inputEnabled = false;
			base.ChangingState (value);
			if(OnPlayerActionSelectionStateChanged != null)
			{
				OnPlayerActionSelectionStateChanged((States)currentState,(States)lastState,m_currentPawn);
			}
		}

		private bool m_inputEnabled = false;
		private TutorialCombatEvent m_currentTutorial = null;
		/// <summary>
		/// Per-frame driver. The first call only caches references, and nothing runs during a scene
		/// transition. Otherwise the state machine updates, then input is reopened for the next
		/// frame unless one of the listed tutorial messages is showing.
		/// </summary>
		public override void DoUpdate()
		{
			if(!m_battle)
			{
				StartBattle();
				return;
			}
			
			if(Singleton<TransitionController>.Instance.transitioning)
			{
				return;
			}
			
			SMUpdate();
			
			if(m_battle.currentTutorialEvent != null)
			{
				if((BattleController.States)m_battle.currentState == BattleController.States.TutorialMessage || (BattleController.States)m_battle.currentState == BattleController.States.SelectAction)
				{
					if ( 	m_battle.currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.AwesomeHit ||
							m_battle.currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.BunkEffectInfo ||
							m_battle.currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.EnergyInfo ||
							m_battle.currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.KnockedOut ||
							m_battle.currentTutorialEvent.tutorialType == CombatTutorialHUD.CombatTutorialType.Ultimate)
					{
						// Three-frame gate: the first frame closes input, the next records the
						// tutorial, and only a later confirm press finishes it. The press that led
						// here can't dismiss it, and the select handlers stay blocked meanwhile.
						if(m_inputEnabled)
						{
							m_inputEnabled = false;
						}
						else if(m_currentTutorial != m_battle.currentTutorialEvent)
						{
							m_currentTutorial = m_battle.currentTutorialEvent;
						}
						else if(m_input.confirmWasPressed)
						{
							m_battle.OnTutorialMessageFinished();
						}
				
						return;
					}
				}
			}
			
			m_inputEnabled = true;
		}

		/// <summary>
		/// Diagonals (rightUp, leftUp) are tested before plain right, left and up, so a diagonal
		/// reading wins. Dead zone or no match gives BUTTON_CENTER. Arrow listeners are told every
		/// call, with the arrow active only off centre.
		/// </summary>
		private BattleHUD.RadialMenuIconSelection GetRadialButtonSelected()
		{
			BattleHUD.RadialMenuIconSelection retval = BattleHUD.RadialMenuIconSelection.BUTTON_CENTER;
			
			if(!m_input.inDeadZone)
			{
				if(m_input.rightUpSelected)
				{
					retval = BattleHUD.RadialMenuIconSelection.BUTTON_3;
				}
				else if(m_input.rightSelected)
				{
					retval = BattleHUD.RadialMenuIconSelection.BUTTON_4;
				}
				else if(m_input.leftUpSelected)
				{
					retval = BattleHUD.RadialMenuIconSelection.BUTTON_1;
				}
				else if(m_input.leftSelected)
				{
					retval = BattleHUD.RadialMenuIconSelection.BUTTON_0;
				}
				else if(m_input.upSelected)
				{
					retval = BattleHUD.RadialMenuIconSelection.BUTTON_2;
				}
			}
			
			if(OnPlayerActionSelectionArrowChanged != null)
			{
				bool arrowIsActive = (retval != BattleHUD.RadialMenuIconSelection.BUTTON_CENTER);
				OnPlayerActionSelectionArrowChanged(m_input.pointerDirection,arrowIsActive);
			}
			
			return retval;
		}
		
		/// <summary>
		/// Lets cancel in SelectTarget go back; SelectAction sets it, and the PlayerType.Finn
		/// branch of UpdateUltimate clears it.
		/// </summary>
		bool m_canGoBack = false;
		protected virtual void SelectAction_EnterState()
		{
			// A pawn under FlipOut or Inspiratopn, or one using its super ability, skips the menu:
			// a basic ability is aimed at one random living enemy and executed at once.
			if(m_currentPawn.info.CheckBunkEffect(BunkEffectType.FlipOut) || 
               m_currentPawn.info.CheckItemEffect(ItemEffectType.Inspiratopn) || 
               m_currentPawn.info.usingSuperAbility)
			{
				m_selectedTargets.Clear();
				
				List<BattlePosition> opponents = m_battle.enemyBattlePositions;
				
				List<IBattlePawn> lastTargets = new List<IBattlePawn>(4);
				
				for(int ii = 0; ii < opponents.Count; ii++)
				{
					if(opponents[ii] != null && !opponents[ii].isEmpty && opponents[ii].pawn.isAlive)
					{
						lastTargets.Add(opponents[ii].pawn);
					}
				}
				
				int randIdx = SelveNexGame.ATInstance.random.Range(0,lastTargets.Count);
				
				m_selectedTargets.Add(lastTargets[randIdx]);
				
				
				m_currentPawn.battleActions.TrySetBattleAction(BattleActionType.BasicAbility);
				(m_currentPawn.battleActions.currentAction as BasicAbilityAction).targets = m_selectedTargets;
				// The director goes Idle before the controller executes, so no further menu input
				// is read this turn.
				currentState = States.Idle;
				
				m_battle.currentState = BattleController.States.ExecuteAction;
			}
			else
			{
				// The battle's escape rule overrides the flee block each time the menu opens.
				m_currentPawn.battleActions.fleeAction.isBlocked = !m_battle.canEscapeFromTheFight;
				
				BattleHUD.RadialMenuIconSelection orb = GetRadialButtonSelected();
				BattleActionType idx = Singleton<InGameUI>.Instance.BattleHUD.GetActionButtonMapping(orb);
				// Reports the current highlight immediately so the HUD matches the stick on entry.
				OnPlayerActionSelectionChanged(orb,m_currentPawn.battleActions.GetAction(idx));
			}
		}		
		
		protected virtual void SelectAction_Update()
		{
			// An ultimate press takes priority and ends this frame's handling.
			if(!m_inputEnabled || UpdateUltimate())
			{
				return;
			}
			
			m_battleStateMachine.UpdatePickAbility();
			
			BattleActionType newActionIdx = m_actionIdx;
			BattleHUD.RadialMenuIconSelection orb = GetRadialButtonSelected();
			newActionIdx = Singleton<InGameUI>.Instance.BattleHUD.GetActionButtonMapping(orb);
			
			if(m_actionIdx != newActionIdx)
			{
				m_actionIdx = newActionIdx;
				OnPlayerActionSelectionChanged(orb,m_currentPawn.battleActions.GetAction(newActionIdx));
			}
			
			// Confirm acts only when the HUD is ready and the pawn accepts the action; if
			// TrySetBattleAction returns false, the state stays.
			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState) && m_input.confirmWasPressed && m_currentPawn.battleActions.TrySetBattleAction(m_actionIdx))
			{	
				switch(m_actionIdx)
				{					
				case BattleActionType.BasicAbility:
					currentState = States.SelectTarget;
					break;
				case BattleActionType.SpecialAbility:
					currentState = States.SelectAbility;
					break;
				case BattleActionType.UseItem:					
					currentState = States.SelectItem;
					break;
				// Defence needs no target, so it executes straight from the menu.
				case BattleActionType.Defence:
					currentState = States.Idle;
					m_battle.currentState = BattleController.States.ExecuteAction;
					break;
				case BattleActionType.Flee:
					currentState = States.ConfirmFlee;
					break;
				}
			}
		}
		
		protected virtual void SelectAbility_EnterState()
		{
			// int.MaxValue forces the first Update to report the highlighted ability.
			m_abilityIndex = int.MaxValue;
		}
		
		protected virtual void SelectAbility_Update()
		{						
			if(!m_inputEnabled || UpdateUltimate())
			{
				return;
			}
			
			m_battleStateMachine.UpdatePickAbility();
			
			BattleHUD.RadialMenuIconSelection orb = GetRadialButtonSelected();
			int newAbilityIdx = Singleton<InGameUI>.Instance.BattleHUD.GetAbilityButtonMapping(orb);
			
			if(m_abilityIndex != newAbilityIdx)
			{
				m_abilityIndex = newAbilityIdx;
				// A mapping of -1 means no slot, so the orb is reported as centre.
				orb = newAbilityIdx == -1 ? BattleHUD.RadialMenuIconSelection.BUTTON_CENTER : orb;
				OnPlayerActionSelectionChanged(orb,m_currentPawn.battleActions.GetAction(BattleActionType.SpecialAbility,newAbilityIdx));
			}

			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState))
			{
				if(m_input.cancelWasPressed)
				{
					currentState = States.SelectAction;
				}
				else if(m_input.confirmWasPressed && m_abilityIndex >= 0 && m_currentPawn.battleActions.TrySetBattleAction(BattleActionType.SpecialAbility,newAbilityIdx))
				{
					currentState = States.SelectSubAbility;
				}
			}
		}

		protected virtual void SelectSubAbility_EnterState()
		{
			// Same int.MaxValue refresh as in SelectAbility_EnterState.
			m_subAbilityIndex = int.MaxValue;
		}

		protected virtual void SelectSubAbility_Update()
		{
			if(!m_inputEnabled || UpdateUltimate())
			{
				return;
			}
			
			m_battleStateMachine.UpdatePickAbility();
			
			BattleHUD.RadialMenuIconSelection orb = GetRadialButtonSelected();
			int newAbilityIdx = Singleton<InGameUI>.Instance.BattleHUD.GetAbilityButtonMapping(orb);
			
			if(m_subAbilityIndex != newAbilityIdx)
			{
				m_subAbilityIndex = newAbilityIdx;
				orb = newAbilityIdx == -1 ? BattleHUD.RadialMenuIconSelection.BUTTON_CENTER : orb;
				OnPlayerActionSelectionChanged(orb,m_currentPawn.battleActions.GetAction(BattleActionType.SubAbility,newAbilityIdx));
			}
			
			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState))
			{
				if(m_input.cancelWasPressed)
				{
					// Cancel returns one level, to the ability list, not to the main menu.
					currentState = States.SelectAbility;
				}
				else if(m_input.confirmWasPressed && m_subAbilityIndex >= 0 && m_currentPawn.battleActions.TrySetBattleAction(BattleActionType.SubAbility,newAbilityIdx))
				{
					currentState = States.SelectTarget;
				}
			}
		}

		/// <summary>
		/// Unlike the other select states, this neither checks m_inputEnabled nor handles the
		/// ultimate or stick.
		/// </summary>
		protected virtual void SelectItem_Update()
		{
			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState))
			{
				if(m_input.confirmWasPressed)
				{
					if(m_currentPawn.battleActions.TrySetBattleAction(BattleActionType.UseItem))
					{
						currentState = States.SelectTarget;
					}
				}
				else if(m_input.cancelWasPressed)
				{
					currentState = States.SelectAction;
				}
			}
		}
		#endregion

		#region Target Selection
		
		protected virtual void SelectTarget_EnterState()
		{
			m_selectedTargets.Clear();
			m_currentAction = m_currentPawn.battleActions.currentAction as TargetableAction;
			// Size 0 means the action targets its user: only the pawn is selected and moving is
			// disabled.
			if (m_currentAction.size == 0)
			{
				m_selectedTargets.Add(m_currentPawn);
				m_updateTargetSelection = false;
				OnPlayerTargetSelectionChanged(m_selectedTargets);
			}
			else
			{
				// Mixed actions start on the friendly side; up and down switch sides later.
				m_targetFriends = (m_currentAction.targetType == TargetType.Mixed || m_currentAction.targetType == TargetType.FriendlyWide || m_currentAction.targetType == TargetType.Friendly);
				m_wideAction = (m_currentAction.targetType == TargetType.FriendlyWide || m_currentAction.targetType == TargetType.HostileWide);
				
				ChooseInitialTargets();
			}
		}
		
		/// <summary>
		/// Picks the first valid position as anchor, then fills toward higher indices. Non-wide
		/// actions stop at the window of size positions, so gaps shrink it: with [A, empty, B] and
		/// size 2 only A is chosen. Wide actions keep scanning until size targets are found. With
		/// no valid position the list stays empty and the anchor is 0.
		/// </summary>
		protected virtual void ChooseInitialTargets()
		{	
			m_selectedTargets.Clear();
			
			List<BattlePosition> playerPositions = m_targetFriends ? m_battle.playerBattlePositions : m_battle.enemyBattlePositions;
			
			m_targetIdx = 0;
			for(int ii = 0; ii < playerPositions.Count; ii++)
			{
				if(CheckPosition(playerPositions[ii]))
				{
					m_targetIdx = ii;
					m_selectedTargets.Add(playerPositions[ii].pawn);
					break;
				}
			}
			
			int numberToAdd = UnityEngine.Mathf.Min(m_currentAction.size,playerPositions.Count);
			
			if(numberToAdd > 1)
			{
				for(int ii = m_targetIdx + 1; ii < playerPositions.Count && m_selectedTargets.Count < numberToAdd; ii++)	
				{
					if(CheckPosition(playerPositions[ii]))
					{
						m_selectedTargets.Add(playerPositions[ii].pawn);
					}
					
					if(ii + 1 >= (numberToAdd + m_targetIdx) && !m_wideAction)
						break;
				}
			}
			
			// Moving stays on while some positions are unselected, and always for Mixed actions.
			m_updateTargetSelection = (m_selectedTargets.Count < playerPositions.Count || m_currentAction.targetType == TargetType.Mixed);
			
			OnPlayerTargetSelectionChanged(m_selectedTargets);
		}
		
		protected virtual void SelectTarget_Update()
		{
			//if we have a toggle-able action, check for the switch
			if(m_currentAction.targetType == TargetType.Mixed)
			{
				// player can switch with up/down
				if (m_input.upWasPressed && m_targetFriends)
				{
					m_targetFriends = false;
					ChooseInitialTargets();
				}
				else if (m_input.downWasPressed && !m_targetFriends)
				{
					m_targetFriends = true;
					ChooseInitialTargets();
				}
			}
			
			if(m_updateTargetSelection)
			{
				if(m_input.rightWasPressed)
				{
					if(m_wideAction)
					{
						ChooseTargetsWide(true);
					}
					else
					{
						ChooseTargets(true);
					}
				}
				else if(m_input.leftWasPressed)
				{
					if(m_wideAction)
					{
						ChooseTargetsWide(false);
					}
					else
					{
						ChooseTargets(false);
					}
				}
			}
			
			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState))
			{
				if(m_input.cancelWasPressed && m_canGoBack)
				{
					m_currentPawn.battleActions.SetPreviousAction();
					// lastState is the state that led here: SelectAction, SelectSubAbility or
					// SelectItem.
					currentState = lastState;
				}
				else if(m_input.confirmWasPressed)
				{
					// Idle is set first, then the targets are handed to the action before the
					// controller executes.
					currentState = States.Idle;
					m_currentAction.targets = m_selectedTargets;
					m_battle.currentState = BattleController.States.ExecuteAction;
				}
			}
		}
		
		/// <summary>
		/// Wide movement wraps at both ends. The anchor moves to the next valid position, then
		/// targets fill forward from it, wrapping, until size are found or the anchor is reached.
		/// With four valid positions, size 3 and anchor 0, right gives 1,2,3 and left gives 3,0,1.
		/// If only the anchor is valid, nothing changes and no event fires.
		/// </summary>
		private void ChooseTargetsWide(bool right)
		{
			int newIdx = m_targetIdx;
			
			List<BattlePosition> players = m_targetFriends ? m_battle.playerBattlePositions : m_battle.enemyBattlePositions;
			int numberToAdd = m_currentAction.size;
			if(right)
			{
				do
				{
					newIdx++;
					if(newIdx >= players.Count)
					{
						newIdx = 0;
					}
				}
				while(!CheckPosition(players[newIdx]));
			}
			else
			{
				do
				{
					newIdx--;
					if(newIdx < 0)
					{
						newIdx = players.Count-1;
					}
				}
				while(!CheckPosition(players[newIdx]));
			}
			
			if(m_targetIdx != newIdx)
			{
				m_selectedTargets.Clear();
				
				m_targetIdx = newIdx;
				m_selectedTargets.Add(players[newIdx].pawn);
				
				if(numberToAdd > 1)
				{
					newIdx++;
					if(newIdx >= players.Count)
					{
						newIdx = 0;
					}
					
					while(newIdx != m_targetIdx && m_selectedTargets.Count < numberToAdd)
					{
						if(CheckPosition(players[newIdx]))
						{
							m_selectedTargets.Add(players[newIdx].pawn);
						}
						
						newIdx++;
						if(newIdx >= players.Count)
						{
							newIdx = 0;
						}		
					}
				}
				
				OnPlayerTargetSelectionChanged(m_selectedTargets);
			}
		}
		
		/// <summary>
		/// Non-wrapping window of size positions. Right moves to the next index that is valid or
		/// has a valid position within the window, but never beyond Count minus size; with 4
		/// positions and size 2 the anchor stops at 2. Left moves to the previous valid index and
		/// stops at 0. The window is then rebuilt from positions anchor to anchor plus size.
		/// </summary>
		private void ChooseTargets(bool right)
		{
			int newIdx = m_targetIdx;
			
			List<BattlePosition> players = m_targetFriends ? m_battle.playerBattlePositions : m_battle.enemyBattlePositions;
			int numberToAdd = m_currentAction.size;
			
			if(right)
			{
				while(true)
				{
					if(newIdx+1 > (players.Count-numberToAdd))
					{
						newIdx = m_targetIdx;
						break;
					} 
					else
					{
						if(!CheckPosition(players[++newIdx]))
						{
							bool isValid = false;
							for(int ii = 1; ii < numberToAdd; ii++)
							{
								if(CheckPosition(players[newIdx+ii]))
								{
									isValid = true;
									break;
								}
							}
							if(isValid)
							{
								break;
							}
						}
						else
						{
							break;
						}
					}
				}
			}
			else
			{
				while(true)
				{
					if(newIdx-1 < 0)
					{
						newIdx = m_targetIdx;
						break;
					}
					else if(CheckPosition(players[--newIdx]))
					{
						break;
					}
				}
			}
			
			if(newIdx != m_targetIdx)
			{
				m_targetIdx = newIdx;
				m_selectedTargets.Clear();
				
				for(int ii = m_targetIdx; ii < (m_targetIdx + m_currentAction.size); ii++)
				{
					if(CheckPosition(players[ii]))
					{
						m_selectedTargets.Add(players[ii].pawn);
					}
				}
				OnPlayerTargetSelectionChanged(m_selectedTargets);
			}
		}
		
		private bool CheckPosition(BattlePosition position)
		{
			// A position counts when occupied and its pawn is alive, or when the action can target
			// dead pawns.
			bool isValid = (!position.isEmpty && (position.pawn.isAlive || m_currentAction.canSeeDeadPeople));
			
			// When Jake uses a wide action, positions held by Jake are excluded; empty positions
			// and non-player pawns are left as they are.
			if(m_wideAction)
			{
				ATPlayerPawn player = m_currentPawn as ATPlayerPawn;
				if(player && player.playerType == ATPlayerPawn.PlayerType.Jake)
				{
					ATPlayerPawn target = position.isEmpty ? null : position.pawn as ATPlayerPawn;
					isValid &= !target || target.playerType != ATPlayerPawn.PlayerType.Jake;
				}
			}
			
			return isValid;
		}
		
		#endregion
		
		#region Confirm Flee
		
		BattleHUD.RadialMenuIconSelection m_confirmationIdx;
		protected virtual void ConfirmFlee_EnterState()
		{
			// Starting at centre makes the first Update report the highlight.
			m_confirmationIdx = BattleHUD.RadialMenuIconSelection.BUTTON_CENTER;
		}
		
		protected virtual void ConfirmFlee_Update()
		{
			if(!m_inputEnabled || UpdateUltimate())
			{
				return;
			}
			
			m_battleStateMachine.UpdatePickAbility();
			
			BattleHUD.RadialMenuIconSelection newOrb = GetRadialButtonSelected();
			
			if(m_confirmationIdx != newOrb)
			{
				OnPlayerActionSelectionChanged(newOrb,m_currentPawn.battleActions.GetAction(BattleActionType.Flee));
				m_confirmationIdx = newOrb;
			}

			if(Singleton<InGameUI>.Instance.BattleHUD.IsMenuReadyForInteraction((States)currentState))
			{
				if(m_input.confirmWasPressed)
				{
					// BUTTON_0 commits the flee chosen in the menu and BUTTON_4 backs out; confirm
					// on any other slot does nothing.
					switch(m_confirmationIdx)
					{					
					case BattleHUD.RadialMenuIconSelection.BUTTON_0:
						currentState = States.Idle;
						m_battle.currentState = BattleController.States.ExecuteAction;
						break;					
					case BattleHUD.RadialMenuIconSelection.BUTTON_4:
						currentState = States.SelectAction;
						break;
					}
				}
				else if(m_input.cancelWasPressed)
				{
					currentState = States.SelectAction;
				}
			}
		}
		#endregion
		
		#region Ultimate
		/// <summary>
		/// Needs a left-stick press, a ready super ability and the pawn accepting the action. For
		/// the Jake, Marceline and BMO types the action executes at once. For the Finn type, an
		/// animation and a camera sequence start, and backing out is disabled; the controller state
		/// isn't changed here. The charge is reset in every case, and true tells callers to skip
		/// the rest of their frame.
		/// </summary>
		protected bool UpdateUltimate()
		{
			if(m_input.leftStickWasPressed && m_currentPawn.info.isSuperAbilityReady && m_currentPawn.battleActions.TrySetBattleAction(BattleActionType.UltimateAbility))
			{
				switch((m_currentPawn as ATPlayerPawn).playerType)
				{
				case ATPlayerPawn.PlayerType.Jake:
				case ATPlayerPawn.PlayerType.Marceline:
				case ATPlayerPawn.PlayerType.BMO:
					currentState = States.Idle;
					m_battle.currentState = BattleController.States.ExecuteAction;
					break;
				case ATPlayerPawn.PlayerType.Finn:
					currentState = States.Idle;
					m_currentPawn.bsm.animator.SetTrigger(m_currentPawn.battleActions.ultimateAbility.animationID);
					m_battle.battleCamera.TriggerFinnsUltimate(m_currentPawn);
					m_canGoBack = false;
					break;
				}
				(m_currentPawn.info as PlayerPawnInfo).ResetUltimateAbility();
				return true;
			}
			return false;
		}
		#endregion
	}
}
