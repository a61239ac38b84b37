using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using TMPro;

namespace Sellaren.SelveNex
{
  /// <summary>
  /// Drives the in-game map menu: an overworld view with one button per island, and for a
  /// discovered island its per-level images with previous and next paging. Setup runs in
  /// OnMenuInstantiated and BuildOptionsList, and the latter waits for player progress to load
  /// before creating island buttons. Opening pauses the game, pushes a mixer snapshot and hides the
  /// HUD; closing reverses each. Every unscaled update pages island levels and scrolls the map when
  /// the cursor nears the top or bottom screen edge. UI events mark unlocked islands as discovered
  /// and toggle the side quest actions.
  /// </summary>
  public class WorldMap : FrontendMenuOptionsList, IMenuActionDefiner, IUnscaledUpdateObject
  {
    [SerializeField] private GameObject m_mapContainer;
    [SerializeField] private GameObject m_mapOverworldContainer;
    [SerializeField] private GameObject m_mapIslandContainer;

    [SerializeField] private GameObject m_mapIslandNavigationPanel;
    [SerializeField] private TextMeshProUGUI m_mapIslandName;
    [SerializeField] private TextMeshProUGUI m_mapIslandLevelNumber;
    [SerializeField] private Animator m_mapIslandButtonPrevAnimator;
    [SerializeField] private Animator m_mapIslandButtonNextAnimator;

    [SerializeField] private GameObject m_compass;
    [SerializeField] private List<MapIslandDef> m_islandButtonDefs = null;

    [SerializeField] private MapObjectMarkerPanel m_markerPanel = null;
    [SerializeField] private MapObjectivePanel m_objectivePanel = null;
    [SerializeField] private MapLegendPanel m_legendPanel = null;
    [SerializeField] private float m_mapImageWidth = 0.0f;
    [SerializeField] private float m_mapImageHeight = 0.0f;
    [SerializeField] private float m_mapScrollDelta = 0.0f;

    private AnimatorWrapper m_mapIslandAnimator;

    private float m_mapOffset;
    private int m_currentMapLevel;
    private Image m_currentMapImage;
    private MapIslandDef m_selectedIsland;

    private SelveNexGame m_atGame;
    private InGameUI m_inGameUI;
    private ATInputManager m_atInput;

    private RectTransform m_cursorTransform;
    private int m_animHashSelected = Animator.StringToHash("Selected");

    private const float m_minMapOffset = -480.0f;
    private const float m_maxMapOffset = 480.0f;

    private MenuActionDef m_globalActionSideQuestActivate;
    private MenuActionDef m_globalActionsSideQuestDeactivate;
    private MenuActionDef m_globalActionBack;

    private List<MapIslandButton> m_mapIslandButtons = new List<MapIslandButton>();

    /// <summary>
    /// Tells the menu framework to read action indices as the MenuAction enum below.
    /// </summary>
    System.Type IMenuActionDefiner.GetActionIndexType()
    {
      return typeof(MenuAction);
    }

    /// <summary>
    /// Ocean marks the overworld view; every other region is an island view.
    /// </summary>
    private bool IsInOverworld { get { return m_selectedIsland.islandType == GameRegion.Ocean; } }

    /// <summary>
    /// Region whose map is shown, which can differ from the region the player is in;
    /// SetMapOffsetsCenteredOnPlayer compares the two.
    /// </summary>
    private GameRegion m_currentIslandShowing;

