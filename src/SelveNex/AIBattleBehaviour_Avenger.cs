/*
 * A retaliation rule that also reacts when a teammate is hurt. The base constructor hooks the
 * owner's OnHurt, and this constructor also subscribes to every other pawn in enemyTeam.
 */
namespace Sellaren.SelveNex
{
	public class AIBattleBehaviour_Avenger : AIBattleBehaviour_Retaliater
	{
		public AIBattleBehaviour_Avenger(IBattlePawn owner)
			: base (owner, AICombatBehaviourTypes.Avenger)
		{
			int count = m_battle.enemyTeam.Count;
			for (int i = 0; i < count; ++i)
			{
				if (m_battle.enemyTeam[i] != m_owner)
				{
					m_battle.enemyTeam[i].OnHurt += OnHurt;
				}
			}
		}
	}
}
