/*
 * Offers a shop prompt while the party leader stands in the trigger and opens the shop when the
 * ability button is pressed. Entering shows the prompt and sets m_triggered, and leaving or
 * opening the shop hides it. DoUpdate fires a shop-open UI event carrying m_shop and then pushes
 * ShopMenu.
 */
namespace Sellaren.SelveNex
{
	using UnityEngine;
	using UnityEngine.Events;

	public class ShopTrigger: BaseObject
	{
		[SerializeField]
		private ATShop m_shop;

		private readonly string m_promptTextId = "TID_InputAction_Shop";
		
		private ATInputManager m_atInput;
		private Party m_party;
		private bool m_triggered;

		protected override void Start()
		{
			base.Start();

			m_atInput = SelveNexGame.ATInstance.atInputManager;
			m_party = SelveNexGame.ATInstance.party;
		}

		void OnTriggerEnter(Collider other)
		{
			// Checking m_triggered keeps a second enter from showing the prompt again.
			if (!m_triggered)
			{
				var player = other.GetComponent<ATPlayerPawn>();
				
				if (player != null && player == m_party.leader)
				{				
					ShowPrompt();
				}
			}
		}

		void OnTriggerExit(Collider other)
		{
			if (m_triggered)
			{
				var player = other.GetComponent<ATPlayerPawn>();
				if (player != null && player == m_party.leader)
				{
					HidePrompt();
				}
			}
		}

		public override void DoUpdate()
		{
			// HidePrompt clears m_triggered, so the shop opens only once until the leader leaves
			// and re-enters.
			if (m_triggered && m_atInput.secondaryAbilityWasPressed)
			{
				HidePrompt();
				
				var atUIEventBus = SelveNexGame.ATInstance.uiEventBus;
				atUIEventBus.FireEvent(new ATUIEvent.ShopOpenEvent (m_shop));
				Singleton<MenuManager>.Instance.PushMenu(typeof(ShopMenu));
			}
		}
		
		void ShowPrompt()
		{
			m_triggered = true;
			
			Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt( m_promptTextId,
																	Prompt.Button.Ability );
		}
				
		void HidePrompt()
		{
			m_triggered = false;
			 
			Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt(false);
		}
	}
}