    public override void OnMenuInstantiated()
    {
      base.OnMenuInstantiated();

      m_atGame = SelveNexGame.ATInstance;
      m_atInput = m_atGame.atInputManager;

      m_inGameUI = Singleton<InGameUI>.Instance;
      m_cursorTransform = m_inGameUI.Cursor.GetComponent<RectTransform>();

      m_mapImageTransform = m_mapContainer.GetComponent<RectTransform>();

      if (m_atGame != null)
        m_atGame.OnGameStateChanged += OnGameStateChanged;

      // These events arrive in HandleEvent and are unregistered in OnDestroy.
      m_UIEventBus.RegisterHandler<ATUIEvent.GameRegionUnlockedEvent>(this);
      m_UIEventBus.RegisterHandler<ATUIEvent.ActivateSideQuestButtonAvailableEvent>(this);
      m_UIEventBus.RegisterHandler<ATUIEvent.DeactivateSideQuestButtonAvailableEvent>(this);
      m_UIEventBus.RegisterHandler<ATUIEvent.SideQuestButtonSwitch>(this);

      m_mapIslandAnimator = m_mapIslandContainer.GetComponent<AnimatorWrapper>();

      m_markerPanel.Init();
      m_objectivePanel.Init();
      m_legendPanel.Init(m_markerPanel);

      // Hands the map image size to the shared MapColliders instance, which GetMapOffset later
      // uses.
      Singleton<MapColliders>.Instance.m_mapImageHeight = m_mapImageHeight;
      Singleton<MapColliders>.Instance.m_mapImageWidth = m_mapImageWidth;

      // Looks up the global actions by their MenuAction value so their active flags can be
      // switched later.
      m_globalActionBack = globalActionDefinitions.Find(x => (MenuAction)x.menuAction == MenuAction.CloseIsland);
      m_globalActionSideQuestActivate = globalActionDefinitions.Find(x => (MenuAction)x.menuAction == MenuAction.SideQuestActivate);
      m_globalActionsSideQuestDeactivate = globalActionDefinitions.Find(x => (MenuAction)x.menuAction == MenuAction.SideQuestDeactivate);

      // Starts in the overworld so the selected island, containers and action flags are set before
      // the menu first opens.
      OnMapIslandSelected(GameRegion.Ocean);

      m_inGameUI.IsMapInitialized = true;
    }

    protected override void OnDestroy()
    {
      base.OnDestroy();

      if (m_atGame != null)
      {
        // Unsubscribing stops the game from calling into this menu after it is destroyed.
        m_atGame.OnGameStateChanged -= OnGameStateChanged;
        m_atGame = null;
      }

      if (null != m_UIEventBus)
      {
        m_UIEventBus.UnregisterHandler<ATUIEvent.GameRegionUnlockedEvent>(this);
        m_UIEventBus.UnregisterHandler<ATUIEvent.ActivateSideQuestButtonAvailableEvent>(this);
        m_UIEventBus.UnregisterHandler<ATUIEvent.DeactivateSideQuestButtonAvailableEvent>(this);
        m_UIEventBus.UnregisterHandler<ATUIEvent.SideQuestButtonSwitch>(this);
      }      
    }

    private void OnGameStateChanged(InGameState newState, InGameState oldState)
    {
      // Battle, interrogation and training each close an open map; other states are ignored.
      switch (newState)
      {
        case InGameState.Battle:
        case InGameState.Interrogation:
        case InGameState.Training:
          {
            if (IsActive)
              CloseMenu();
          }
          break;
      }
    }

    private void InitIslandOptions()
    {
      // Every button shares the action list of the first option definition.
      List<MenuActionDef> mapActions = optionDefinitions[0].actions;
      m_mapIslandButtons.Clear();
      int count = m_islandButtonDefs.Count;
      for (int i = 0; i < count; i++)
      {
        MapIslandDef def = m_islandButtonDefs[i];

        // The Ocean entry is the overworld itself and gets no button.
        if (def.islandType == GameRegion.Ocean)
          continue;

        MapIslandButton button = UnityEngine.Object.Instantiate(optionPrefab as MapIslandButton);
        button.Owner = this;
        // MenuIndex is i - 1, which matches the button's place in the option list when Ocean comes
        // first; defs [Ocean, A, B] give A index 0 and B index 1.
        button.MenuIndex = new MenuOptionIndex(i - 1);
        button.OptionActions = mapActions;
        button.onOptionSelectionStateChanged += OnOptionSelectionStateChanged;
        button.onOptionActionExecuted += ExecuteMenuAction;
        button.SetText(def.nameId);
        button.SetIslandIsSmall(def.smallIsland);
        button.IslandType = def.islandType;
        // Needs player progress to be loaded, which BuildOptionsList arranges.
        bool isIslandDiscovered = m_atGame.playerProgress.WasIslandExplored(def.islandType);
        button.WasDiscovered = isIslandDiscovered;

        button.transform.SetParent(def.buttonContainer, false);

        // Each button's collider is sized to the container it is parented into.
        Rect parentRect = def.buttonContainer.rect;
        button.SetColliderBounds(parentRect.width, parentRect.height);

        button.InitButtonAnims();

        m_mapIslandButtons.Add(button);
        AddOption(button);
      }
    }

    private void OnPlayerProgressLoaded()
    {
      // Unsubscribing first means the buttons are built only once for this subscription.
      m_atGame.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
      InitIslandOptions();
    }

