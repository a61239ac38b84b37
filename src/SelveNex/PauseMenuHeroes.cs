/*
 * Shows the pause menu's hero tab: one option per party member with hearts, HP and training info,
 * plus heal actions and a way into hero training. Opening rebuilds the options, finds the action
 * definitions and picks the healing items. Healing can come from the two quick-heal slots, or from
 * an item chosen in the inventory tab and delivered by a StartHeroHealingEvent. An item heal locks
 * the menu until a heart's restore animation calls back, and then the menu leaves heal mode.
 * Training closes the pause menu first and starts only when a PauseMenuClosedEvent comes back.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
  public class PauseMenuHeroes : FrontendMenuOptionsList, IMenuActionDefiner, IUIEventHandler
  {
	private delegate bool ButtonEnabledHandler();
	private enum HealType
	{
	  Invalid,

	  Single,

	  Multiple,

	  HealOverTime
	}

	private enum PopupType
	{
	  TrainingTutorial,

	  TrainingUnavailable
	}

	public enum MenuAction
	{
	  Training,

	  QuickHeal,

	  QuickHealAll,

	  ItemHeal,

	  ExitHeal
	}

	[SerializeField]
	private float m_trainingPopUpDelay = 0.5f;

	[SerializeField]
	private Transform m_containerLeft;

	[SerializeField]
	private Transform m_containerRight;

	[SerializeField]
	private PopUpDialogData m_trainingPopUpData;

	[SerializeField]
	private PopUpDialogData m_trainingUnavailablePopUpData;

	[SerializeField]
	private TextMeshProUGUI[] m_healingText;

	[SerializeField]
	private TextMeshProUGUI[] m_healingButtons;

	[SerializeField]
	private Image[] m_healingIcons;

	[SerializeField]
	private Color m_healingEmptyTint;

	[SerializeField]
	private TextMeshProUGUI m_doshText;

	Party m_party;
	ATItemsManager m_itemsManager;

	List<ATHealingItem> m_healingItemsSingle;
	List<ATHealingItem> m_healingItemsParty;

	/// <summary>
	/// Entries line up with MenuAction QuickHeal, QuickHealAll, ItemHeal and ExitHeal, so an index
	/// here matches a slot in m_selectedHealingItems for the first three.
	/// </summary>
	MenuActionDef[] m_quickHealActions = new MenuActionDef[4];
	/// <summary>
	/// Hearts left for each option at its last refresh, used as the "previous" count so SetHearts
	/// can tell which hearts were just restored; it starts at 0 for a new option, so no restore
	/// plays then.
	/// </summary>
	Dictionary<PauseMenuHeroesOption,int> m_validHeartCount = new Dictionary<PauseMenuHeroesOption, int>();
	
	/// <summary>
	/// Slot 0 holds the quick single-target item, slot 1 the quick party item, and slot 2 the item
	/// chosen from inventory; a non-null slot 2 means the menu is in item-heal mode.
	/// </summary>
	ATHealingItem[] m_selectedHealingItems = new ATHealingItem[3];

	ATPlayerPawn.PlayerType m_selectedHeroType;
	
	/// <summary>
	/// Set only while an ItemHeal runs, because ExecuteMenuAction clears it first; it reaches
	/// SetHearts through UpdatePlayerInfo.
	/// </summary>
	AnimatorWrapper.ParameterChangedDelegate m_restoreCompleteCallback;

	/// <summary>
	/// Keeps the training tutorial popup to one showing per instance of this menu.
	/// </summary>
	bool m_tutorialPopUpShown;

	System.Type IMenuActionDefiner.GetActionIndexType()
	{
	  return typeof( PauseMenuHeroes.MenuAction );
	}

	protected override Transform GetOptionsContainer( FrontendMenuOption option )
	{
	  // The count is taken before the new option is added, so the first, third and fifth heroes go
	  // left and the rest go right.
	  return m_optionsList.Count % 2 == 0 ? m_containerLeft : m_containerRight;
	}

	/// <summary>
	/// Left empty because options come from the party in CreateOptions when the menu opens, not
	/// from a fixed list.
	/// </summary>
	protected override void BuildOptionsList()
	{
	}

	private void CreateOptions()
	{
	  ClearOptions();

	  for ( int i = 0, iMax = m_party.members.Count; i < iMax; i++ )
	  {
		ATPlayerPawn playerPawn = m_party.members[ i ];

		// The label passed here is the hero's name, not a localisation id.
		PauseMenuHeroesOption newOption = CreateOption( optionPrefab, null, playerPawn.info.name ) as PauseMenuHeroesOption;
		newOption.gameObject.SetActive( true );
		UpdatePlayerInfo( newOption, playerPawn );

		AddOption( newOption );
	  }
	  SetMenuActive( true );
	}

	private void UpdatePlayerInfo( PauseMenuHeroesOption option, ATPlayerPawn playerPawn )
	{
	  PlayerPawnInfo playerPawnInfo = playerPawn.info as PlayerPawnInfo;
	  playerPawnInfo.RefreshUpgradeInformation();

	  // An option seen for the first time is seeded with 0, so its first SetHearts call plays no
	  // restore animation.
	  if ( !m_validHeartCount.ContainsKey( option ) )
	  {
		m_validHeartCount.Add( option, 0 );
	  }

	  option.SetTrainingInfo( playerPawn );
	  // The "0000" format pads both values to four digits, so 75 of 120 shows as "HP 0075/0120".
	  option.SetHPText( "HP " + playerPawnInfo.currentHealth.ToString( "0000" ) + "/" + playerPawnInfo.maxHealth.ToString( "0000" ) );
	  option.SetHearts( playerPawn, m_validHeartCount[ option ],m_restoreCompleteCallback);

	  // Stored only after SetHearts has used the old value, so the next refresh compares against
	  // this count.
	  m_validHeartCount[ option ] = playerPawnInfo.heartsLeft;
	}

	public override void OnMenuInstantiated()
	{
	  base.OnMenuInstantiated();

	  m_party = SelveNexGame.ATInstance.party;
	  m_itemsManager = Singleton<ATItemsManager>.Instance;

	  // Both handlers stay registered for the menu's lifetime and are removed in OnDestroy; the
	  // PauseMenuClosed handler is added only while training is starting.
	  m_UIEventBus.RegisterHandler<ATUIEvent.PauseMenuContainerActiveEvent>( this );
	  m_UIEventBus.RegisterHandler<ATUIEvent.StartHeroHealingEvent>( this );
	}

	protected override void OnMenuOpen()
	{
	  // Options are built before base.OnMenuOpen so the base class sees the current party.
	  CreateOptions();

	  MenuActionDef trainingAction = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.Training );

	  m_quickHealActions[ 0 ] = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.QuickHeal );
	  m_quickHealActions[ 1 ] = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.QuickHealAll );
	  m_quickHealActions[ 2 ] = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.ItemHeal );
	  m_quickHealActions[ 3 ] = globalActionDefinitions.Find( x => x.menuAction == (MenuActionType)MenuAction.ExitHeal );

	  // Both quick heals start off; AcquireHealingItems below turns them back on through
	  // UpdateHealingButtons when an item exists and a hero can be healed.
	  m_quickHealActions[ 0 ].active = false;
	  m_quickHealActions[ 1 ].active = false;

	  SelveNexGame atInstance = SelveNexGame.ATInstance;
	  PlayerProgress playerProgress = atInstance.playerProgress;
	  bool hasSeenNotebookTutorial = playerProgress.HasFinishedTutorial( Tutorial.Type.Notebook );
	  bool hasSeenTrainingTutorial = playerProgress.HasFinishedTutorial( Tutorial.Type.Training );

	  // CanEnterTraining needs slot 2 empty, so training stays off while an inventory item heal is
	  // pending.
	  trainingAction.active = CanEnterTraining() && hasSeenNotebookTutorial;

	  AcquireHealingItems();
	  m_doshText.text = atInstance.playerProgress.money.ToString();

	  base.OnMenuOpen();

	  if ( !m_tutorialPopUpShown && hasSeenNotebookTutorial && !hasSeenTrainingTutorial )
	  {
		// The popup is shown only once the notebook tutorial is done and the training tutorial is
		// not.
		StartCoroutine( DelayedShowTutorialPopup( PopupType.TrainingTutorial, m_trainingPopUpDelay ) );
	  }
	}

	private bool CanEnterTraining()
	{
	  InGameState currentInGameState = SelveNexGame.ATInstance.inGameState;
	  ATPlayerController controller = (ATPlayerController)m_party.leader.GetController();
	  // Training needs exploration or boat state, no cutscene, a grounded leader that isn't using
	  // or switching a secondary ability, and no pending item heal.
	  return ( currentInGameState == InGameState.Exploration || currentInGameState == InGameState.Boat )
		&& !controller.InCutscene()
		&& !m_party.leader.isInTheAir
		&& !m_party.leader.IsSecondaryAbilityActive
		&& m_selectedHealingItems[ 2 ] == null
		&& !m_party.leader.isSwitchingAbilities ;
	}

	private IEnumerator DelayedShowTutorialPopup( PopupType popupType, float popupDelay = 0.0f )
	{
	  m_tutorialPopUpShown = true;
	  // Input is blocked during the wait; the container event for tab 2 turns the menu back on.
	  m_isActive = false;
	  // A realtime wait is used because scaled-time waits stop while Time.timeScale is 0.
	  yield return new WaitForSecondsRealtime( popupDelay );

	  switch ( popupType )
	  {
		case PopupType.TrainingTutorial:
		  m_trainingPopUpData.resultHandler = TutorialPopUpResultHandler;
		  m_UIEventBus.FireEvent( new ATUIEvent.ShowPopupDialogEvent( m_trainingPopUpData ) );
		  break;

		case PopupType.TrainingUnavailable:
		  // The handler is cleared because this data is shared, and the unavailable notice needs
		  // no follow-up.
		  m_trainingUnavailablePopUpData.resultHandler = null;
		  m_UIEventBus.FireEvent( new ATUIEvent.ShowPopupDialogEvent( m_trainingUnavailablePopUpData ) );
		  break;
	  }

	}

	protected override void OnDestroy()
	{
	  // When the application is quitting, unregistering is skipped and the bus reference is kept.
	  if ( !Game.applicationIsQuitting && m_UIEventBus != null )
	  {
		m_UIEventBus.UnregisterHandler<ATUIEvent.PauseMenuContainerActiveEvent>( this );
		m_UIEventBus.UnregisterHandler<ATUIEvent.StartHeroHealingEvent>( this );
		m_UIEventBus = null;
	  }

	  base.OnDestroy();
	}

	private void TutorialPopUpResultHandler( PopUpDialogResult result )
	{
	  StartCoroutine( DelayedOnTutorialPopupClosed() );
	}

	private IEnumerator DelayedOnTutorialPopupClosed()
	{
	  // Waits for the pause container to report this tab active again, then runs Training as if
	  // the player had chosen it.
	  while ( !m_isActive )
	  {
		yield return null;
	  }
	  ExecuteMenuAction( (MenuActionType)MenuAction.Training );
	}

	void IUIEventHandler.HandleEvent( UIEventBase uiEvent )
	{
	  ATUIEvent ev = uiEvent as ATUIEvent;
	  switch ( ev.eventType )
	  {
		case ATUIEventType.PauseMenuContainerActive:
		  ATUIEvent.PauseMenuContainerActiveEvent containerActive = (ATUIEvent.PauseMenuContainerActiveEvent)ev;
		  // Tab 2 is this menu's tab; events for other tabs are ignored.
		  if ( containerActive.selectedTab == 2 )
		  {
			m_isActive = containerActive.active;
		  }
		  break;

		case ATUIEventType.PauseMenuClosed:
		  // Unregistered at once so a later pause close doesn't start training again.
		  m_UIEventBus.UnregisterHandler<ATUIEvent.PauseMenuClosedEvent>( this );
		  SelveNexGame.ATInstance.StartHeroTraining( m_selectedHeroType );
		  break;

		case ATUIEventType.StartHeroHealing:
		  // Exclusive mode is kept until ExitHeal or Training clears it.
		  SetExclusive( true );

		  ATUIEvent.StartHeroHealingEvent startHealingEvent = (ATUIEvent.StartHeroHealingEvent)ev;
		  m_selectedHealingItems[ 2 ] = startHealingEvent.healingItem;
		  break;
	  }
	}

	protected override void ExecuteMenuAction( MenuActionType actionType )
	{
	  // Cleared on every action, so only the ItemHeal path below sends a restore callback to the
	  // hearts.
	  m_restoreCompleteCallback = null;

	  switch ( (MenuAction)actionType )
	  {
		case MenuAction.Training:
		  // While the player is spotted, the unavailable popup shows at once with the default zero
		  // delay.
		  if ( !SelveNexGame.ATInstance.IsPlayerSpotted )
		  {
			Singleton<InGameUI>.Instance.OnTrainingStarted();

			SetExclusive( false );

			MenuOptionIndex selectedOption = GetSelectedOptionIndex();
			if ( !selectedOption.IsValid() )
			{
			  Debug.LogError( "Invalid hero option selected. " + selectedOption );
			  return;
			}
			// The hero type is read now, because the option list can change before the
			// PauseMenuClosedEvent arrives.
			m_selectedHeroType = m_party.members[ selectedOption ].playerType;

			m_UIEventBus.RegisterHandler<ATUIEvent.PauseMenuClosedEvent>( this );
			// LeavePaused keeps the game paused; training begins in HandleEvent when the close is
			// reported.
			m_UIEventBus.FireEvent( new ATUIEvent.ExitPauseMenuEvent( OnPauseContainerClosedAction.LeavePaused ) );
		  }
		  else
		  {
			StartCoroutine( DelayedShowTutorialPopup( PopupType.TrainingUnavailable ) );
		  }

		  break;

		case MenuAction.ItemHeal:
		  // Quantity is checked before any heal; at zero only the error sound plays and nothing
		  // changes.
		  int itemCount = m_itemsManager.GetItemQuantity( m_selectedHealingItems[ 2 ].id );
		  if ( itemCount > 0 )
		  {
			MenuOptionIndex healeeOptionIndex = GetSelectedOptionIndex();

			if ( healeeOptionIndex.IsValid() )
			{
			  List<int> healees = new List<int>();

			  switch ( DetermineHealType( m_selectedHealingItems[ 2 ] ) )
			  {
				case HealType.Invalid:
				  return;

				case HealType.HealOverTime:
				case HealType.Single:
				  // Heal-over-time items target only the selected hero, just as single items do.
				  healees.Add( healeeOptionIndex );
				  break;

				case HealType.Multiple:
				  for ( int i = 0; i < m_party.members.Count; ++i )
				  {
					healees.Add( i );
				  }
				  break;
			  }

			  // Input stays off until OnRestoreCompleted runs from the heart animation.
			  m_isActive = false;
			  // This is added before UseQuickHealingItem so that UpdatePlayerInfo passes it to
			  // SetHearts during the heal.
			  m_restoreCompleteCallback += OnRestoreCompleted;

			  UseQuickHealingItem( m_selectedHealingItems[ 2 ], healees );
			}
		  }
		  else
		  {
			Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound( MenuSoundType.Error, gameObject );
		  }
		  break;

		case MenuAction.ExitHeal:
		  SetExclusive( false );

		  m_selectedHealingItems[ 2 ] = null;
		  m_UIEventBus.FireEvent( new ATUIEvent.StopHeroHealingEvent() );
		  CloseMenu();
		  break;

		case MenuAction.QuickHeal:

		  List<int> singleHealList = new List<int>
		  {
			(int)GetSelectedOptionIndex()
		  };
		  // A null slot-0 item heals no one; UseQuickHealingItem still refreshes the buttons.
		  UseQuickHealingItem( m_selectedHealingItems[ 0 ], singleHealList );
		  break;

		case MenuAction.QuickHealAll:
		  List<int> healAllList = new List<int>();

		  for ( int i = 0; i < m_party.members.Count; i++ )
		  {
			healAllList.Add( i );
		  }

		  UseQuickHealingItem( m_selectedHealingItems[ 1 ], healAllList );
		  break;
	  }
	}

	/// <summary>
	/// Returns the first item in list order that has stock, or null if none does; with the lists
	/// sorted by healing percentage, that is the weakest item in stock.
	/// </summary>
	private ATHealingItem GetHealingItem( ref List<ATHealingItem> items )
	{
	  ATHealingItem retVal = null;

	  for ( int i = 0; i < items.Count; ++i )
	  {
		if ( m_itemsManager.GetItemQuantity( items[ i ].id ) > 0 )
		{
		  retVal = items[ i ];

		  break;
		}
	  }

	  return retVal;
	}

	private void UseQuickHealingItem( ATHealingItem selectedItem, List<int> partyMembers )
	{
	  if ( selectedItem != null )
	  {
		for ( int i = 0; i < partyMembers.Count; i++ )
		{
		  UseHealingItem( selectedItem, partyMembers[ i ] );
		}

		// One unit is used per activation, whether one hero or the whole party was healed.
		m_itemsManager.UseItem( selectedItem );
	  }

	  // The slots are picked again, since the used item may now be out of stock.
	  AcquireHealingItems();
	}

	private void UseHealingItem( ATHealingItem selectedItem, int memberIndex )
	{
	  ATPlayerPawn member = m_party.members[ memberIndex ];
	  // After the heal, health progress is saved and this hero's option is redrawn, which also
	  // runs any heart restore animation.
	  member.info.TryHeal( m_party.members[ memberIndex ], selectedItem.healingPercentage );
	  PlayerPawnInfo info = (PlayerPawnInfo)member.info;
	  info.UpdatePlayerProgressHealth();

	  UpdatePlayerInfo( m_optionsList[ memberIndex ] as PauseMenuHeroesOption, member );
	}

	/// <summary>
	/// Maps an item id to its targeting rule for ItemHeal and button state; any id not listed is
	/// Invalid, and ExecuteMenuAction then does nothing.
	/// </summary>
	private HealType DetermineHealType( ATHealingItem healingItem )
	{
	  switch ( (ATItemsManager.ItemsList)healingItem.id )
	  {
		case ATItemsManager.ItemsList.Healing_BigHeartVial:
		case ATItemsManager.ItemsList.Healing_CyclopsTears:
		case ATItemsManager.ItemsList.Healing_HeartVial:
		  return HealType.Single;

		case ATItemsManager.ItemsList.Healing_Apple:
		case ATItemsManager.ItemsList.Healing_ApplePie:
		case ATItemsManager.ItemsList.Healing_MegaApple:
		case ATItemsManager.ItemsList.Healing_MegaApplePie:
		  return HealType.Multiple;

		case ATItemsManager.ItemsList.Healing_BigStickyBandage:
		case ATItemsManager.ItemsList.Healing_BigStickyBandagePack:
		case ATItemsManager.ItemsList.Healing_StickyBandage:
		  return HealType.HealOverTime;

		case ATItemsManager.ItemsList.Healing_HeartSwitch:
		  return HealType.Invalid;

		case ATItemsManager.ItemsList.Healing_Muffin:
		case ATItemsManager.ItemsList.Healing_MuffinStar:
		case ATItemsManager.ItemsList.Healing_XtremeMuffin:
		  return HealType.Invalid;

		default:
		  return HealType.Invalid;
	  }
	}

	private void AcquireHealingItems()
	{
	  // The lists are rebuilt from the inventory's healing items on each call, so quantities and
	  // newly gained items are current.
	  Dictionary<ATInventoryItem, int> healingItems = m_itemsManager.items.healingItems;

	  m_healingItemsSingle = new List<ATHealingItem>();
	  m_healingItemsParty = new List<ATHealingItem>();

	  foreach ( var item in healingItems )
	  {
		switch ( (ATItemsManager.ItemsList)item.Key.id )
		{
		  case ATItemsManager.ItemsList.Healing_BigHeartVial:
		  case ATItemsManager.ItemsList.Healing_CyclopsTears:
		  case ATItemsManager.ItemsList.Healing_HeartVial:
			m_healingItemsSingle.Add( (ATHealingItem)item.Key );
			break;

		  case ATItemsManager.ItemsList.Healing_Apple:
		  case ATItemsManager.ItemsList.Healing_ApplePie:
		  case ATItemsManager.ItemsList.Healing_MegaApple:
		  case ATItemsManager.ItemsList.Healing_MegaApplePie:
			m_healingItemsParty.Add( (ATHealingItem)item.Key );
			break;

		  // These ids go into neither list, so they can be used only through an item heal from the
		  // inventory tab.
		  case ATItemsManager.ItemsList.Healing_BigStickyBandage:
		  case ATItemsManager.ItemsList.Healing_BigStickyBandagePack:
		  case ATItemsManager.ItemsList.Healing_HeartSwitch:
		  case ATItemsManager.ItemsList.Healing_StickyBandage:
			break;

		  case ATItemsManager.ItemsList.Healing_Muffin:
		  case ATItemsManager.ItemsList.Healing_MuffinStar:
		  case ATItemsManager.ItemsList.Healing_XtremeMuffin:
			break;

		  default:
			break;
		}
	  }

	  // Ascending by healing percentage: items healing 25 and 50 sort as 25 then 50, so
	  // GetHealingItem prefers the weaker stocked item.
	  m_healingItemsSingle.Sort( ( a, b ) => a.healingPercentage > b.healingPercentage ? 1 : -1 );
	  m_healingItemsParty.Sort( ( a, b ) => a.healingPercentage > b.healingPercentage ? 1 : -1 );

	  m_selectedHealingItems[ 0 ] = GetHealingItem( ref m_healingItemsSingle );
	  m_selectedHealingItems[ 1 ] = GetHealingItem( ref m_healingItemsParty );

	  UpdateHealingButtons();
	}

	private void UpdateHealingButtons()
	{
	  UpdateHealingButton(
		0
		, () =>
		{
		  MenuOptionIndex healeeOptionIndex = GetSelectedOptionIndex();
		  if ( healeeOptionIndex.IsValid() )
		  {
			ATPlayerPawn healee = m_party.members[ healeeOptionIndex ];
			// Slot 0 is enabled only for a hurt selected hero and only outside item-heal mode.
			return healee.info.currentHealth < healee.info.maxHealth && m_selectedHealingItems[ 2 ] == null;
		  }

		  return false;
		}
	  );

	  UpdateHealingButton(
		1
		, () =>
		{
		  bool canHealAll = false;

		  for ( int i = 0; i < m_party.members.Count; ++i )
		  {
			ATPlayerPawn healee = m_party.members[ i ];
			// One hurt member is enough to enable the party heal.
			canHealAll |= healee.info.currentHealth < healee.info.maxHealth;
		  }

		  return canHealAll && m_selectedHealingItems[ 2 ] == null;
		}
	  );

	  UpdateHealingButton(
		2
		, () =>
		{
		  // Slot 2 checks targets by the item's heal type, so a single item looks at the selected
		  // hero and a party item at everyone.
		  if ( m_selectedHealingItems[ 2 ] != null )
		  {
			switch ( DetermineHealType( m_selectedHealingItems[ 2 ] ) )
			{
			  case HealType.Single:
			  case HealType.HealOverTime:

				MenuOptionIndex healeeOptionIndex = GetSelectedOptionIndex();
				if ( healeeOptionIndex.IsValid() )
				{
				  ATPlayerPawn healee = m_party.members[ healeeOptionIndex ];
				  return healee.info.currentHealth < healee.info.maxHealth;
				}

				return false;

			  case HealType.Multiple:

				bool canHealAll = false;
				for ( int i = 0; i < m_party.members.Count; ++i )
				{
				  ATPlayerPawn healee = m_party.members[ i ];
				  canHealAll |= healee.info.currentHealth < healee.info.maxHealth;
				}

				return canHealAll;

			  default:
				return false;
			}
		  }

		  return false;
		}
	  );

	  // The exit action is offered only while an inventory item heal is pending.
	  m_quickHealActions[ 3 ].active = m_selectedHealingItems[ 2 ] != null;
	}

	private void UpdateHealingButton( int index, ButtonEnabledHandler validator )
	{
	  // A button is active only when its rule passes and an item sits in its slot.
	  bool active = validator() && m_selectedHealingItems[ index ] != null;

	  m_quickHealActions[ index ].active = active;
	  // Indexes beyond the UI arrays only toggle the action, with no icon or text to update.
	  if ( index < m_healingText.Length )
	  {
		m_healingIcons[ index ].color = active ? Color.white : m_healingEmptyTint;
		m_healingButtons[ index ].enabled = active;

		if ( m_selectedHealingItems[ index ] != null )
		{
		  // The count is read from inventory now, so it drops right after a use.
		  m_healingText[ index ].text = m_itemsManager.GetItemQuantity( m_selectedHealingItems[ index ].id ).ToString();
		  m_healingIcons[ index ].overrideSprite = m_selectedHealingItems[ index ].icon;
		}
		else
		{
		  m_healingText[ index ].text = "0";
		}
	  }
	}

	protected override void OnSelectedOptionIndexChanged( MenuOptionIndex prevIndex, MenuOptionIndex newIndex )
	{
	  base.OnSelectedOptionIndexChanged( prevIndex, newIndex );

	  // Button state depends on the selected hero's health, so it is worked out again on each
	  // move.
	  UpdateHealingButtons();
	}

	private void OnRestoreCompleted( int hash )
	{
	  // Input comes back first, then ExitHeal clears slot 2, ends exclusive mode and closes the
	  // menu.
	  m_isActive = true;
	  ExecuteMenuAction( (MenuActionType)MenuAction.ExitHeal );
	}
  }
}
