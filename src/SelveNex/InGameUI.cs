/*
 * Owns the in-game HUD layer. On the singleton's Awake it instantiates the input bar, exploration
 * HUD and menu cursor from prefabs under their locator transforms, and registers for popup and
 * subtitle events on the UI event bus. Start hides the cursor and runs a coroutine that waits
 * until the menu manager is initialized and the world has loaded once. It then pushes InGameUIMenu
 * and subscribes to game-state, scene-loading, loading-screen and docking callbacks. Those
 * callbacks show or hide the exploration HUD and drive a shared loading state that pauses the game
 * and locks camera fading. Cutscene start and stop hide and restore the HUD and raise
 * OnCutsceneStateChanged, which InGameUIMenu listens to.
 */
namespace Sellaren.SelveNex
{
    using System;
    using System.Collections;
    using UnityEngine;

    public class InGameUI : Singleton<InGameUI>, IUIEventHandler
    {
        [SerializeField]
        private ExplorationHUD m_explorationHUDPrefab;
        [SerializeField]
        private Transform m_explorationHUDLocator;
        [SerializeField]
        private MenuCursor m_cursorPrefab;
        [SerializeField]
        private Transform m_cursorLocator;
        [SerializeField]
        private InputBar m_inputBarPrefab;
        [SerializeField]
        private Transform m_inputBarLocator;
        [SerializeField]
        private SubtitlesUI m_subtitlesUI;
        /// <summary>
        /// Only gates the scene-loading-busy callback; the loading-screen and docking callbacks
        /// call ShowLoading regardless of this flag.
        /// </summary>
        [SerializeField]
        private bool m_useInGameLoadingScreens;
        [SerializeField]
        private LoadingTicker m_loadingTicker;
        [SerializeField]
        private GameObject m_loadingBackground;
        [SerializeField]
        private AutoSaveIcon m_autosaveIcon;
        private ExplorationHUD m_explorationHUD;
        private MenuCursor m_cursor;
        private InputBar m_inputBar;
        private bool m_mapInitialized;
        private UIEventBus m_UIEventBus;
        private MenuManager m_menuManager;
        private SelveNexGame m_game;
        [HideInInspector]
        public BattleHUD BattleHUD;
        [HideInInspector]
        public CombatResultScreen BattleResultScreenHUD;
        [HideInInspector]
        public AnalyzeController AnalyzeHUD;
        /// <summary>
        /// Set by the cutscene start and stop calls; RestoreCurrentHUD and InGameUIMenu's active
        /// check both read it.
        /// </summary>
        public bool playingCutscene;
        /// <summary>
        /// Last state applied by ShowLoading; a repeated request for the same state returns early,
        /// so pausing and fade locking happen once per change.
        /// </summary>
        private bool m_loadingTickerEnabled;
        /// <summary>
        /// Set and cleared only by OnTrainingStarted and OnTrainingFinished; InGameUIMenu refuses
        /// menu actions while it is true.
        /// </summary>
        private bool m_inTraining;

        public ExplorationHUD ExplorationHUD
        {
            get
            {
                return this.m_explorationHUD;
            }
        }

        public MenuCursor Cursor
        {
            get
            {
                return this.m_cursor;
            }
        }

        public InputBar InputBar
        {
            get
            {
                return this.m_inputBar;
            }
        }

        public bool IsMapInitialized
        {
            get
            {
                return this.m_mapInitialized;
            }
            set
            {
                this.m_mapInitialized = value;
            }
        }

        public event CutsceneStateChangedHandler OnCutsceneStateChanged;

        public bool InTraining
        {
            get
            {
                return this.m_inTraining;
            }
        }