    protected override void HandleEvent(UIEventBase uiEvent)
    {
      base.HandleEvent(uiEvent);

      // Every registered event is taken to be an ATUIEvent; the cast throws otherwise.
      ATUIEvent atUiEvent = (ATUIEvent)uiEvent;

      switch (atUiEvent.eventType)
      {
        case ATUIEventType.GameRegionUnlocked:
          {
            ATUIEvent.GameRegionUnlockedEvent gameRegionUnlockedEvent = (ATUIEvent.GameRegionUnlockedEvent)uiEvent;
            int count = m_optionsList.Count;
            for (int i = 0; i < count; i++)
            {
              // Each option is treated as a MapIslandButton, and every one whose region matches is
              // marked discovered.
              MapIslandButton button = m_optionsList[i] as MapIslandButton;
              if (button.IslandType == gameRegionUnlockedEvent.regionType)
              {
                button.OnDiscover();
              }
            }
          }
          break;

        case ATUIEventType.ActivateSideQuestButtonAvailable:
          {
            ATUIEvent.ActivateSideQuestButtonAvailableEvent typedEvent = (ATUIEvent.ActivateSideQuestButtonAvailableEvent)uiEvent;
            // Each side quest case sets an action's active flag and then refreshes the input
            // prompts shown.
            m_globalActionSideQuestActivate.active = typedEvent.show;
            OnAvailableInputActionsUpdated();
          }
          break;

        case ATUIEventType.DeactivateSideQuestButtonAvailable:
          {
            ATUIEvent.DeactivateSideQuestButtonAvailableEvent typedEvent = (ATUIEvent.DeactivateSideQuestButtonAvailableEvent)uiEvent;
            m_globalActionsSideQuestDeactivate.active = typedEvent.show;
            OnAvailableInputActionsUpdated();
          }
          break;

        case ATUIEventType.SideQuestButtonSwitch:
          {
            ATUIEvent.SideQuestButtonSwitch typedEvent = (ATUIEvent.SideQuestButtonSwitch)uiEvent;
            // The switch event turns one side quest action on and the other off.
            m_globalActionSideQuestActivate.active = typedEvent.activate;
            m_globalActionsSideQuestDeactivate.active = !typedEvent.activate;
            OnAvailableInputActionsUpdated();
          }
          break;
      }
    }

    protected override void OnMenuOpen()
    {
      base.OnMenuOpen();

      // Pushed here and popped in OnClosingMenu, so each open is paired with one close.
      Singleton<MixSystemController>.Instance.PushMixerSnapshot(MixerSnapshotType.Map, -1.0f);

      SelveNexGame atGame = SelveNexGame.ATInstance;
      atGame.tutorial.Trigger(Tutorial.Type.MapNavigation);
      Singleton<InGameUI>.Instance.HideCurrentHUD(false);
      atGame.PauseGame();

      // Shows the region the player is in, so inside an island the map opens on that island.
      OnMapIslandSelected(atGame.gameRegion);
    }

    protected override void OnClosingMenu()
    {
      base.OnClosingMenu();

      Singleton<InGameUI>.Instance.RestoreCurrentHUD();
      SelveNexGame.ATInstance.UnpauseGame();

      Singleton<MixSystemController>.Instance.PopMixerSnapshot();
    }

    protected override void SetVisible(bool visible)
    {
      base.SetVisible(visible);

      m_objectivePanel.gameObject.SetActive(visible);

      if (visible)
      {
        m_legendPanel.Show();
        m_inGameUI.ShowCursor();
      }
      else
      {
        m_legendPanel.Hide();
        m_inGameUI.HideCursor();
      }

      if (visible)
      {
        // Delay to wait for player progress to be loaded
        if (SelveNexGame.ATInstance.gameRegion != GameRegion.Ocean)
        {
          StartCoroutine(DelayedStartInIsland());
        }
        else
        {
          SetMapOffsetsCenteredOnPlayer();
        }
      }
    }

    private IEnumerator DelayedStartInIsland()
    {
      // yield return null resumes on the next frame.
      yield return null;
      OnMapIslandSelected(SelveNexGame.ATInstance.gameRegion);
      SetMapOffsetsCenteredOnPlayer();
    }

