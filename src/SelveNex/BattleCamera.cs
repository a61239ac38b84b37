/*
 * Switches battle views by driving an Animator whose states a Cinemachine state-driven camera maps
 * to virtual cameras. StartBattle subscribes to the battle state and player action-selection
 * events; each handler turns an event into a BattleCameraStates value, and SetCameraState turns
 * that into Animator triggers plus a Position value taken from the acting pawn's battle position
 * index. Special ability views work by pointing the state-driven camera's last instruction at the
 * ability's own camera. EndBattle unsubscribes, restores the field of view saved by StartBattle
 * and deactivates the object.
 */
using UnityEngine;
using Cinemachine;

namespace Sellaren.SelveNex
{
	//To make easier to expand, create future states and check if any state needs additional behaviours
	// (Look at SetCameraState for a state behaviour)
	public class BattleCamera : MonoBehaviour
	{
		//The state at the local level
		public enum BattleCameraStates
		{
			TopView = 0,			//Default camera view
			Special,				//Looking at a target
			SelectAbility, 			//Looking at the enemies to show their hp
			SelectTarget, 			//Target Ally or target Enemy
			SelectItem, 			//Look only at enemycs and their strenghts
			Execute, 				//Execute any action selected by the player
			Tutorial,				//Show information of an ability, special camera view to focus on the player
			ResultScreen			//Show results of the battle
		}

		[SerializeField] private CinemachineStateDrivenCamera m_cameraController = null;
		[SerializeField] private CinemachineVirtualCamera m_lookAtCamera = null;
		[SerializeField] private Animator m_stateMachine = null;

		/// <summary>
		/// Counted once in Awake; the last instruction index is the slot reused for special ability
		/// cameras.
		/// </summary>
		private int m_instructionsCount;
		private float m_savedFOV;
		/// <summary>
		/// Set by the event handlers and TriggerFinnsUltimate, then read by SetCameraState.
		/// </summary>
		private IBattlePawn m_currentPawn;

		/// <summary>
		/// Animator parameter hashes are computed once so the triggers avoid string lookups.
		/// </summary>
		private int m_defaultID = Animator.StringToHash("TopView");
		private int m_abilitySelectionID = Animator.StringToHash("AbilitySelection");
		private int m_targetSelectionID = Animator.StringToHash("TargetSelection");
		private int m_enemySelectionID = Animator.StringToHash("EnemySelection");
		private int m_allySelectionID = Animator.StringToHash("AllySelection");
		private int m_itemSelectionID = Animator.StringToHash("ItemSelection");

		private int m_abilityExecutionID = Animator.StringToHash("ActionExecution");
		private int m_allyExecuteID = Animator.StringToHash("AllyExecute");
		private int m_enemyExecuteID = Animator.StringToHash("EnemyExecute");
		private int m_positionID = Animator.StringToHash("Position");

		private int m_specialID = Animator.StringToHash("SpecialAttack");

		private int m_resultScreenID = Animator.StringToHash("ResultScreen");

		private int m_closeUpID = Animator.StringToHash("CloseUp");

		public void Awake()
		{
			//This will get the additional Instruction for special attacks
			m_instructionsCount = m_cameraController.m_Instructions.Length;
		}

