/*
 * A rule that strikes back at whoever last hurt the owner. OnHurt records the instigator,
 * IsAvailable fires once for each recorded hit, and SelectTarget prefers that instigator.
 */
namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Retaliater : AIBattleBehaviour
	{
		private IBattlePawn m_lastPawn;
		private IBattlePawn m_savedPawn;

		public AIBattleBehaviour_Retaliater(IBattlePawn owner, AICombatBehaviourTypes type = AICombatBehaviourTypes.Retaliater)
	        : base (owner, type)
		{
			m_owner.OnHurt += OnHurt;
		}

		protected void OnHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
		{
			m_savedPawn = m_lastPawn = instigator;
		}

		public override bool IsAvailable()
		{
			// Clearing m_lastPawn makes one hit trigger the rule only once. m_savedPawn is kept
			// for the SelectTarget call that follows.
			bool result = m_lastPawn != null;
			m_lastPawn = null;

			return result;
		}

		public override IBattlePawn SelectTarget(TargetableAction action, IBattlePawn preferableTarget = null)
		{
			return base.SelectTarget(action, m_savedPawn);
		}
	}
}