    private void SetMapOffsetsCenteredOnPlayer()
    {
      // Any island other than the player's own resets the offset to 0; otherwise the offset comes
      // from the leader's position, with the flag telling MapColliders whether a level other than
      // the first is shown.
      if (m_currentIslandShowing != GameRegion.Ocean && m_currentIslandShowing != SelveNexGame.ATInstance.gameRegion)
      {
        m_mapOffset = 0.0f;
        UpdateMapOffset();
        return;
      }

      Vector3 leaderPos = m_markerPanel.GetCurrentLeaderPosition();
      m_mapOffset = Singleton<MapColliders>.Instance.GetMapOffset(m_currentIslandShowing, leaderPos, m_currentMapLevel != 0);
      UpdateMapOffset();
    }

    private void UpdateMapOffset()
    {
      // Scrolls while the cursor is within one cursor height of the bottom or top screen edge: low
      // raises the offset and high lowers it by m_mapScrollDelta times UpdateManager.deltaTime, so
      // a delta of 300 at 0.02 moves 6 units a frame.
      Vector3 cursorPos = m_cursorTransform.position;
      float singleSize = m_cursorTransform.sizeDelta.y;

      if (cursorPos.y < singleSize)
      {
        m_mapOffset += m_mapScrollDelta * UpdateManager.deltaTime;
      }
      else if (cursorPos.y > (Screen.height - singleSize))
      {
        m_mapOffset -= m_mapScrollDelta * UpdateManager.deltaTime;
      }

      // Clamped to plus or minus 480 before being applied to the map image's local y.
      m_mapOffset = Mathf.Clamp(m_mapOffset, m_minMapOffset, m_maxMapOffset);

      Vector3 mapImagePos = m_mapImageTransform.localPosition;
      mapImagePos.y = m_mapOffset;
      m_mapImageTransform.localPosition = mapImagePos;

      // Marker and island button colliders are refreshed after the move so they follow the image.
      m_markerPanel.RefreshIconMarkersColliders();

      int count = m_mapIslandButtons.Count;
      for (int i = 0; i < count; i++)
      {
        m_mapIslandButtons[i].RefreshCollider();
      }
    }

    /// <summary>
    /// Moved by the scroll offset; taken from m_mapContainer in OnMenuInstantiated.
    /// </summary>
    private RectTransform m_mapImageTransform = null;

    public override void DoUnscaledUpdate()
    {
      base.DoUnscaledUpdate();

      // Level paging runs only in island views, while scrolling runs in both.
      if (!IsInOverworld)
        UpdateIslandMap();

      UpdateMapOffset();
    }

    private void UpdateIslandMapLevelImage()
    {
      // The previous level image is hidden first so this method leaves only the selected level
      // shown; in the overworld it only hides.
      if (m_currentMapImage != null)
        m_currentMapImage.gameObject.SetActive(false);

      if (m_selectedIsland.islandType != GameRegion.Ocean)
      {
        // The label is the translated level number, followed by " - " and the translated level
        // name when one is set.
        m_mapIslandLevelNumber.text = TextUtils.Translate("TID_MapNames_LevelNumber", LocalizationType.Generic, m_currentMapLevel);

        string levelName = m_selectedIsland.levelData[m_currentMapLevel].levelName;
        if (!string.IsNullOrEmpty(levelName))
        {
          m_mapIslandLevelNumber.text += " - " + TextUtils.Translate(levelName, LocalizationType.Generic);
        }

        m_currentMapImage = m_selectedIsland.levelData[m_currentMapLevel].levelImage;
        m_currentMapImage.gameObject.SetActive(true);
      }
    }

    void UpdateIslandMap()
    {
      // Previous and next pressed in the same frame cancel out, though both button animations
      // still play.
      int currentMapLevel = m_currentMapLevel;

      bool previousWasPressed = m_atInput.previousWasPressed;

      bool nextWasPressed = m_atInput.nextWasPressed;

      if (previousWasPressed)
      {
        m_currentMapLevel--;
        m_mapIslandButtonPrevAnimator.SetTrigger(m_animHashSelected);
      }
      if (nextWasPressed)
      {
        m_currentMapLevel++;
        m_mapIslandButtonNextAnimator.SetTrigger(m_animHashSelected);
      }

      if (m_currentMapLevel != currentMapLevel)
      {
        // Leaving the range wraps around: with 3 levels, previous from 0 goes to 2 and next from 2
        // goes to 0.
        int lastLevel = (m_selectedIsland.levelData.Length - 1);
        if (m_currentMapLevel < 0)
          m_currentMapLevel = lastLevel;
        else if (m_currentMapLevel > lastLevel)
          m_currentMapLevel = 0;

        // The marker panel and image update only when the level actually changed.
        m_markerPanel.CurrentLevelSelected = m_currentMapLevel;

        UpdateIslandMapLevelImage();
      }
    }