		//Set the current camera state to change the camera view
		private void SetCameraState( BattleCameraStates newState )
		{
			switch ( newState )
			{
				case BattleCameraStates.SelectAbility:
					// Without a current pawn, the ability and target selection states leave the
					// camera unchanged.
					if ( m_currentPawn != null )
					{
						m_stateMachine.SetTrigger( m_abilitySelectionID );
						m_stateMachine.SetInteger( m_positionID, m_currentPawn.battlePosition.index );
					}
					break;
				case BattleCameraStates.SelectTarget:
					if (m_currentPawn != null)
					{
						m_stateMachine.SetTrigger( m_targetSelectionID );
						m_stateMachine.SetInteger( m_positionID, m_currentPawn.battlePosition.index );
						
						// Friendly and self-targeting actions use the ally selection view; every
						// other target type uses the enemy view.
						TargetType target = ( m_currentPawn.battleActions.currentAction as TargetableAction ).targetType;
						if ( target == TargetType.Friendly || target == TargetType.Self)
						{
							m_stateMachine.SetTrigger( m_allySelectionID );
						}
						else
						{
							m_stateMachine.SetTrigger( m_enemySelectionID );
						}
					}
					break;
				case BattleCameraStates.SelectItem:
					m_stateMachine.SetTrigger( m_itemSelectionID );
					break;
				case BattleCameraStates.Execute:
					if ( m_currentPawn.team == Team.Player )
					{
						// Clears a pending TopView trigger so it cannot override the execution
						// view.
						m_stateMachine.ResetTrigger( m_defaultID );

						if ( m_currentPawn.battleActions.currentAction.actionType == BattleActionType.UseItem )
						{
							UseItemAction action = m_currentPawn.battleActions.currentAction as UseItemAction;
							TargetType target = action.currentTargetType;

							// A lone item target that is the user gets a close-up through the
							// look-at camera, placed at that pawn's lookAt transform.
							if ( action.size == 1 && action.targets[0] == m_currentPawn )
							{
								m_lookAtCamera.transform.position = action.targets[0].info.lookAt.position;
								m_lookAtCamera.transform.rotation = action.targets[0].info.lookAt.rotation;
								m_stateMachine.SetTrigger( m_closeUpID );
								return;
							}
							else
							{
								m_stateMachine.SetTrigger( m_abilityExecutionID );
								m_stateMachine.SetInteger( m_positionID, m_currentPawn.battlePosition.index );

								if ( target == TargetType.Friendly )
								{
									m_stateMachine.SetTrigger( m_allyExecuteID );
								}
								else
								{
									m_stateMachine.SetTrigger( m_enemyExecuteID );
								}

								break;
							}
						}
                    
						// Player actions that are not item uses always get the enemy execution
						// view.
						m_stateMachine.SetTrigger( m_abilityExecutionID );
						m_stateMachine.SetTrigger( m_enemyExecuteID );
						m_stateMachine.SetInteger( m_positionID, m_currentPawn.battlePosition.index );
					}
					else
					{
						// Enemy turns fall back to the top view.
						m_stateMachine.SetTrigger( m_defaultID );
					}
					break;
				case BattleCameraStates.Tutorial:
					// The close-up is only used when the current dialog event asks for it;
					// otherwise the view stays as it is.
					if ( SelveNexGame.ATInstance.battleController.currentDialogEvent.doCameraCloseUp )
					{
						m_lookAtCamera.transform.position = m_currentPawn.info.lookAt.position;
						m_lookAtCamera.transform.rotation = m_currentPawn.info.lookAt.rotation;
						m_stateMachine.ResetTrigger( m_defaultID );
						m_stateMachine.SetTrigger( m_closeUpID );
					}
					break;
				case BattleCameraStates.ResultScreen:
					// A battle flagged as run from leaves the camera without the result view.
					if ( !SelveNexGame.ATInstance.battleController.ranFromPreviousBattle )
					{
						m_stateMachine.SetTrigger( m_resultScreenID );
					}
					break;
				case BattleCameraStates.TopView:
					m_stateMachine.SetTrigger( m_defaultID );
					break;
				case BattleCameraStates.Special:
					if ( m_currentPawn != null )
					{
						AbilityExecutor executor = ( m_currentPawn.battleActions.currentAction as AbilityAction ).executor as AbilityExecutor;

						// The instruction is copied out, edited and written back on the later
						// assignment, since it is a value type.
						CinemachineStateDrivenCamera.Instruction temp = m_cameraController.m_Instructions[m_instructionsCount - 1];
						temp.m_VirtualCamera = executor.abilityCamera;

						// Ability cameras are activated here; the optional animator receives the
						// position index as a float.
						executor.abilityCamera.gameObject.SetActive( true );

						if ( executor.abilityCameraAnimator != null )
						{
							executor.abilityCameraAnimator.enabled = true;

							float pawnPositionIndex = (float)m_currentPawn.battlePosition.index;
							executor.abilityCameraAnimator.SetFloat( m_positionID, pawnPositionIndex );
						}

						m_cameraController.m_Instructions[m_instructionsCount - 1] = temp;

						m_stateMachine.ResetTrigger( m_defaultID );
						m_stateMachine.SetTrigger( m_specialID );
					}
					break;
			}
		}

