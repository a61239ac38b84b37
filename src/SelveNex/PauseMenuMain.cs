/*
 * Runs the main tab of the pause menu: it shows the current quest's title, description and image,
 * shows the player's money, and offers Resume and Quit. Quitting goes through a confirmation popup
 * whose result handler is set once at instantiation. Resume and a confirmed quit both fire an
 * unpause exit event for the pause container.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
  public class PauseMenuMain : FrontendMenuOptionsList, IMenuActionDefiner, IUIEventHandler
  {
	public enum MenuAction
	{
	  Resume,
	  QuitToMain,
	}

	[SerializeField]
	private Localizable m_objectiveNameText;

	[SerializeField]
	private Localizable m_objectiveDescriptionText;

	[SerializeField]
	private Image m_objectiveImage;

	[SerializeField]
	private Color m_buttonBGColor;

	[SerializeField]
	private PopUpDialogData m_onQuitPopupData;

	[SerializeField]
	private TextMeshProUGUI m_doshText;

	System.Type IMenuActionDefiner.GetActionIndexType()
	{
	  return typeof( PauseMenuMain.MenuAction );
	}

	private void OnQuitPopupResult( PopUpDialogResult result )
	{
	  switch ( result )
	  {
		case PopUpDialogResult.Confirm:
		  // The pause menu exits with an unpause before the quit call.
		  ExitPauseMenu();
		  SelveNexGame.ATInstance.QuitGame();
		  break;

		case PopUpDialogResult.Cancel:
		  break;
	  }
	}

	public override void OnMenuInstantiated()
	{
	  base.OnMenuInstantiated();

	  m_UIEventBus.RegisterHandler<ATUIEvent.PauseMenuContainerActiveEvent>( this );

	  m_onQuitPopupData.resultHandler = OnQuitPopupResult;
	}

	protected override void OnMenuOpen()
	{
	  base.OnMenuOpen();

	  SelveNexGame atInstance = SelveNexGame.ATInstance;

	  Quest objective = atInstance.playerProgress.questLog.currentQuest;
	  // Without a current quest the image is hidden and both texts are cleared, so no earlier
	  // quest text is left on screen.
	  m_objectiveImage.enabled = ( objective != null );
	  if ( objective != null )
	  {
		m_objectiveNameText.Translate( objective.title );
		m_objectiveDescriptionText.Translate( objective.description );
		m_objectiveImage.sprite = objective.image;
	  }
	  else
	  {
		m_objectiveNameText.Text.text = string.Empty;
		m_objectiveDescriptionText.Text.text = string.Empty;
	  }

	  m_doshText.text = atInstance.playerProgress.money.ToString();

	  var canv = m_doshText.GetComponentInParent<Canvas>();
	  // Sorting is overridden on the Canvas above the money text, so that canvas uses its own sort
	  // order instead of its parent's.
	  canv.overrideSorting = true;
	}

	protected override void OnDestroy()
	{
	  base.OnDestroy();

	  if ( m_UIEventBus != null )
	  {
		m_UIEventBus.UnregisterHandler<ATUIEvent.PauseMenuContainerActiveEvent>( this );
		m_UIEventBus = null;
	  }
	}

	void IUIEventHandler.HandleEvent( UIEventBase uiEvent )
	{
	  ATUIEvent ev = uiEvent as ATUIEvent;
	  switch ( ev.eventType )
	  {
		case ATUIEventType.PauseMenuContainerActive:
		  ATUIEvent.PauseMenuContainerActiveEvent containerActive = (ATUIEvent.PauseMenuContainerActiveEvent)ev;
		  // Tab 0 is the main tab; events for other tabs are ignored.
		  if ( containerActive.selectedTab == 0 )
		  {
			m_isActive = containerActive.active;
		  }
		  break;
	  }
	}

	protected override FrontendMenuOption CreateOption( FrontendMenuOption prefab, List<MenuActionDef> actions, string textId )
	{
	  // The prefab must create a PauseMenuButton, because the result is cast to one before it is
	  // tinted with the shared background color.
	  PauseMenuButton btn = base.CreateOption( prefab, actions, textId ) as PauseMenuButton;
	  btn.SetBGImageColor( m_buttonBGColor );

	  return btn;
	}

	protected override void ExecuteMenuAction( MenuActionType actionType )
	{
	  // The base action runs before this menu's own handling of Resume and QuitToMain.
	  base.ExecuteMenuAction( actionType );

	  switch ( (MenuAction)actionType )
	  {
		case MenuAction.Resume:
		  ExitPauseMenu();
		  break;

		case MenuAction.QuitToMain:
		  // Nothing quits here; OnQuitPopupResult acts only on Confirm.
		  m_UIEventBus.FireEvent( new ATUIEvent.ShowPopupDialogEvent( m_onQuitPopupData ) );
		  break;
	  }
	}

	private void ExitPauseMenu()
	{
	  // Unpause, unlike the LeavePaused mode the hero tab uses for training, lets the game resume.
	  m_UIEventBus.FireEvent( new ATUIEvent.ExitPauseMenuEvent( OnPauseContainerClosedAction.Unpause ) );
	}
  }
}