    void OnMapIslandSelected(GameRegion islandType)
    {
      // The region must be in m_islandButtonDefs, since an index of -1 would make the indexer
      // throw.
      int indexOf = m_islandButtonDefs.FindIndex((MapIslandDef x) => { return x.islandType == islandType; });

      m_selectedIsland = m_islandButtonDefs[indexOf];

      m_currentIslandShowing = islandType;
      m_markerPanel.CurrentIslandSelected = m_currentIslandShowing;

      MapColliderDef mapCollDef = Singleton<MapColliders>.Instance.GetMapColliderDef(m_currentIslandShowing);
      ATUIEvent.SelectedMapChangedEvent showMapEvent = new ATUIEvent.SelectedMapChangedEvent(mapCollDef);
      m_UIEventBus.FireEvent(showMapEvent);

      bool isInIsland = (m_currentIslandShowing != GameRegion.Ocean);

      // Every region switch restarts at level 0.
      m_currentMapLevel = 0;
      m_markerPanel.CurrentLevelSelected = m_currentMapLevel;

      m_mapOverworldContainer.SetActive(!isInIsland);
      // The island animator's visible flag follows the island view alongside the container
      // toggles.
      m_mapIslandAnimator.SetBool(m_animHashVisible, isInIsland);

      m_mapIslandContainer.SetActive(isInIsland);

      m_mapIslandNavigationPanel.SetActive(isInIsland);

      if (isInIsland)
      {
        m_mapIslandName.text = TextUtils.Translate(m_selectedIsland.nameId, LocalizationType.Generic);
      }

      // Back is offered only in island views, and both side quest actions start hidden until an
      // event shows them.
      m_globalActionBack.active = isInIsland;

      m_globalActionSideQuestActivate.active = false;
      m_globalActionsSideQuestDeactivate.active = false;

      m_compass.SetActive(!isInIsland);

      SetSelectedOptionIndex((int)MenuOptionIndex.Invalid);

      // Runs last so the level label and image match the reset level 0.
      UpdateIslandMapLevelImage();
    }

    protected override void BuildOptionsList()
    {
      // Builds island buttons now if player progress is loaded, otherwise once OnLoadComplete
      // fires.
      m_atGame = SelveNexGame.ATInstance;
      if (m_atGame.playerProgress.isLoaded)
      {
        InitIslandOptions();
      }
      else
      {
        m_atGame.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
      }
    }

    private void OnIslandButtonClicked()
    {
      MapIslandButton button = GetSelectedOption() as MapIslandButton;
      // Only a discovered island opens; a missing or undiscovered selection plays the error sound.
      if (button && button.WasDiscovered)
      {
        OnMapIslandSelected(button.IslandType);
        SetMapOffsetsCenteredOnPlayer();
      }
      else
      {
        Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(MenuSoundType.Error, gameObject);
      }
    }

    protected override void ExecuteMenuAction(MenuActionType actionType)
    {
      switch ((MenuAction)actionType)
      {
        case MenuAction.SelectIsland:
          OnIslandButtonClicked();
          break;

        case MenuAction.ToggleLegend:
          m_legendPanel.ToggleExpanded();
          break;

        case MenuAction.CloseMap:
          // Resets the marker panel to the overworld before the menu closes.
          m_markerPanel.CurrentIslandSelected = GameRegion.Ocean;
          CloseMenu();
          break;

        case MenuAction.CloseIsland:
          // Returns to the overworld and recentres on the player.
          OnMapIslandSelected(GameRegion.Ocean);
          SetMapOffsetsCenteredOnPlayer();
          break;
      }
    }

    /// <summary>
    /// Values are cast from MenuActionType and compared with each definition's menuAction, so these
    /// numbers must match the menu data.
    /// </summary>
    public enum MenuAction
    {
      ToggleLegend = 0,
      CloseMap = 1,
      SelectIsland = 2,
      Move = 3,
      CloseIsland = 4,
      SideQuestActivate = 5,
      SideQuestDeactivate = 6
    }

    [System.Serializable]
    public struct LevelData
    {
      public Image levelImage;
      public string levelName;
    }

    [System.Serializable]
    public struct MapIslandDef
    {
      public string nameId;

      public GameRegion islandType;

      public RectTransform buttonContainer;

      public LevelData[] levelData;
      public bool smallIsland;
    }
  }
}
