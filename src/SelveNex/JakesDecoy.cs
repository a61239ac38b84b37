/*
 * Runs jake's decoy ability on friendly targets. ExecuteAction picks a decoy figure for each
 * target and sorts the figures into left and right slots by battle position index. It also sets
 * the animator's DecoyType from how far the targets reach on each side. Animation events then show
 * the decoy in each slot. StopAbility hides the decoys one by one and resets the animator. It
 * starts on jake's death, on an added bunk effect, at jake's next action selection, or on the
 * results screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakesDecoy : JakesAbility
	{
		[SerializeField]
		private Decoy m_decoyFinn;
		[SerializeField]
		private Decoy m_decoyBmo;
		[SerializeField]
		private Decoy m_decoyMarceline;

		private int m_decoyID = Animator.StringToHash("DecoyType");

		private Decoy m_leftDecoy1;
		private Decoy m_leftDecoy2;
		private Decoy m_rightDecoy1;
		private Decoy m_rightDecoy2;
		private bool m_died;
		private BattleController m_bc;
		private JakePawnInfo m_info;

		public override bool isAvailable
		{
			get
			{
				// Requires at least one teammate besides jake.
				return m_bc.playerTeam.Count > 1;
			}
		}

		public override void Init(BattleAction action)
		{
			base.Init(action);
			ability.targetType = TargetType.FriendlyWide;
			m_bc = SelveNexGame.ATInstance.battleController;
			m_info = m_action.owner.info as JakePawnInfo;
		}

		public override void ExecuteAction(EndActionCallBack endAction)
		{
			base.ExecuteAction(endAction);
			// minus and plus record the farthest target distance to the left and right of jake's
			// index.
			var type = 4;
			var decoy = ability.owner.battlePosition.index;
			var minus = 0;
			var plus = 0;
			m_leftDecoy1 = m_leftDecoy2 = m_rightDecoy1 = m_rightDecoy2 = null;
			m_action.owner.OnDeath += OnDeath;
			m_info.SetDecoyState(true);
			for (int i = 0; i < currentTargets.Count; i++)
			{
				Decoy attachment = null;
				switch ((currentTargets[i] as ATPlayerPawn).playerType)
				{
				case ATPlayerPawn.PlayerType.BMO:
					attachment = m_decoyBmo;
					break;
				case ATPlayerPawn.PlayerType.Finn:
					attachment = m_decoyFinn;
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					attachment = m_decoyMarceline;
					break;
				}
				attachment.SetUp(m_action.owner, currentTargets[i]);
				var index = currentTargets[i].battlePosition.index;
				// An index one below jake fills the inner left slot and any lower index fills the
				// outer one; the right side works the same way.
				if (index < decoy)
				{
					if (index == decoy - 1)
					{
						m_leftDecoy1 = attachment;
					}
					else
					{
						m_leftDecoy2 = attachment;
					}
					if (index < decoy - minus)
					{
						minus = decoy - index;
					}
				}
				else
				{
					if (index == decoy + 1)
					{
						m_rightDecoy1 = attachment;
					}
					else
					{
						m_rightDecoy2 = attachment;
					}
					if (index > decoy + plus)
					{
						plus = index - decoy;
					}
				}
			}
			// Targets at jake+1 alone give type 0, jake-1 and jake+1 give 2, and jake+1 and jake+2
			// give 3; every other spread falls to 4.
			if (plus == 1 && minus == 0)
			{
				type = 0;
			}
			else if (plus == 0 && minus == 1)
			{
				type = 1;
			}
			else if (plus == 1 && minus == 1)
			{
				type = 2;
			}
			else if (plus == 2 && minus == 0)
			{
				type = 3;
			}
			else
			{
				type = 4;
			}
			ability.owner.bsm.animator.SetInteger(m_decoyID, type);
			// Keeps jake X shown through the base EndAction until the "Hide" event sets this back
			// to true.
			m_hideJakeX = false;
			m_died = false;
			m_bc.OnBattleStateChanged += OnBattleStateChanged;
		}

		private void OnDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
		{
			m_died = true;
			StartCoroutine(StopAbility());
		}

		protected override void UpdateBunkEffects(IBattlePawn pawn, bool add, List<BunkEffectModifier> currentBunkEffetcs)
		{
			base.UpdateBunkEffects(pawn, add, currentBunkEffetcs);
			if (add)
			{
				StartCoroutine(StopAbility());
			}
		}

		protected override void EnableJakeX(bool enable)
		{
			base.EnableJakeX(enable);
			// After a death, jake is put into KnockedOut only once he switches back from the X
			// mesh.
			if (!enable && m_died)
			{
				m_action.owner.bsm.currentState = BattleStateMachine.States.KnockedOut;
			}
		}

		private IEnumerator StopAbility()
		{
			// Unsubscribes first, so events during the staggered hides do not start another stop.
			m_bc.OnBattleStateChanged -= OnBattleStateChanged;
			m_action.owner.OnDeath -= OnDeath;
			// Hides the outer right, outer left, inner left and inner right decoys with 0.1 s
			// between them, then waits one second before setting DecoyType to -1.
			if (m_rightDecoy2)
			{
				m_rightDecoy2.Hide();
				m_rightDecoy2 = null;
				yield return new WaitForSeconds(0.1f);
			}
			if (m_leftDecoy2)
			{
				m_leftDecoy2.Hide();
				m_leftDecoy2 = null;
				yield return new WaitForSeconds(0.1f);
			}
			if (m_leftDecoy1)
			{
				m_leftDecoy1.Hide();
				m_leftDecoy1 = null;
				yield return new WaitForSeconds(0.1f);
			}
			if (m_rightDecoy1)
			{
				m_rightDecoy1.Hide();
				m_rightDecoy1 = null;
				yield return new WaitForSeconds(0.1f);
			}
			yield return new WaitForSeconds(1f);
			ability.owner.bsm.animator.SetInteger(m_decoyID, -1);
			m_info.SetDecoyState(false);
		}

		private void OnBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
		{
			if (newState == BattleController.States.SelectAction && currentPawn == m_action.owner)
			{
				StartCoroutine(StopAbility());
			}
			else if (newState == BattleController.States.ResultScreen)
			{
				StartCoroutine(StopAbility());
			}
		}

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "Start":
				m_blocked = false;
				break;
			case "LeftDecoy1":
				if (m_leftDecoy1)
				{
					m_leftDecoy1.Show();
				}
				break;
			case "LeftDecoy2":
				if (m_leftDecoy2)
				{
					m_leftDecoy2.Show();
				}
				break;
			case "RightDecoy1":
				if (m_rightDecoy1)
				{
					m_rightDecoy1.Show();
				}
				break;
			case "RightDecoy2":
				if (m_rightDecoy2)
				{
					m_rightDecoy2.Show();
				}
				break;
			case "Hide":
				m_hideJakeX = true;
				StartCoroutine(EndAction());
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}
	}
}
