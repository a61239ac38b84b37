/*
 * A rule that focuses on a rival player pawn named in the owner's AIPawnInfo. It applies only
 * while that rival is alive and a random roll falls below m_agroChance (0.9).
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Grudge : AIBattleBehaviour
	{
		private IBattlePawn m_rival;
		private float m_agroChance = 0.9f;

		public AIBattleBehaviour_Grudge(IBattlePawn owner)
			: base(owner, AICombatBehaviourTypes.Grudge)
		{
		}

		/// <summary>
		/// The rival is found lazily in playerTeam by matching player type and is cached once
		/// found. A miss stays null and is looked up again on the next read.
		/// </summary>
		private IBattlePawn rival
	    {
	        get
	        {
	            if (m_rival == null)
	            {
	                ATPlayerPawn.PlayerType rivalType = (m_owner.info as AIPawnInfo).rival;
	                m_rival = m_battle.playerTeam.Find(a => (a as ATPlayerPawn).playerType == rivalType);
	            }

	            return m_rival;
	        }
	    }

		public override bool IsAvailable()
		{
	        return rival != null && rival.isAlive && Singleton<Game>.Instance.random.value < m_agroChance;
	    }

		/// <summary>
		/// Returns the rival directly, for any action, and skips the base Skunk and Sleepy filters.
		/// </summary>
		public override IBattlePawn SelectTarget(TargetableAction action, IBattlePawn preferableTarget = null)
		{
	        return rival;
		}
	}
}
