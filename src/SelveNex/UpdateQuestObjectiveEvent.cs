/*
 * When triggered, passes the configured objective and value to the quest log; the collider and
 * sender are ignored.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;
	
	public class UpdateQuestObjectiveEvent : TriggerEvent
	{
		[SerializeField]
		private Objective m_objective;

		[SerializeField]
		private int m_value;

		public override void Trigger(Collider collider, GameObject sender)
		{
			var ATGame = SelveNexGame.ATInstance;
			ATGame.playerProgress.questLog.UpdateObjective(m_objective, m_value);
		}
	}
}
