/*
 * Runs the inventory tab of the pause menu over a PauseInventoryHUD grid on the same object. The
 * grid reports selection changes while the menu is open, and the Use action is offered only for
 * healing items. Using one hands the item to the hero tab with a StartHeroHealingEvent and closes
 * this menu.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


namespace Sellaren.SelveNex
{
  public class PauseMenuInventory : FrontendMenu, IMenuActionDefiner, IUIEventHandler
  {
	public enum MenuAction
	{
	  UseItem,
	}

	PauseInventoryHUD m_itemsGrid;

	[SerializeField]
	private TextMeshProUGUI m_doshText;

	System.Type IMenuActionDefiner.GetActionIndexType()
	{
	  return typeof( PauseMenuInventory.MenuAction );
	}

	public override void OnMenuInstantiated()
	{
	  base.OnMenuInstantiated();

	  // The grid must be a component on this same object.
	  m_itemsGrid = GetComponent<PauseInventoryHUD>();
	  m_UIEventBus.RegisterHandler<ATUIEvent.PauseMenuContainerActiveEvent>( this );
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

	protected override void OnMenuOpen()
	{
	  base.OnMenuOpen();

	  m_itemsGrid.Open();
	  // Subscribed on open and removed in OnClosingMenu, so the handler is attached at most once
	  // per open.
	  m_itemsGrid.OnSelectedItemChanged += OnSelectedItemChanged;
	  m_itemsGrid.enabled = true;
	  m_doshText.text = SelveNexGame.ATInstance.playerProgress.money.ToString();
	}

	protected override void OnClosingMenu()
	{
	  base.OnClosingMenu();

	  m_itemsGrid.OnSelectedItemChanged -= OnSelectedItemChanged;
	  m_itemsGrid.enabled = false;
	}

	private void OnSelectedItemChanged( ATInventoryItem item )
	{
	  MenuActionDef useAction = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.UseItem );
	  if ( useAction != null )
	  {
		// Only healing items can be used here; any other item or an empty slot turns the action
		// off.
		useAction.active = item != null && item as ATHealingItem != null;

		OnAvailableInputActionsUpdated();
	  }
	}

	void IUIEventHandler.HandleEvent( UIEventBase uiEvent )
	{
	  ATUIEvent ev = uiEvent as ATUIEvent;
	  switch ( ev.eventType )
	  {
		case ATUIEventType.PauseMenuContainerActive:
		  ATUIEvent.PauseMenuContainerActiveEvent containerActive = (ATUIEvent.PauseMenuContainerActiveEvent)ev;
		  // Tab 1 is the inventory tab; input actions are refreshed when it becomes active.
		  if ( containerActive.selectedTab == 1 )
		  {
			m_isActive = containerActive.active;
			if ( m_isActive )
			{
			  OnAvailableInputActionsUpdated();
			}
		  }
		  break;
	  }
	}

	protected override void ExecuteMenuAction( MenuActionType actionType )
	{
	  switch ( (MenuAction)actionType )
	  {
		case MenuAction.UseItem:

		  ATHealingItem healingItem = m_itemsGrid.GetSelectedItem() as ATHealingItem;
		  if ( healingItem != null )
		  {
			// The hero tab receives the item, enters item-heal mode and handles the heal itself.
			m_UIEventBus.FireEvent( new ATUIEvent.StartHeroHealingEvent( healingItem ) );
			CloseMenu();
		  }
		  break;
	  }
	}
  }
}