		private void OnBattleStateChanged( BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn )
		{
			m_currentPawn = currentPawn;

			// This ultimate, at execution time, is handled apart from the switch below: it
			// switches to the top view only when the arena does not use the special ability
			// camera, and otherwise changes nothing here.
			if ( newState == BattleController.States.ExecuteAction && currentPawn.battleActions.currentAction.actionType == BattleActionType.UltimateAbility && ( currentPawn as ATPlayerPawn ).playerType == ATPlayerPawn.PlayerType.Finn )
			{
				if ( !SelveNexGame.ATInstance.battleController.currentArena.useSpecailAbilitiesCamera )
				{
					SetCameraState( BattleCameraStates.TopView );
				}
				return;
			}

			switch( newState )
			{
				case BattleController.States.ExecuteAction:

					bool animatedAbility = false;

					BattleActionType actionType = currentPawn.battleActions.currentAction.actionType;
					if ( actionType == BattleActionType.SpecialAbility || actionType == BattleActionType.UltimateAbility )
					{
						// Enemy abilities, or any ability in arenas that use the special camera,
						// are animated when the executor has its own camera.
						if ( currentPawn.team == Team.Enemy || SelveNexGame.ATInstance.battleController.currentArena.useSpecailAbilitiesCamera )
						{
							AbilityExecutor executor = ( currentPawn.battleActions.currentAction as AbilityAction ).executor as AbilityExecutor;

							if ( executor && executor.abilityCamera != null )
							{
								animatedAbility = true;
							}
						}
						else if ( actionType == BattleActionType.UltimateAbility )
						{
							// Without the arena flag, only the ultimates of these two player types
							// still get the special view.
							ATPlayerPawn.PlayerType type = ( currentPawn as ATPlayerPawn ).playerType;
							if ( type == ATPlayerPawn.PlayerType.BMO || type == ATPlayerPawn.PlayerType.Marceline )
							{
								animatedAbility = true;
							}
						}
					}

					if ( animatedAbility )
					{
						SetCameraState( BattleCameraStates.Special );
					}
					else
					{
						SetCameraState( BattleCameraStates.Execute );
					}

					break;
				case BattleController.States.TutorialMessage:
				{
					SetCameraState( BattleCameraStates.Tutorial );
					break;
				}
				case BattleController.States.ResultScreen:
					SetCameraState( BattleCameraStates.ResultScreen );
					break;
			}
		}

		//Change the camera state based on the action being selected
		private void OnActionSelectionStateChanged( PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn )
		{
			switch( newState )
			{
				// All three menu states share the ability selection view.
				case PlayerBattleDirector.States.SelectAction:
				case PlayerBattleDirector.States.SelectAbility:
				case PlayerBattleDirector.States.SelectSubAbility:
					SetCameraState( BattleCameraStates.SelectAbility );
					break;
				case PlayerBattleDirector.States.SelectItem:
					SetCameraState( BattleCameraStates.SelectItem );
					break;
				case PlayerBattleDirector.States.SelectTarget:
					BattleActionType actionType = currentPawn.battleActions.currentAction.actionType;
					// Ultimates skip the target selection view.
					if ( actionType != BattleActionType.UltimateAbility )
					{
						SetCameraState( BattleCameraStates.SelectTarget );
					}
					break;
			}
		}

		public void StartBattle()
		{
			//Hook to the battle director for callbacks
			BattleController battle = SelveNexGame.ATInstance.battleController;
			battle.OnBattleStateChanged += OnBattleStateChanged;

			//Allows to change state to select an action, target an ally or an enemy.
			battle.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;

			//Assigning the default fov for the last set of enemies.
			Camera defaultCamera = ATCameraController.ATInstance.GetComponent<Camera>();
			// Saved here so EndBattle can restore the main camera's field of view after the
			// battle.
			m_savedFOV = defaultCamera.fieldOfView;
		}

		//Hardcode the switching in of the camera once Finn dies
		public void TriggerFinnsUltimate( IBattlePawn finn )
		{
			m_currentPawn = finn;
			SetCameraState( BattleCameraStates.Special );
		}

		public void EndBattle()
		{
			//We remove the subscription from the battle controller call back
			BattleController battle = SelveNexGame.ATInstance.battleController;
			battle.OnBattleStateChanged -= OnBattleStateChanged;
			battle.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;

			//Making sure the fov was reverted to default
			Camera defaultCamera = ATCameraController.ATInstance.GetComponent<Camera>();
			defaultCamera.fieldOfView = m_savedFOV;

			//disable the game object so that it doesn't interfere with transitions
			gameObject.SetActive( false );
		}

		public void SwitchToDefaultCamera( )
		{
			// Fires the TopView trigger regardless of the current pawn.
			SetCameraState( BattleCameraStates.TopView );
		}
	}
}
