/*
 * Offers a random return dialog when the party leader walks into the trigger, hides a highlight
 * ring while the leader is inside and shows it again on exit. Start passes the optional fabric
 * target to every non-null dialog node. The Trigger override does nothing, so this class reacts
 * only to physics trigger callbacks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class QuestReturnEvent : TimedEventTriggerBase
	{
		[SerializeField]
		protected List<SidequestNode> m_dialogsReturn;

		[SerializeField]
        protected GameObject m_highlightRing;

		[SerializeField]
		protected GameObject m_fabricTarget;

		private Party m_party;

		protected override void Start()
		{
			base.Start();

			m_party = SelveNexGame.ATInstance.party;

			// Set fabric target
			if (m_fabricTarget != null)
			{
				for (int i = 0; i < m_dialogsReturn.Count; i++)
				{
					if (m_dialogsReturn[i] != null)
						m_dialogsReturn[i].SetFabricTarget(m_fabricTarget);	
				}
			}
		}

		private void OnTriggerEnter(Collider other)
		{
			ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
			if (player != null && m_party != null && m_party.leader == player)
			{
				ATPlayerController controller = player.GetController() as ATPlayerController;

				//If the player is not carrying and no dialog is showing
				if (m_dialogsReturn.Count > 0 && controller != null && !controller.isCarrying && !Singleton<DialogUI>.Instance.IsShowingAnyDialog())
				{
					int randomIndex = Singleton<Game>.Instance.random.Range(0, m_dialogsReturn.Count);
					m_dialogsReturn[randomIndex].Show();
				}
				

				if (m_highlightRing != null)
				{
					m_highlightRing.SetActive(false);
				}
				
			}
		}

		private void OnTriggerExit(Collider other)
		{
			ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
			if (player != null && m_party != null && m_party.leader == player)
			{
				if (m_highlightRing != null)
					m_highlightRing.SetActive(true);
			}
		}

		public override void Trigger(Collider collider, GameObject sender)
		{
		}
    }
}
