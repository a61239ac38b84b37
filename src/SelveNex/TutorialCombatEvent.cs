/*
 * Holds one serialized tutorial step. Dialog steps play a dialog node at a party member and hide
 * the HUD, while other types show a panel on the tutorial HUD. Init must run before Show for
 * Dialog steps, because Show reads targetPlayer. isActive is true between Show and Hide.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	[System.Serializable]
	public class TutorialCombatEvent
	{
		public CombatTutorialHUD.CombatTutorialType tutorialType;
		public bool doCameraCloseUp;
		public DialogNode dialogNode;
		public int eventNumber;
		public BattleController.States nextState;
		public IBattlePawn targetPlayer;
		
		/// <summary>
		/// Serialized player type that Init resolves to the party pawn in targetPlayer.
		/// </summary>
		[SerializeField] private ATPlayerPawn.PlayerType m_targetPlayer;
		private bool m_isActive = false;
		public bool isActive
		{
			get{return m_isActive;}
		}
			
		public void Init()
		{
			if(tutorialType == CombatTutorialHUD.CombatTutorialType.Dialog)
			{
				targetPlayer = SelveNexGame.ATInstance.party.GetMember(m_targetPlayer);
			}
		}
		public void Show()
		{
			if(tutorialType == CombatTutorialHUD.CombatTutorialType.Dialog)
			{
				dialogNode.fabricTarget = targetPlayer.go;
				dialogNode.Show();
				Singleton<InGameUI>.Instance.BattleHUD.HideHud(true);
			}
			else
			{
				Singleton<InGameUI>.Instance.BattleHUD.tutorialHUD.ShowTutorial(tutorialType);
			}
			m_isActive = true;
		}
		
		public void Hide()
		{	
			m_isActive = false;
			if(tutorialType == CombatTutorialHUD.CombatTutorialType.Dialog)
			{
				Singleton<InGameUI>.Instance.BattleHUD.HideHud(false);
			}
			else
			{
				Singleton<InGameUI>.Instance.BattleHUD.tutorialHUD.HideTutorial();
			}
		}
	}
}
