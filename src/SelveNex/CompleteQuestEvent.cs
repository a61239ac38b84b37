/*
 * Logs and completes the assigned quest when triggered. The quest field must be assigned.
 */
#pragma warning disable 649
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren.SelveNex
{
	public class CompleteQuestEvent : TriggerEvent
	{
		[SerializeField]
		private Quest m_quest;
		public override void Trigger( Collider collider, GameObject sender )
		{
			Debug.Log("trigger complete quest > " + m_quest);

			m_quest.Complete();
		}
	}
}