        protected override void Awake()
        {
            base.Awake();
            // A duplicate instance stops here, so it creates no HUD objects and registers no
            // handlers; its OnDestroy then finds m_UIEventBus and m_game null and skips
            // unregistering.
            if (Singleton<InGameUI>.Instance != this)
            {
                return;
            }
            this.m_game = SelveNexGame.ATInstance;
            this.m_inputBar = UnityEngine.Object.Instantiate<InputBar>(this.m_inputBarPrefab, this.m_inputBarLocator, false);
            // Init registers the bar's own bus handlers and deactivates it until a visibility
            // event arrives, so it must run before anything fires those events.
            this.m_inputBar.Init();
            this.m_explorationHUD = UnityEngine.Object.Instantiate<ExplorationHUD>(this.m_explorationHUDPrefab, this.m_explorationHUDLocator, false);
            this.m_cursor = UnityEngine.Object.Instantiate<MenuCursor>(this.m_cursorPrefab, this.m_cursorLocator, false);
            this.m_UIEventBus = SelveNexGame.ATInstance.uiEventBus;
            this.m_UIEventBus.RegisterHandler<ATUIEvent.ShowPopupDialogEvent>(this);
            this.m_UIEventBus.RegisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
            this.m_UIEventBus.RegisterHandler<ATUIEvent.HideSubtitleEvent>(this);
            // The loading background starts hidden; ShowLoading toggles it later, and a missing
            // reference is tolerated in both places.
            if (this.m_loadingBackground != null)
            {
                this.m_loadingBackground.SetActive(false);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (this.m_UIEventBus != null)
            {
                this.m_UIEventBus.UnregisterHandler<ATUIEvent.ShowPopupDialogEvent>(this);
                this.m_UIEventBus.UnregisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
                this.m_UIEventBus.UnregisterHandler<ATUIEvent.HideSubtitleEvent>(this);
                this.m_UIEventBus = null;
            }
            // Removing a delegate that was never added is a no-op for C# events, so this teardown
            // is harmless if InitUICoroutine had not yet reached its subscriptions.
            if (this.m_game != null)
            {
                this.m_game.OnGameStateChanged -= new GameStateHandler(this.OnGameStateChanged);
                this.m_game.OnDocking -= new SelveNexGame.DockingHandler(this.OnDocking);
            }
            // StreamDirector may already be gone during teardown, so its instance is only touched
            // when HasInstance is true.
            if (Singleton<StreamDirector>.HasInstance)
            {
                Singleton<StreamDirector>.Instance.OnSceneLoadingBusy -= new StreamDirector.SceneLoadingBusy(this.OnSceneLoadingBusy);
                Singleton<StreamDirector>.Instance.OnLoadingScreen -= new StreamDirector.LoadingScreenHandler(this.OnSceneLoading);
            }
        }

        protected override void Start()
        {
            base.Start();
            // The cursor stays hidden until something calls ShowCursor.
            this.HideCursor();
            this.m_menuManager = Singleton<MenuManager>.Instance;
            base.StartCoroutine(this.InitUICoroutine());
        }

        private IEnumerator InitUICoroutine()
        {
            // Polls once per frame; both the menu stack and the first world load must be ready
            // before the menu can be pushed or the game state read.
            while (!this.m_menuManager.IsInitialized || !this.m_game.worldLoadedFirstTime)
            {
                yield return null;
            }
            this.m_menuManager.PushMenu(typeof(InGameUIMenu));
            // For a loaded save the current state is replayed as a transition from None, so
            // starting in Exploration or Boat shows the HUD immediately; a new game waits for the
            // first real state change.
            if (!this.m_game.playerProgress.newGame)
            {
                this.OnGameStateChanged(this.m_game.inGameState, InGameState.None);
            }
            // Callbacks are subscribed only after the menu push, so state changes before this
            // point are seen only through the replay above.
            this.m_game.OnGameStateChanged += new GameStateHandler(this.OnGameStateChanged);
            Singleton<StreamDirector>.Instance.OnSceneLoadingBusy += new StreamDirector.SceneLoadingBusy(this.OnSceneLoadingBusy);
            Singleton<StreamDirector>.Instance.OnLoadingScreen += new StreamDirector.LoadingScreenHandler(this.OnSceneLoading);
            SelveNexGame.ATInstance.OnDocking += new SelveNexGame.DockingHandler(this.OnDocking);
        }

        private void OnSceneLoadingBusy(bool busy)
        {
            if (!this.m_useInGameLoadingScreens)
            {
                return;
            }
            this.ShowLoading(busy, true);
        }

        private void OnSceneLoading(bool loading)
        {
            this.ShowLoading(loading, true);
        }

        private void OnDocking(bool showLoading, bool allowFadeIn)
        {
            this.ShowLoading(showLoading, allowFadeIn);
        }

        private void ShowLoading(bool show, bool allowFadeIn = true)
        {
            // Ignores a request that matches the current state, and never shows loading while a
            // transition is in progress; hiding is still allowed during a transition.
            if ((show && Singleton<TransitionController>.Instance.transitioning) || this.m_loadingTickerEnabled == show)
            {
                return;
            }
            this.m_loadingTickerEnabled = show;
            CameraController instance = Singleton<CameraController>.Instance;
            instance.ResetFade(!show);
            this.ShowLoadingTicker(show);
            // Showing locks fading and pauses the game; hiding unlocks fading, optionally fades in
            // and unpauses, so every show needs a matching hide before play resumes.
            if (show)
            {
                instance.SetFadingLocked(true);
                Singleton<Game>.Instance.PauseGame();
            }
            else
            {
                instance.SetFadingLocked(false);
                if (allowFadeIn)
                {
                    // The scene-loading callbacks always pass true for allowFadeIn; only OnDocking
                    // can suppress the fade-in.
                    SelveNexGame.ATInstance.StartCoroutine(instance.FadeIn());
                }
                Singleton<Game>.Instance.UnpauseGame();
            }
            if (this.m_loadingBackground != null)
            {
                this.m_loadingBackground.SetActive(show);
            }
        }

        private void OnGameStateChanged(InGameState newState, InGameState oldState)
        {
            // Example: Exploration to Battle hides the HUD; Battle to Exploration only shows it;
            // Exploration to Boat skips the hide because the new state is Boat, and the check
            // below shows it.
            if ((oldState == InGameState.Exploration || oldState == InGameState.Boat) && 
                (newState != InGameState.Exploration && newState != InGameState.Boat))
            {
                this.m_explorationHUD.HideHUD(false);
            }
            if (newState == InGameState.Exploration || newState == InGameState.Boat)
            {
                this.m_explorationHUD.ShowHUD();
            }
        }

        public void OnCutsceneStarted(bool isPointOfInterestCamera = false)
        {
            // The flag is set before the event is raised so listeners such as InGameUIMenu read it
            // as true. A point-of-interest camera keeps objectives visible.
            this.playingCutscene = true;
            this.HideCurrentHUD(isPointOfInterestCamera);
            if (OnCutsceneStateChanged != null)
            {
                OnCutsceneStateChanged();
            }
        }

        public void OnCutsceneStopped()
        {
            // The flag is cleared first, otherwise RestoreCurrentHUD would return without
            // restoring anything.
            this.playingCutscene = false;
            this.RestoreCurrentHUD();
            if (OnCutsceneStateChanged != null)
            {
                OnCutsceneStateChanged();
            }
        }

        public void HideCurrentHUD(bool isPointOfInterestCamera = false)
        {
            if (isPointOfInterestCamera)
            {
                this.m_explorationHUD.HideHUDButNotObjectives(true);
            }
            else
            {
                this.m_explorationHUD.HideHUD(true);
            }
            // Open dialogs are closed in both branches.
            Singleton<DialogUI>.Instance.CloseAllOpenDialogs();
        }

        public void RestoreCurrentHUD()
        {
            // Nothing is restored while a cutscene plays; OnCutsceneStopped calls this again once
            // the flag is cleared.
            if (this.playingCutscene)
            {
                return;
            }
            switch (SelveNexGame.ATInstance.inGameState)
            {
                case InGameState.Exploration:
                case InGameState.Boat:
                    this.m_explorationHUD.ShowHUD();
                    break;
                // Interrogation, Battle, Training and any unlisted state leave the exploration HUD
                // as it is.
                case InGameState.Interrogation:
                case InGameState.Battle:
                case InGameState.Training:
                    break;
            }
        }

        public void OnTrainingStarted()
        {
            this.m_inTraining = true;
        }

        public void OnTrainingFinished()
        {
            this.m_inTraining = false;
        }

        public void ShowCursor()
        {
            this.m_cursor.gameObject.SetActive(true);
        }

        public void HideCursor()
        {
            this.m_cursor.gameObject.SetActive(false);
        }

        public void ShowLoadingTicker(bool value)
        {
            // Without a ticker assigned, ShowLoading still pauses, fades and toggles the
            // background.
            if (this.m_loadingTicker != null)
            {
                this.m_loadingTicker.SetEnabled(value);
            }
        }

        public void ShowAutosaveIcon()
        {
            if (this.m_autosaveIcon != null)
            {
                this.m_autosaveIcon.Show();
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            // Only the three event types registered in Awake reach this handler, which is what the
            // cast to ATUIEvent and the per-case casts rely on.
            ATUIEvent atui = (ATUIEvent)uiEvent;
            switch (atui.eventType)
            {
                case ATUIEventType.ShowPopupDialog:
                {
                    ATUIEvent.ShowPopupDialogEvent showPopupDialogEvent = (ATUIEvent.ShowPopupDialogEvent)uiEvent;
                    PopUpDialogData dialogData = showPopupDialogEvent.dialogData;
                    // The popup menu comes from the menu manager fetched in Start and is shown
                    // with the event's dialog data.
                    PopupDialog popupDialog = this.m_menuManager.GetMenu(typeof(PopupDialog), false) as PopupDialog;
                    popupDialog.Show(dialogData);
                    break;
                }
                case ATUIEventType.ShowSubtitle:
                {
                    ATUIEvent.ShowSubtitleEvent showSubtitleEvent = (ATUIEvent.ShowSubtitleEvent)uiEvent;
                    this.m_subtitlesUI.Show(showSubtitleEvent.text);
                    break;
                }
                case ATUIEventType.HideSubtitle:
                {
                    ATUIEvent.HideSubtitleEvent hideSubtitleEvent = (ATUIEvent.HideSubtitleEvent)uiEvent;
                    this.m_subtitlesUI.Hide(hideSubtitleEvent.text);
                    break;
                }
            }
        }
    }
}
