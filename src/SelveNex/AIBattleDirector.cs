/*
 * Picks an action and its targets for an AI-controlled pawn, then hands control back by setting
 * the battle controller to ExecuteAction on every path. SelectAction tries, in order, an inventory
 * item, a charged or preselected action, fleeing, status-driven fallbacks, a block, a special
 * ability and finally the basic ability. When the pawn belongs to a group, the choice is mirrored
 * onto living teammates. ChooseTargets then fills the chosen action's target list, using pairs for
 * two-target actions and the pawn's behaviours otherwise. StartBattle must run before SelectAction
 * so the controller reference is set.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleDirector : IBattleDirector
	{
		#region fields

		/// <summary>
		/// Cached on the first StartBattle call and reused after that; SelectAction writes its
		/// state through it.
		/// </summary>
		protected BattleController m_battle;

		protected BattleAction m_selectedAction;

		#endregion

		#region initialization

		public AIBattleDirector()
		{
		}

		public virtual void StartBattle()
		{
			// The controller is only fetched once, so later calls keep the reference found the
			// first time.
			if (m_battle == null)
			{
				m_battle = SelveNexGame.ATInstance.battleController;
			}
		}

		#endregion

		#region public

		/// <summary>
		/// Expects battlePawn.info to be an AIPawnInfo, because the explicit cast throws for any
		/// other type.
		/// </summary>
		public virtual void SelectAction(IBattlePawn battlePawn)
		{
			AIPawnInfo info = (AIPawnInfo)battlePawn.info;

			// Teammates' actions are cleared first. A teammate whose TrySetBattleAction fails
			// below keeps null, and ChooseTargets skips null actions when it shares targets.
			if (info.battleCount > 1)
			{
				List<IBattlePawn>.Enumerator it2 = info.teamMembers.GetEnumerator();

				while (it2.MoveNext())
				{
					it2.Current.battleActions.currentAction = null;
				}
			}

			BattleActionList pawn_actions = battlePawn.battleActions;

			// Item use outranks everything else. TryUseItem has already set the item and its
			// target, so ChooseTargets is not run on this path.
			if (TryUseItem(battlePawn))
			{
				pawn_actions.currentAction = pawn_actions.useItemAction;

				m_battle.currentState = BattleController.States.ExecuteAction;
				return;
			}

			BattleAction current_action = null;
			// Stays 0 unless one special ability is drawn at random from several. It is forwarded
			// with the action type to teammates.
			int ability_id = 0;
			
			// A charging pawn, or one whose action list preselects an action, keeps the
			// currentAction already stored and skips every other choice.
			if (battlePawn.bsm.isCharging || battlePawn.battleActions.PreSelectAction())
			{
				current_action = pawn_actions.currentAction;
			}
			else if (pawn_actions.TrySetBattleAction(BattleActionType.Flee))
			{
				m_battle.currentState = BattleController.States.ExecuteAction;
				return;
			}
			else if (info.CheckBunkEffect(BunkEffectType.FlipOut))
			{
				current_action = pawn_actions.basicAbility;
			}
			else if (info.CheckItemEffect(ItemEffectType.Inspiratopn))
			{
				if (pawn_actions.TrySetBattleAction(BattleActionType.UseItem))
				{
					m_battle.currentState = BattleController.States.ExecuteAction;
					return;
				}

				current_action = pawn_actions.basicAbility;
			}
			else
			{
				bool should_block = false;

				// A block needs both the block behaviour's consent and acceptance of the Defence
				// action. A PowerMaker block behaviour that declines instead forces a special
				// ability below whenever one is available.
				if (info.canBlock)
				{
					if (info.blockBehaviour.IsAvailable() && pawn_actions.TrySetBattleAction(BattleActionType.Defence))
					{
						m_battle.currentState = BattleController.States.ExecuteAction;
						return;
					}
					else if (info.blockBehaviour is AIBattleBehaviour_PowerMaker)
					{
						should_block = true;
					}
				}

				List<SpecialAbilityAction> available_abilities = new List<SpecialAbilityAction>();

				for (int i = 0; i < pawn_actions.specialAbilities.Count; i++)
				{
					SpecialAbilityAction ability = pawn_actions.specialAbilities[i] as SpecialAbilityAction;
					if (ability.isAvailable)
					{
						available_abilities.Add(ability);
					}
				}

				if (available_abilities.Count > 0)
				{
					// Otherwise the chance of using a special ability equals the fill of the enemy
					// side's action points. With 3 of 6 points, a roll of 0.5 or less picks one.
					if (!should_block)
					{
						float random_value = UnityEngine.Random.value;
						float attack_prcnt = (float)m_battle.enemyActionPoints / (float)m_battle.maxEnemyActionPoints;
						should_block = random_value <= attack_prcnt;
					}

					if (should_block)
					{
						if (available_abilities.Count == 1)
						{
							current_action = available_abilities[0];
						}
						else
						{
							// ability_id keeps the drawn index so teammates receive the same
							// value.
							ability_id = SelveNexGame.ATInstance.random.Range(0, available_abilities.Count);
							current_action = available_abilities[ability_id];
						}
					}
				}
			}

			// Reached when no special ability was available or the roll failed. The basic ability
			// is used, or the first special ability when the basic one is unavailable.
			if (current_action == null)
			{
				if (pawn_actions.basicAbility.isAvailable)
				{
					current_action = pawn_actions.basicAbility;
				}
				else
				{
					current_action = pawn_actions.specialAbilities[0];
				}
			}

			pawn_actions.currentAction = current_action;

			// Only living teammates copy the action type and ability_id, and their success is not
			// checked here.
			if (info.battleCount > 1)
			{
				for (int i = 0; i < info.teamMembers.Count; i++)
				{
					if (info.teamMembers[i].isAlive)
					{
						info.teamMembers[i].battleActions.TrySetBattleAction(current_action.actionType, ability_id);
					}
				}
			}

			// Runs after the mirroring so that the single-target path can copy the chosen targets
			// onto teammates' current actions.
			ChooseTargets(battlePawn);

			m_battle.currentState = BattleController.States.ExecuteAction;
		}

		/// <summary>
		/// Casts the current action to TargetableAction and fills its targets. Friendly and
		/// FriendlyWide actions draw candidates from enemyTeam, and all other target types draw
		/// from playerTeam.
		/// </summary>
		private void ChooseTargets(IBattlePawn pawn)
		{
			TargetableAction action = (TargetableAction)pawn.battleActions.currentAction;

			int target_size = action.size;
			bool targetting_player_team = action.targetType == TargetType.Friendly || action.targetType == TargetType.FriendlyWide;
			bool multi_target = action.targetType == TargetType.FriendlyWide || action.targetType == TargetType.HostileWide;

			List<IBattlePawn> potential_targets = targetting_player_team
				? SelveNexGame.ATInstance.battleController.enemyTeam
				: SelveNexGame.ATInstance.battleController.playerTeam;

			// Wide actions, or any action sized above two, take the whole candidate team when
			// their size covers it. For example, size 3 against 3 pawns takes all three, and a
			// wide size-2 action against 2 pawns does too.
			if (target_size >= potential_targets.Count && (target_size > 2 || multi_target))
			{
				action.targets = potential_targets;
				return;
			}

			List<IBattlePawn> targets = new List<IBattlePawn>(target_size);
			Random random = SelveNexGame.ATInstance.random;

			// Two-target actions pick a direction with a coin flip and avoid pawns with the Skunk
			// item effect where they can.
			if (target_size == 2)
			{
				bool go_right = random.value > 0.5f;

				if (multi_target)
				{
					// Wide pairs need not be adjacent. Going right, the leftmost non-Skunk pawn
					// (or index 0) is taken, and the second pawn is drawn from the ones after it.
					if (go_right)
					{
						int i = 0;
						for (i = 0; i < potential_targets.Count; i++)
						{
							if (!potential_targets[i].info.CheckItemEffect(ItemEffectType.Skunk))
							{
								targets.Add(potential_targets[i]);
								break;
							}
						}

						if (targets.Count == 0)
						{
							targets.Add(potential_targets[0]);
							i = 0;
						}

						if (i < potential_targets.Count - 1)
						{
							int index = random.Range(i + 1, potential_targets.Count);
							targets.Add(potential_targets[index]);

						}
						else
						{
							targets.Add(potential_targets[potential_targets.Count - 1]);
						}
					}
					else
					{
						// Going left, the rightmost non-Skunk pawn (or the last pawn) is taken,
						// and the pawn at index 0 becomes the second target.
						int i = 0;
						i = potential_targets.Count - 1;
						for (; i >= 0; i--)
						{
							if (!potential_targets[i].info.CheckItemEffect(ItemEffectType.Skunk))
							{
								targets.Add(potential_targets[i]);
								break;
							}
						}


						if (targets.Count == 0)
						{
							i = potential_targets.Count - 1;
							targets.Add(potential_targets[i]);
						}

						if (i < 0)
						{
							int index = random.Range(0, potential_targets.Count - 2);
							targets.Add(potential_targets[index]);

						}
						else
						{
							targets.Add(potential_targets[0]);
						}
					}
				}
				else
				{
					// Adjacent pairs: the scan runs from the left up to the second-to-last pawn.
					// It takes the first non-Skunk pawn whose right neighbour exists and is also
					// non-Skunk, together with that neighbour.
					if (go_right)
					{
						int i = 0;
						for (i = 0; i < potential_targets.Count - 1; i++)
						{
							if (!potential_targets[i].info.CheckItemEffect(ItemEffectType.Skunk))
							{
								IBattlePawn neighbour_right = potential_targets[i].battlePosition.GetNextRightNeighbour();
								if (neighbour_right != null && !neighbour_right.info.CheckItemEffect(ItemEffectType.Skunk))
								{
									targets.Add(potential_targets[i]);
									targets.Add(neighbour_right);
									break;
								}
							}
						}

						// If the scan ran out without a match, the first pawn with any right
						// neighbour is paired regardless of Skunk. If no pawn has one, targets
						// stays empty and the single-target path below runs.
						if (i == potential_targets.Count - 1)
						{
							for (i = 0; i < potential_targets.Count; i++)
							{
								IBattlePawn neighbour_right = potential_targets[i].battlePosition.GetNextRightNeighbour();
								if (neighbour_right != null)
								{
									targets.Add(potential_targets[i]);
									targets.Add(neighbour_right);
									break;
								}
							}
						}
					}
					else
					{
						int i = 0;
						// Mirror of the right-hand search: it scans from the last pawn down to
						// index 1 and uses left neighbours.
						for (i = potential_targets.Count - 1; i > 0; i--)
						{
							if (!potential_targets[i].info.CheckItemEffect(ItemEffectType.Skunk))
							{
								IBattlePawn neighbour_left = potential_targets[i].battlePosition.GetNextLeftNeighbour();
								if (neighbour_left != null && !neighbour_left.info.CheckItemEffect(ItemEffectType.Skunk))
								{
									targets.Add(potential_targets[i]);
									targets.Add(neighbour_left);
									break;
								}
							}
						}

						if (i == 0)
						{
							for (i = potential_targets.Count - 1; i > 0; i--)
							{
								IBattlePawn neighbour_left = potential_targets[i].battlePosition.GetNextLeftNeighbour();
								if (neighbour_left != null)
								{
									targets.Add(potential_targets[i]);
									targets.Add(neighbour_left);
									break;
								}
							}
						}
					}
				}
			}

			// The list is empty for sizes other than two that did not cover the whole team, and
			// for pairs that could not be formed.
			if (targets.Count > 0)
			{
				action.targets = targets;
			}
			else
			{
				AIPawnInfo pawn_info = (AIPawnInfo)pawn.info;

				AIBattleBehaviour behaviour = null;

				// Status-driven pawns use their alarmed behaviour or behaviours[0]. Otherwise a
				// random available behaviour from index 1 onward is used, with behaviours[0] as
				// the default when none qualifies.
				if (pawn_info.CheckBunkEffect(BunkEffectType.FlipOut) || pawn_info.CheckItemEffect(ItemEffectType.Inspiratopn))
				{
					if (pawn_info.isAlarmed)
					{
						behaviour = pawn_info.alarmedBehaviour;
					}
					else
					{
						behaviour = pawn_info.behaviours[0];
					}
				}
				else
				{
					List<AIBattleBehaviour> available_behaviours = new List<AIBattleBehaviour>();
					for (int i = 1; i < pawn_info.behaviours.Count; i++)
					{
						if (pawn_info.behaviours[i].IsAvailable())
						{
							available_behaviours.Add(pawn_info.behaviours[i]);
						}
					}

					if (available_behaviours.Count > 0)
					{
						if (available_behaviours.Count == 1)
						{
							behaviour = available_behaviours[0];
						}
						else
						{
							// UnityEngine.Random.Range with int bounds excludes the upper bound,
							// so the index always lands inside the list.
							int id = UnityEngine.Random.Range(0, available_behaviours.Count);
							behaviour = available_behaviours[id];
						}
					}
					else
					{
						behaviour = pawn_info.behaviours[0];
					}
				}

				IBattlePawn target = behaviour.SelectTarget(action, null);
				// With no suggested target, a pawn that can block switches to Defence and leaves
				// this action's targets untouched. Otherwise a random candidate is chosen.
				if (target == null)
				{
					if (!pawn.bsm.isCharging && pawn_info.canBlock && pawn.battleActions.TrySetBattleAction(BattleActionType.Defence))
					{
						return;
					}

					int target_id = Game.Instance.random.Range(0, potential_targets.Count);
					target = potential_targets[target_id];
				}
				else
				{
					// A dead suggestion is replaced by a random living candidate, or by the first
					// candidate if none is alive.
					if (!target.isAlive)
					{
						List<IBattlePawn> possible_targets = new List<IBattlePawn>();
						for (int i = 0; i < potential_targets.Count; i++)
						{
							if (potential_targets[i].isAlive)
							{
								possible_targets.Add(potential_targets[i]);
							}
						}

						if (possible_targets.Count == 0)
						{
							possible_targets.Add(potential_targets[0]);
						}

						int target_id = Game.Instance.random.Range(0, possible_targets.Count);

						target = possible_targets[target_id];
					}
				}

				targets.Add(target);
				action.targets = targets;

				// Group members share this single-target list except for UseItem and None actions.
				// Pair and whole-team choices made above are not shared.
				if (pawn_info.battleCount > 1 && action.actionType != BattleActionType.UseItem && action.actionType != BattleActionType.None)
				{
					for (int i = 0; i < pawn_info.teamMembers.Count; i++)
					{
						if (pawn_info.teamMembers[i].battleActions.currentAction != null)
						{
							((TargetableAction)pawn_info.teamMembers[i].battleActions.currentAction).targets = targets;
						}
					}
				}
			}
		}

		#endregion

		#region protected
		#endregion

		#region private

		/// <summary>
		/// Succeeds only when the pawn may use items, is not under FlipOut, has an available item
		/// action and an AI inventory, and that inventory picks an item. On success the action
		/// receives the item and a one-pawn target list. A false result leaves the action
		/// untouched.
		/// </summary>
		private bool TryUseItem(IBattlePawn pawn)
		{
			if (pawn.info.canUseItems && !pawn.info.CheckBunkEffect(BunkEffectType.FlipOut))
			{
				UseItemAction item_action = pawn.battleActions.useItemAction;

				if (item_action != null && item_action.isAvailable)
				{
					ATAIInventory inventory = (pawn.info as AIPawnInfo).inventory;
					if (inventory != null)
					{
						ATInventoryItem chosen_item = null;
						IBattlePawn target = null;

						if (inventory.TryChooseItem(ref chosen_item, ref target))
						{
							item_action.item = chosen_item;
							var targets = new List<IBattlePawn>(1);
							targets.Add(target);
							item_action.targets = targets;
							return true;
						}
					}
				}
			}

			return false;
		}

		#endregion
	}
}
