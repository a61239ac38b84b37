/*
 * Acts as the central game object for the Unity game. It creates the platform, user, storage,
 * presence and system-dialog services in Awake and loads player progress and config once the
 * platform callback arrives in Start. It drives scene changes through StreamDirector, where
 * one-shot event handlers chain each step: open Loading, close old scenes, open main scenes, then
 * Gamestarter and DoStartGame spawn the party. Shared state that many paths read and reset
 * includes m_paused, inGameState, m_userChange, m_playerPawns and the loading-visibility flags.
 * User switches and joystick disconnects pause the game and show popups. DelayedQuitGame tears
 * everything down in a fixed order before a caller-supplied continuation runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
    /// <summary>
    /// Subclass of Game; ATInstance below casts Game.Instance to this type, so code elsewhere
    /// reaches it through that static property.
    /// </summary>
    public class SelveNexGame : Game {
        /// <summary>
        /// The party arrays and loops in this class use the literal 4, which matches this value.
        /// </summary>
        public static int MAX_PARTY_SIZE = 4;

        #region private properties
        /// <summary>
        /// SpawnPlayer picks one of the four pawn prefabs by PlayerType: Finn uses this one, and
        /// Jake, BMO and Marceline use the three fields that follow.
        /// </summary>
        [SerializeField]
        private ATPlayerPawn m_playerPrefab;

        [SerializeField]
        private ATPlayerPawn m_jakePrefab;

        [SerializeField]
        private ATPlayerPawn m_bmoPrefab;

        [SerializeField]
        private ATPlayerPawn m_marcelinePrefab;

        /// <summary>
        /// CreateSpeechBalloon instantiates this prefab and parents it two units above the given
        /// object.
        /// </summary>
        [SerializeField]
        private GameObject m_speechBalloonPrefab;

        /// <summary>
        /// Awake instantiates this prefab once, as a child of this object's transform.
        /// </summary>
        [SerializeField]
        private GameObject m_audioManagerPrefab;

        /// <summary>
        /// StartHeroTraining instantiates a fresh copy of this prefab each time training starts.
        /// </summary>
        [SerializeField]
        private TrainingController m_trainingControllerPrefab;

        /// <summary>
        /// Serialized but hidden in the inspector; DoStartGame passes this list to
        /// EventManager.CallTriggers after the party has spawned.
        /// </summary>
        [SerializeField, HideInInspector]
        private List<TriggerEvent> m_onGameStartedEvents = new List<TriggerEvent>();
        #endregion

        #region internal properties
        /// <summary>
        /// Stays null until DoStartGame assigns it with FindObjectOfType&lt;Boat&gt;, so code that
        /// saves passenger data or poses depends on a game having started.
        /// </summary>
        [NonSerialized]
        internal Boat boat = null;
        internal Tutorial tutorial = new Tutorial();
        /// <summary>
        /// Indexed by ATPlayerPawn.GetPlayerTypeIndex. IsPartySplit reads slot 0 as Finn, 1 as
        /// Jake, 2 as Marceline and 3 as BMO. DelayedQuitGame replaces the whole array after
        /// destroying the pawns.
        /// </summary>
        private ATPlayerPawn[] m_playerPawns = new ATPlayerPawn[4];
        #endregion

        #region public properties
        /// <summary>
        /// Assigned in CreateInputManager; OnApplicationFocus checks it for null because it may not
        /// exist yet.
        /// </summary>
        [NonSerialized]
        public ATInputManager atInputManager;

        /// <summary>
        /// Created in Awake for the singleton instance only; Gamestarter polls until it is non-null
        /// before starting a game.
        /// </summary>
        [NonSerialized]
        public PlayerProgress playerProgress = null;
        [NonSerialized]
        public PlayerConfig playerConfig = null;

        [NonSerialized]
        public bool teleportToLandEnabled = true;

        /// <summary>
        /// The four manager accessors return objects built in Awake, so they are null on a
        /// duplicate instance and before Awake has run.
        /// </summary>
        public PlatformManager platformManager {
            get { return m_platformManager; }
        }
        public UserManager userManager {
            get { return m_userManager; }
        }
        public PresenceManager presenceManager {
            get { return m_presenceManager; }
        }

        public StorageManager storageManager {
            get { return m_storageManager; }
        }

        private PlatformManager m_platformManager = null;
        private UserManager m_userManager = null;
        private PresenceManager m_presenceManager = null;
        private StorageManager m_storageManager = null;

        /// <summary>
        /// Holds the scene requested by LoadGame, or "Overworld" after a restart.
        /// HandleInitialLoadOfGame treats "Overworld" as "main scenes only", and Gamestarter passes
        /// this value to OnGameReady.
        /// </summary>
        private string m_loadingSceneName;

        [NonSerialized]
        public PawnManager pawnManager = new PawnManager();
        /// <summary>
        /// Copied from Application.version in Awake and returned by GetVersion.
        /// </summary>
        private string m_version;

        /// <summary>
        /// Built in Awake with a Pauser, so system dialogs pause and unpause through Game.Instance.
        /// </summary>
        private SystemDialogManager m_systemDialogManager;

        /// <summary>
        /// Created once in Awake and kept for the object's life; DelayedQuitGame empties it with
        /// RemoveAllMembers instead of replacing it.
        /// </summary>
        private Party m_party = null;
        public Party party {
            get { return m_party; }
        }

        /// <summary>
        /// GetPoseidon queues callbacks of this type until RegisterPoseidon supplies the instance.
        /// </summary>
        internal delegate void OnPoseidonSpawned(Poseidon poseidon);
        private OnPoseidonSpawned m_poseidonSpawnedHandlers;

        public event PartySpawnedHandler OnPartySpawned = null;
        /// <summary>
        /// True once at least one member is registered; PauseControl and ResumeControl do nothing
        /// until then.
        /// </summary>
        public bool partySpawned {
            get { return m_party != null && m_party.partySize > 0; }
        }

        public QuestDatabase questDatabase;
        public GameRegionDatabase gameRegionDatabase;

        /// <summary>
        /// None before a game starts and again after SetReadyToQuit. Update skips pawnManager while
        /// it is None. Changing it through SetGameState raises OnGameStateChanged, whereas
        /// assigning the field directly does not.
        /// </summary>
        [NonSerialized]
        public InGameState inGameState = InGameState.None;

        /// <summary>
        /// Raised by SetGameState with the new state first and the old state second.
        /// </summary>
        public event GameStateHandler OnGameStateChanged = null;

        public bool IsOnBoat {
            get { return inGameState == InGameState.Boat; }
        }

        /// <summary>
        /// The map is allowed only in the Boat and Exploration states.
        /// </summary>
        public bool CanShowMap {
            get { return inGameState == InGameState.Boat || inGameState == InGameState.Exploration; }
        }

        private BattleController m_battleController = null;
        private TrainingController m_trainingController = null;
        private AnalyzeController m_analyzeController = null;
        private Poseidon m_poseidon = null;
        private SeaShanty m_currentShanty;

        public BattleController battleController {
            get { return m_battleController; }
        }

        public TrainingController trainingController
        {
            get { return m_trainingController; }
        }

        public AnalyzeController analyzeController {
            get { return m_analyzeController; }
        }

        public event PlayerTeleportingHandler OnPlayerTeleporting = null;

        internal delegate void GameRegionChangedHandler(GameRegion currentRegion, GameRegion newRegion);
        internal event GameRegionChangedHandler OnGameRegionChanged;

        /// <summary>
        /// Reads and writes through playerProgress, so it needs Awake to have run.
        /// </summary>
        internal GameRegion gameRegion {
            get { return playerProgress.gameRegion; }
            set {
                // The old region is captured before the overwrite so that handlers receive both
                // values. The event fires even when the new value equals the old one, as happens
                // in DoStartGame.
                GameRegion oldRegion = playerProgress.gameRegion;
                playerProgress.gameRegion = value;

                if (OnGameRegionChanged != null) {
                    OnGameRegionChanged(oldRegion, playerProgress.gameRegion);
                }
            }
        }

        /// <summary>
        /// Starts at zero and is moved by AllowScooter; ScooterTransformAllowed is true only while
        /// the count is exactly zero.
        /// </summary>
        int m_denyScooterAreaCount = 0;

        /// <summary>
        /// One-shot callback. LoadGameInternal combines into it, Gamestarter invokes and clears it,
        /// and SetReadyToQuit clears it when a game is abandoned before it becomes ready.
        /// </summary>
        StreamDirector.SceneLoadedHandler m_onGameReady = null;

        internal StreamDirector.SceneLoadedHandler OnGameReady
        {
            get { return m_onGameReady; }
            set { m_onGameReady = value; }
        }

        /// <summary>
        /// Records that OnMenuOpen turned party controls off, so that OnMenuClosed turns them back
        /// on only once and only if this class disabled them.
        /// </summary>
        bool m_controlsDisabled = false;
        /// <summary>
        /// Set while CombinePartyScooter or SplitPartyScooter waits for Jake to leave the scooter.
        /// While it is set, CombineParty and SplitParty ignore new scooter requests.
        /// </summary>
        bool m_isChangingParty = false;

        /// <summary>
        /// Tracks a pending user switch. Its isChanging flag stops the three user-change handlers
        /// from starting a second popup and stops the joystick popup. It is cleared only after
        /// progress and config have reloaded.
        /// </summary>
        UserChange m_userChange = new UserChange();

        /// <summary>
        /// Holds the old user, the new user and the in-progress flag of the current switch.
        /// </summary>
        class UserChange
        {
            public User oldUser;
            public User newUser;
            public bool isChanging;

            public UserChange() {}
            /// <summary>
            /// Returns a fixed placeholder string for a null user and the user's globalId
            /// otherwise.
            /// </summary>
            private string PrintUser(User theUser)
            {
                return (theUser == null) ? "NULL USER" : theUser.globalId;
            }

            /// <summary>
            /// Each call overwrites both users and sets isChanging. If B-&gt;C arrives while
            /// A-&gt;B is still pending, the deferred handler sees B-&gt;C.
            /// </summary>
            public void Set(User OldUser, User NewUser)
            {
                oldUser = OldUser;
                newUser = NewUser;
                isChanging = true;
            }

            public void Clear()
            {
                oldUser = null;
                newUser = null;
                isChanging = false;
            }

            public override string ToString()
            {
                return "UserChange - oldUser:" + PrintUser(oldUser) + " -> newUser:" + PrintUser(newUser) + " wasChanging : " + isChanging + "->False";
            }
        }

        /// <summary>
        /// Set false when a load or quit begins and true when DoStartGameAfterAllIsLoaded,
        /// HandleRestartFrontEnd or EndGame finishes.
        /// </summary>
        public bool worldLoadedFirstTime = false;
        /// <summary>
        /// The leader's controller whose control state PauseControl pushed; ResumeControl pops that
        /// state and clears this field.
        /// </summary>
        private PlayerController m_activePlayerController = null;

        /// <summary>
        /// While either flag is true, user changes are deferred through CallWhenLoadingIsComplete
        /// and the joystick popup coroutine keeps waiting.
        /// </summary>
        public bool loadingScreenVisible = false;
        public bool loadingTickerVisible = false;

        /// <summary>
        /// True only when the joystick popup coroutine itself paused the game, so closing that
        /// popup never unpauses a pause that something else started.
        /// </summary>
        private bool m_hasPausedOnJoystickDisconnected = false;

        #endregion

        #region protected methods

        /// <summary>
        /// Subscribes to the disconnect and selection events before Init. Then it loads the button
        /// and action databases from Resources. A missing asset only logs an error, and the null
        /// value is still assigned.
        /// </summary>
        protected override InputManager CreateInputManager() {
            atInputManager = new ATInputManager();

            atInputManager.OnJoystickDisconnectedEvent += OnJoystickDisconnectedHandler;
            atInputManager.OnJoystickManuallySelectedEvent += OnJoystickSelectedHandler;
            atInputManager.Init(m_userManager);

            // Resources.Load paths are relative to a Resources folder and have no file extension.
            PlatformButtonsDatabase platformButtonsDB = Resources.Load<PlatformButtonsDatabase>("Buttons/ATPlatformButtons_PC");
            if(platformButtonsDB == null) {
                Debug.LogError("Platform buttons database not found.");
            }
            atInputManager.buttonsDB = platformButtonsDB;

            InputActionsDatabase buttonsDB = Resources.Load<InputActionsDatabase>("Buttons/ATInputActionsDB");
            if(buttonsDB == null) {
                Debug.LogError("Input actions database not found.");
            }
            atInputManager.inputActionsDB = buttonsDB;

            return atInputManager;
        }

        private void OnJoystickSelectedHandler(int newJoystick)
        {

        }

        /// <summary>
        /// Unity focus message, forwarded to the input manager once that manager exists.
        /// </summary>
        private void OnApplicationFocus(bool focus)
        {
            if (atInputManager != null)
                atInputManager.OnApplicationFocus(focus);
        }

        /// <summary>
        /// No popup is shown when the input manager allows silent reconnection, or when a user
        /// switch is running, because the switch handlers start their own joystick selection.
        /// </summary>
        private void OnJoystickDisconnectedHandler(int disconnectedJoystick)
        {
            if(inputManager.silentJoystickReconnectionAllowed)
            {
                return;
            }

            if (m_userChange.isChanging)
            {
                return;
            }

            StartCoroutine(PauseAndShowJoystickDisconnectionPopUpDialog(disconnectedJoystick));
        }

        /// <summary>
        /// Waits until no loading screen, loading ticker or camera fade is active and input is
        /// enabled. If the joystick has reconnected during the wait, it ends without pausing or
        /// showing a popup.
        /// </summary>
        IEnumerator PauseAndShowJoystickDisconnectionPopUpDialog(int disconnectedJoystick)
        {
            // Re-evaluated once per frame; each clause must be false before the popup can appear.
            while (loadingScreenVisible || loadingTickerVisible || (CameraController.HasInstance && (ATCameraController.ATInstance.isFading || ATCameraController.ATInstance.isFadedOut)) || (inputManager != null && !inputManager.inputEnabled))
                yield return null;

            if (inputManager != null && inputManager.IsJoystickConnected(disconnectedJoystick))
                yield break;

            // Pause the game!
            if (!IsPaused)
            {
                // The flag is set false when the game was already paused, so the popup's close
                // handler will not unpause it.
                m_hasPausedOnJoystickDisconnected = true;
                PauseGame();
            }
            else
                m_hasPausedOnJoystickDisconnected = false;

            // Force the selection of a new joystick
            inputManager.StartJoystickManualSelectionByAnyButtonPress(InputManager.ButtonFlags.ButtonA);

            // Choose a different controller
            PopUpDialogData dialogData = new PopUpDialogData("TID_InputAction_ControllerDisconnected_Title_All_Platforms",
                "TID_InputAction_ControllerDisconnected_Body",
                PopUpDialogTextType.TextId,
                PopUpDialogType.Ok,
                OnSelectJoystickByButtonPressPopupResult,
                null);

            // The popup's Ok result is routed to OnSelectJoystickByButtonPressPopupResult.
            uiEventBus.FireEvent(new ATUIEvent.ShowPopupDialogEvent(dialogData));
        }

        /// <summary>
        /// Unpauses only when the disconnect coroutine made the pause, and resets the flag first so
        /// that a second result cannot unpause again.
        /// </summary>
        private void OnSelectJoystickByButtonPressPopupResult(PopUpDialogResult result)
        {
            // Unpause the game in a panic!
            if (m_hasPausedOnJoystickDisconnected)
            {
                m_hasPausedOnJoystickDisconnected = false;
                UnpauseGame();
            }
        }

        /// <summary>
        /// A second SelveNexGame only runs base.Awake and returns before creating anything. On the
        /// real instance, the managers are created and registered with the platform manager before
        /// base.Awake. m_userManager must exist before CreateInputManager passes it to Init.
        /// </summary>
        protected override void Awake() {
            if (Instance != this) {
                base.Awake();
                return;
            }

            m_platformManager = new PlatformManager();
            m_userManager = new UserManager();
            m_platformManager.RegisterPlatformDependent(m_userManager);
            // Every user change reported by the user manager goes through
            // HandleOnUserChangedDelegate, which forwards it without force.
            m_userManager.OnUserChanged += HandleOnUserChangedDelegate;

            m_storageManager = new StorageManager(this);
            m_platformManager.RegisterPlatformDependent(m_storageManager);

            m_presenceManager = new PresenceManager();
            m_platformManager.RegisterPlatformDependent(m_presenceManager);

            // Initialize our SystemDialogManager so that it has a platform to connect to
            m_systemDialogManager = new SystemDialogManager(new Pauser());
            m_platformManager.RegisterPlatformDependent(m_systemDialogManager);

            base.Awake();

            Instantiate(m_audioManagerPrefab, transform);

            // Progress and config share the storage manager and system dialog manager. The
            // OnBeforeSave hook lets the boat write passenger data before any progress save.
            playerProgress = new PlayerProgress(m_storageManager, true, m_systemDialogManager);
            playerProgress.OnBeforeSave += HandleOnPlayerProgressBeforeSave;
            playerConfig = new PlayerConfig(m_storageManager, true, m_systemDialogManager);

            m_party = new Party();
            // Party spacing value used by Party; the party starts with no members, so partySpawned
            // is false until DoStartGame.
            m_party.distance = 2.0f;

            m_version = Application.version;
            // Requests a 60 fps frame cap.
            Application.targetFrameRate = 60;

            Debug.Log("version " + m_version);
        }

        /// <summary>
        /// Platform initialisation is asynchronous. Its callback runs even when the result is not
        /// Success, so progress and config are still bound to the user manager's current user and
        /// loaded.
        /// </summary>
        protected override void Start() {
            base.Start();

            // Init the platform when everything is ready
            m_platformManager.Init((PlatformManager.Result result) => {
                if (result != PlatformManager.Result.Success) {
                    Debug.LogWarning("Platform initalization failed.");
                }

                playerProgress.Init(m_userManager.currentUser);
                playerConfig.Init(m_userManager.currentUser);

                // Once the platform is initialized - Load our Progress and config!
                playerProgress.Load(HandlePlayerProgressLoaded);
                // The config load is started right after the progress load without waiting for it,
                // so the two loads may complete in either order.
                playerConfig.Load(HandlePlayerConfigLoaded);

            });
        }

        /// <summary>
        /// Loads progress first, then config inside the progress callback, then runs onComplete. A
        /// failed progress load resets progress with Reset(false). A failed config load only logs,
        /// and default video, audio and input settings are built if the config is still
        /// uninitialised.
        /// </summary>
        private void ReloadProgressAndConfig(Action onComplete)
        {
            playerProgress.Load((StorageResult resultProgress) =>
            {
                if (resultProgress.type != StorageResult.Type.Loaded)
                {
                    playerProgress.Reset(false);
                    Debug.LogWarning("SelveNexGame.ReinitAndLoadProgressAndConfig PlayerProgress load failed with result: " + resultProgress.type + " " + resultProgress.info);
                }
                playerConfig.Load((StorageResult resultConfig) =>
                {
                    if (resultConfig.type != StorageResult.Type.Loaded)
                    {
                        Debug.LogWarning("SelveNexGame.ReinitAndLoadProgressAndConfig PlayerConfig load failed with result: " + resultConfig.type + " " + resultConfig.info);
                    }
                    // Fills in defaults only when the load left the config uninitialised.
                    if (!playerConfig.isInitialized)
                    {
                        playerConfig.InitVideoSettings();
                        playerConfig.InitAudioSettings();
                        playerConfig.InitInputSettings();
                    }
                    // Make sure that any platform-specific overrides are passed to the Unity video interface
                    playerConfig.OnConfigLoaded();

                    if (onComplete != null)
                        onComplete();
                });
            });
        }

        // Just passthrough the event to always know what it's doing
        private void HandleOnUserChangedDelegate(User oldUser, User newUser)
        {
            HandleOnUserChanged(oldUser, newUser);
        }

        /// <summary>
        /// Picks the handler by context in a fixed order: loading screen or ticker first, then the
        /// in-game UI, then the frontend; otherwise it only logs. The force argument is true only
        /// on the deferred call from HandleUserChangedDuringLoading and bypasses the re-entry
        /// guard.
        /// </summary>
        private void HandleOnUserChanged(User oldUser, User newUser, bool force = false)
        {
            if (Debug.isDebugBuild)
                Debug.Log("SelveNexGame::HandleOnUserChanged : OldUser " + (oldUser == null ? "nullUser":oldUser.name) + " NewUser " + (newUser==null?"nullUser":newUser.name));

            if (loadingScreenVisible || loadingTickerVisible)
            {
                HandleUserChangedDuringLoading(oldUser, newUser, force);
            }
            else if (InGameUI.HasInstance)
            {
                HandleUserChangedInGame(oldUser, newUser, force);
            }
            else if (FrontendUI.HasInstance)
            {
                HandleUserChangedInFrontend(oldUser, newUser, force);
            }
            else
            {
                Debug.LogWarning("SelveNexGame::HandleOnUserChanged : game state is undetermined, cannot handle user change.");
            }
        }

        /// <summary>
        /// Progress and config are bound to the new user at once, but the popup is deferred until
        /// loading ends. Example: A-&gt;B then B-&gt;C during loading starts one coroutine, and the
        /// second call only overwrites m_userChange, so the coroutine later calls
        /// HandleOnUserChanged(B, C, true).
        /// </summary>
        private void HandleUserChangedDuringLoading(User oldUser, User newUser, bool force = false)
        {
            if (Debug.isDebugBuild)
                Debug.Log("SelveNexGame::HandleUserChangedDuringLoading : was " + m_userChange);

            bool wasChanging = m_userChange.isChanging;

            m_userChange.Set(oldUser, newUser);
            // Updating PlayerProgress and Config
            playerProgress.Init(newUser);
            playerConfig.Init(newUser);

            if (wasChanging && !force)
            {
                Debug.Log("SelveNexGame::HandleUserChangedDuringLoading : already changing user, so dont trigger again");
            }
            else
            {
                StartCoroutine(CallWhenLoadingIsComplete(() => HandleOnUserChanged(m_userChange.oldUser, m_userChange.newUser, true)));
            }
        }

        /// <summary>
        /// Waits while a loading screen, ticker or camera fade is active. Unlike the joystick popup
        /// coroutine, it does not wait for input to be enabled.
        /// </summary>
        private IEnumerator CallWhenLoadingIsComplete(Action callback)
        {
            // Check for Loading + Cameras fading-and-out
            while (loadingScreenVisible || loadingTickerVisible || (CameraController.HasInstance && (ATCameraController.ATInstance.isFading || ATCameraController.ATInstance.isFadedOut)))
                yield return null;

            if (callback != null)
                callback();
        }

        /// <summary>
        /// Binds progress and config to the new user, then pauses, forces joystick selection and
        /// shows the user-changed popup. After the popup closes, it reloads with input disabled,
        /// clears the pending change, undoes its own pause and quits to the frontend through
        /// QuitGame.
        /// </summary>
        private void HandleUserChangedInGame(User oldUser, User newUser, bool force = false)
        {
            if (Debug.isDebugBuild)
                Debug.Log("SelveNexGame::HandleUserChangedInGame - Was:" + m_userChange);

            bool wasChanging = m_userChange.isChanging;

            m_userChange.Set(oldUser, newUser);
            // Updating PlayerProgress and Config with getting the actual save data for the new user instance
            playerProgress.Init(newUser);
            playerConfig.Init(newUser);

            if (wasChanging && !force)
            {
                Debug.Log("SelveNexGame::HandleUserChangedInGame : already changing user, do not trigger again");
                return;
            }

            // True when this handler has to release the pause later. That is either because it
            // started the pause, or because it took pause ownership from the platform.
            bool madeItPause = !IsPaused;
            // Special behaviour when the game is paused AND iOS pause button is on
            // => Basically, we have to take over the pause as we're switching users
            if (IsPaused && platformManager.PlatformHasPaused())
            {
                // Take pause ownership
                platformManager.TakeOwnershipOfPause();
                madeItPause = true;
            }
            else if (madeItPause)
            {
                PauseGame();
            }

            // Force the selection of a new joystick
            inputManager.StartJoystickManualSelectionByAnyButtonPress(InputManager.ButtonFlags.ButtonA);

            ShowUserChangedPopUpDialog(() => {
                // Input stays disabled for the whole asynchronous reload and is re-enabled in the
                // completion callback.
                inputManager.DisableInput();
                ReloadProgressAndConfig(() => {
                    inputManager.EnableInput();
                    m_userChange.Clear();

                    // Special behaviour when the game is paused AND iOS pause button is on:
                    // => We have to give back the pause control to the OS
                    if (madeItPause)
                        UnpauseGame();

                    // QuitGame runs SetReadyToQuit and DelayedQuitGame with HandleRestartFrontEnd,
                    // so a user switch in game always ends in a reloaded frontend.
                    QuitGame();
                });
            });
        }

        /// <summary>
        /// Same sequence as the in-game handler, except that the completion hides the cursor and
        /// calls RestartFrontEnd instead of QuitGame, because no game world needs tearing down.
        /// </summary>
        private void HandleUserChangedInFrontend(User oldUser, User newUser, bool force = false)
        {
            if (Debug.isDebugBuild)
                Debug.Log("SelveNexGame::HandleUserChangedInFrontend - currently" + m_userChange);

            bool wasChanging = m_userChange.isChanging;

            m_userChange.Set(oldUser, newUser);
            // Updating PlayerProgress and Config
            playerProgress.Init(newUser);
            playerConfig.Init(newUser);

            if (wasChanging && !force)
            {
                Debug.Log("SelveNexGame::HandleUserChangedInFrontend : already changing user, dont trigger again");
                return;
            }

            bool madeItPause = !IsPaused;
            // Special behaviour when the game is paused AND iOS pause button is on
            // => Basically we have to take over the pause as we're switching users
            if (IsPaused && platformManager.PlatformHasPaused())
            {
                // Take pause ownership
                platformManager.TakeOwnershipOfPause();
                madeItPause = true;
            }
            else if (madeItPause)
            {
                PauseGame();
            }

            // Force the selection of a new joystick
            inputManager.StartJoystickManualSelectionByAnyButtonPress(InputManager.ButtonFlags.ButtonA);

            ShowUserChangedPopUpDialog(() => {
                inputManager.DisableInput();
                ReloadProgressAndConfig(() => {
                    inputManager.EnableInput();
                    m_userChange.Clear();
                    Cursor.visible = false;

                    // Special behaviour when the game is paused AND iOS pause button is on:
                    // => We have to give back the pause control to the OS
                    if (madeItPause)
                        UnpauseGame();

                    RestartFrontEnd();
                });
            });
        }

        /// <summary>
        /// The texts are translated here and sent as PlainText, whereas the joystick popup sends
        /// raw ids as TextId. The result value is ignored; any close runs onClosed.
        /// </summary>
        private void ShowUserChangedPopUpDialog(Action onClosed)
        {
            if (Debug.isDebugBuild)
                Debug.Log("SelveNexGame::ShowUserChangedPopUpDialog");

            var localized_Title = TextUtils.Translate("TID_User_UserChanged_Title", LocalizationType.Generic);
            var localized_Body = TextUtils.Translate("TID_User_UserChanged_Body", LocalizationType.Generic);

            PopUpDialogData dialogData = new PopUpDialogData(localized_Title,
                                                             localized_Body,
                                                             PopUpDialogTextType.PlainText,
                                                             PopUpDialogType.Ok,
                                                             (PopUpDialogResult popupResult) => { if (onClosed != null) onClosed();},
                                                             null);

            uiEventBus.FireEvent(new ATUIEvent.ShowPopupDialogEvent(dialogData));
        }

        /// <summary>
        /// Only logs, and only in debug builds after a successful load.
        /// </summary>
        private void HandlePlayerProgressLoaded(StorageResult result) {
            if (result.type == StorageResult.Type.Loaded && Debug.isDebugBuild) {
                Debug.Log("[=============] Handle Player Progress Loaded, new game: " + playerProgress.newGame);
            }
        }

        /// <summary>
        /// Applies the loaded config settings; on any other result nothing is applied here.
        /// </summary>
        private void HandlePlayerConfigLoaded(StorageResult result) {
            if (result.type == StorageResult.Type.Loaded) {
                playerConfig.OnConfigLoaded();
            }
        }

        internal string GetVersion() {
            return m_version;
        }

        /// <summary>
        /// Runs before every progress save. Passenger data is written only when the party has
        /// members, which is also when a boat has been found.
        /// </summary>
        private void HandleOnPlayerProgressBeforeSave() {
            if (m_party.partySize > 0) {
                boat.SavePassengerData();
            }
        }

        /// <summary>
        /// A null transform falls back to the leader's. Nothing is written unless the party has
        /// more than one member. On land, both the current and checkpoint poses take the safe
        /// transform. On a boat, only the checkpoint takes the boat's pose. The boat pose and
        /// onBoat flag are always written, then saved without a callback.
        /// </summary>
        public void SaveCheckpointPositionInPlayerProgress(Transform safeTransform) {

            if (safeTransform == null) {
                safeTransform = m_party.leader.transform;
            }

            if (m_party.partySize > 1) {
                if (!m_party.leader.IsOnABoat()) {
                    playerProgress.playerPosition = safeTransform.position;
                    playerProgress.playerRotation = safeTransform.rotation;
                    playerProgress.playerLastCheckpointPosition = safeTransform.position;
                    playerProgress.playerLastCheckpointRotation = safeTransform.rotation;
                } else {
                    playerProgress.playerLastCheckpointPosition = boat.transform.position;
                    playerProgress.playerLastCheckpointRotation = boat.transform.rotation;
                }

                playerProgress.boatPosition = boat.transform.position;
                playerProgress.boatRotation = boat.transform.rotation;

                boat.SavePassengerData();

                playerProgress.onBoat = m_party.leader.IsOnABoat();
                playerProgress.Save(null);
            }
        }

        /// <summary>
        /// The platform manager updates even while paused. Pawns update only once a game state is
        /// set, and the party does not update while m_paused is true.
        /// </summary>
        protected override void Update() {
            base.Update();

            m_platformManager.Update();

            if (m_paused) {
                return;
            }

            if (inGameState != InGameState.None) {
                pawnManager.Update();
            }

            m_party.Update();
        }

        /// <summary>
        /// Detaches the load handler from StreamDirector if that still exists. It disposes progress
        /// and config before the storage manager they were built with.
        /// </summary>
        protected override void OnDestroy() {
            if (StreamDirector.HasInstance) {
                StreamDirector streamDirector = StreamDirector.Instance;
                if (streamDirector != null) {
                    streamDirector.OnQueueFinished -= HandleQueueFinished;
                }
            }

            if (playerProgress != null) {
                playerProgress.Dispose();
            }
            if (playerConfig != null) {
                playerConfig.Dispose();
            }
            if (m_storageManager != null) {
                m_storageManager.Dispose();
            }
        }

        #endregion

        #region state changes

        /// <summary>
        /// Opens Loading, waits until StreamDirector is idle, then closes the open scenes.
        /// HandleRestartFrontEnd runs when the unload queue finishes.
        /// </summary>
        public void RestartFrontEnd() {
            StartCoroutine(RestartFrontEndInternal());
        }

        private IEnumerator RestartFrontEndInternal() {
            StreamDirector streamDirector = StreamDirector.Instance;

            streamDirector.OpenScene("Loading");

            while (streamDirector.isBusy) {
                yield return null;
            }

            // The handler is attached before CloseOpenScenes so that the unload-finished event
            // cannot fire unobserved.
            streamDirector.OnUnloadQueueFinished += HandleRestartFrontEnd;
            streamDirector.CloseOpenScenes();
        }

        /// <summary>
        /// Continuation after scenes are unloaded, reached from RestartFrontEnd's event or directly
        /// from DelayedQuitGame. It clears queued UI events, sets m_paused directly instead of
        /// calling UnpauseGame, re-enables input and opens Frontend.
        /// </summary>
        private void HandleRestartFrontEnd() {
            uiEventBus.ClearEvents();
            m_paused = false;
            worldLoadedFirstTime = true;
            inputManager.EnableInput();

            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnUnloadQueueFinished -= HandleRestartFrontEnd;
            streamDirector.OpenScene("Frontend");
        }

        /// <summary>
        /// Prepares for quitting, tears the world down and then continues in HandleRestartGame,
        /// which reopens the main scenes and restarts the game.
        /// </summary>
        public void RestartGame() {
            SetReadyToQuit();

            // QuitGame quits all scenes, then calls HandleRestartGame.
            StartCoroutine(DelayedQuitGame(HandleRestartGame));
        }

        private void HandleRestartGame() {
            uiEventBus.ClearEvents();
            m_paused = false;

            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnUnloadQueueFinished -= HandleRestartGame;
            // Makes the restarted session use "Overworld", the value that means "main scenes
            // only".
            m_loadingSceneName = "Overworld";
            inputManager.EnableInput();

            // HandleRestartGameOverworldLoaded starts the game directly when the load queue
            // finishes, without Gamestarter, so no OnGameReady callback runs on a restart.
            streamDirector.OnQueueFinished += HandleRestartGameOverworldLoaded;
            streamDirector.OpenMainScenes();
        }
        
        private void HandleRestartGameOverworldLoaded()
        {
            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnQueueFinished -= HandleRestartGameOverworldLoaded;

            // Sets the base class state to InGame before DoStartGame spawns the party.
            gameState = State.InGame;
            DoStartGame();
        }

        /// <summary>
        /// Shared preparation for every quit path. It disables input, closes pause menus without
        /// animation, sets the None state, marks the game paused, stops and pauses the boat and
        /// drops any pending OnGameReady callback.
        /// </summary>
        private void SetReadyToQuit() {
            inputManager.DisableInput();
            // Make sure all pause menu containers are closed. No need to do any animations
            Instance.uiEventBus.FireEvent(new ATUIEvent.ExitPauseMenuEvent(OnPauseContainerClosedAction.Unpause));

            SetGameState(InGameState.None);
            m_paused = true;
            worldLoadedFirstTime = false;
            if (boat) {
                boat.Stop();
                boat.Pause();
            }

            // we might have not reach callback yet, so unset it as we're quitting
            OnGameReady = null;
        }

        /// <summary>
        /// Returns to the frontend: HandleRestartFrontEnd is passed to DelayedQuitGame as its
        /// continuation.
        /// </summary>
        public void QuitGame() {
            SetReadyToQuit();

            StartCoroutine(DelayedQuitGame(HandleRestartFrontEnd));
        }

        /// <summary>
        /// Fixed teardown order. Streaming is re-enabled and training cleaned up, pending loads
        /// stop, the screen fades out, Loading opens, and the screen fades back in. Time is frozen
        /// while controllers, pools, pawns and the boat are destroyed, then the open scenes close
        /// and time resumes. The continuation is called directly at the end, so it must not be
        /// null.
        /// </summary>
        private IEnumerator DelayedQuitGame(StreamDirector.QueueFinishedHandler onScenesUnloadedHandler) {

            // Reload main scenes
            StreamDirector streamDirector = StreamDirector.Instance;
            // Battles and training turn scene streaming off, so it is turned back on before scenes
            // are changed.
            streamDirector.EnableSceneStreaming(true);

            // ForceEndHeroTrainingCleanup pops the training mixer snapshot and destroys the
            // controller before the scenes go away.
            if (m_party.inTraining) {
                ForceEndHeroTrainingCleanup();
            }

            streamDirector.StopLoadingAndUnloadingScenes();

            // wait for camera fade out so screen doesn't compact.
            yield return ATCameraController.ATInstance.FadeOut();

            while(streamDirector.isBusy) {
                yield return null;
            }

            streamDirector.OpenScene("Loading");

            while(streamDirector.isBusy) {
                yield return null;
            }

            // fade back in
            yield return ATCameraController.ATInstance.FadeIn();

            // Time.timeScale 0 stops scaled time while objects are destroyed; it is set back to 1
            // only after CloseOpenScenes finishes.
            Time.timeScale = 0f;

            if (playerProgress != null && playerProgress.questLog != null) {
                playerProgress.questLog.RemoveQuestLogDelegates();
            }

            Singleton<AudioEnvironmentZoneManager>.Instance.CleanLists();


            // Destroy on a component reference removes only that component. Unity's overloaded
            // null check then reports the destroyed objects as null.
            if (m_poseidon != null) {
                Destroy(m_poseidon);
            }

            if (m_battleController != null) {
                m_battleController.TerminateBattle();
                Destroy(m_battleController);
            }

            if (m_trainingController != null) {
                Destroy(m_trainingController);
            }

            if (m_analyzeController != null) {
                Destroy(m_analyzeController);
            }

            // This stuff has to be explicitly destroyed because it's living outside the main scenes
            if (HUDPool.HasInstance) {
                Destroy(HUDPool.Instance.gameObject);
            }
            if (VFXPool.HasInstance) {
                Destroy(VFXPool.Instance.gameObject);
            }
            if (LootPool.HasInstance) {
                Destroy(LootPool.Instance.gameObject);
            }

            // The party is emptied before the pawn GameObjects are destroyed, so the party holds
            // no member that is about to be destroyed.
            m_party.RemoveAllMembers();

            if (boat != null) {
              	Destroy(boat);
            }
            for (int i = 0; i < 4; ++i) {
                if (m_playerPawns[i] != null && m_playerPawns[i].gameObject != null) {
                    Destroy(m_playerPawns[i].gameObject);
                }
            }
            // A fresh array leaves no references to destroyed pawns for GetPlayerPawn or
            // IsPartySplit.
            m_playerPawns = new ATPlayerPawn[4];

            streamDirector.CloseOpenScenes();

            while(streamDirector.isBusy) {
                yield return null;
            }

            Time.timeScale = 1f;

            onScenesUnloadedHandler();
        }

        /// <summary>
        /// Unlike QuitGame, the teardown runs first, and SetReadyToQuit is called afterwards inside
        /// HandleEndGame.
        /// </summary>
        public void StartEndingCutscene() {
            StartCoroutine(DelayedQuitGame(HandleEndGame));
        }

        /// <summary>
        /// Pauses and disables input through SetReadyToQuit, then EndGame loads the ending scene.
        /// </summary>
        private void HandleEndGame() {
            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnUnloadQueueFinished -= HandleEndGame;

            SetReadyToQuit();

            StartCoroutine(EndGame());
        }

        /// <summary>
        /// Waits for StreamDirector, opens TreeHouse_Unflooded, waits again, then unpauses and
        /// re-enables input that SetReadyToQuit disabled.
        /// </summary>
        private IEnumerator EndGame() {
            StreamDirector streamDirector = StreamDirector.Instance;

            while(streamDirector.isBusy) {
                yield return null;
            }

            streamDirector.OpenScene("TreeHouse_Unflooded");

            while(streamDirector.isBusy) {
                yield return null;
            }

            worldLoadedFirstTime = true;
            UnpauseGame();
            inputManager.EnableInput();
        }

        /// <summary>
        /// Starts the load coroutine. onGameReady is called with the scene name once Gamestarter
        /// has run DoStartGame.
        /// </summary>
        public void LoadGame(string sceneName, StreamDirector.SceneLoadedHandler onGameReady = null) {
            Debug.Log("Loading: " + sceneName + ", object name: " + this.name + ", scene: " + this.gameObject.scene.name);

            StartCoroutine(LoadGameInternal(sceneName, onGameReady));
        }

        /// <summary>
        /// Opens Loading and waits until it is ready. It then stores the callback and scene name
        /// and closes the open scenes, and HandleInitialLoadOfGame runs when the unload queue ends.
        /// </summary>
        private IEnumerator LoadGameInternal(string sceneName, StreamDirector.SceneLoadedHandler onGameReady) {
            worldLoadedFirstTime = false;

            StreamDirector streamDirector = StreamDirector.Instance;

            streamDirector.OpenScene("Loading");

            while(streamDirector.isBusy) {
                yield return null;
            }

            if (onGameReady != null) {
                // Combined with +=, so callbacks from more than one LoadGame before the game is
                // ready all run together.
                OnGameReady += onGameReady;
            }

            m_loadingSceneName = sceneName;

            streamDirector.OnUnloadQueueFinished += HandleInitialLoadOfGame;
            streamDirector.CloseOpenScenes();
        }

        /// <summary>
        /// Unsubscribes itself, since it is a one-shot handler. It hooks HandleQueueFinished before
        /// opening anything, so it fires once these opens complete. The main scenes always open.
        /// Example: LoadGame("Overworld") opens only them, while any other name also opens that
        /// scene.
        /// </summary>
        private void HandleInitialLoadOfGame() {
            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnUnloadQueueFinished -= HandleInitialLoadOfGame;

            streamDirector.OnQueueFinished += HandleQueueFinished;

            // Open scenes.
            streamDirector.OpenMainScenes();
            // Open requested scene (if there is one).
            if (m_loadingSceneName != "Overworld") {
                streamDirector.OpenScene(m_loadingSceneName);
            }
        }

        /// <summary>
        /// Calls back at once if a Poseidon is registered; otherwise it queues the callback until
        /// RegisterPoseidon.
        /// </summary>
        internal void GetPoseidon(OnPoseidonSpawned delegateFunction) {
            if (m_poseidon == null) {
                m_poseidonSpawnedHandlers += delegateFunction;
            } else {
                delegateFunction(m_poseidon);
            }
        }
        /// <summary>
        /// Invokes every queued callback with the new instance. The queued callbacks are kept, so a
        /// later registration invokes them again.
        /// </summary>
        internal void RegisterPoseidon(Poseidon poseidon) {
            m_poseidon = poseidon;

            if (m_poseidonSpawnedHandlers != null) {
                m_poseidonSpawnedHandlers(poseidon);
            }
        }

        /// <summary>
        /// One-shot: it unsubscribes before starting Gamestarter, so later queue completions do not
        /// restart the game.
        /// </summary>
        private void HandleQueueFinished() {
            Debug.Log("HandleQueueFinished");
            StreamDirector streamDirector = StreamDirector.Instance;
            streamDirector.OnQueueFinished -= HandleQueueFinished;

            StartCoroutine(Gamestarter());
        }

        /// <summary>
        /// Polls every frame until progress exists and a GameObject named "[Actors]" is in the
        /// scene, because DoStartGame parents the pawns under it. After DoStartGame it unloads
        /// unused assets, then fires and clears OnGameReady.
        /// </summary>
        private IEnumerator Gamestarter() {
            // Wait until a user is loaded to start the Game
            while(playerProgress == null) {
                yield return null;
            }

            while(UnityEngine.GameObject.Find("[Actors]") == null) {
                yield return null;
            }

            DoStartGame();
            Resources.UnloadUnusedAssets();

            if (OnGameReady != null) {
                OnGameReady(m_loadingSceneName);
                OnGameReady = null;
            }
        }

        /// <summary>
        /// Unsubscribes so that later load completions do not start the game again, then retries
        /// DoStartGame with progress now loaded.
        /// </summary>
        private void HandleOnPlayerProgressLoadComplete() {
            playerProgress.OnLoadComplete -= HandleOnPlayerProgressLoadComplete;

            DoStartGame();
        }

        /// DoStartGame gets called after game is loaded. This should only be called once per game,
        /// as part of starting the game the first time. Game code goes into Restart Game or Start
        /// Game depending on what's happening.
        private void DoStartGame() {
            // If progress is still loading, it only hooks the completion and returns. Gamestarter
            // still goes on to fire OnGameReady before the party has spawned in that case.
            if (!playerProgress.isLoaded) {
                playerProgress.OnLoadComplete += HandleOnPlayerProgressLoadComplete;
                return;
            }

            // Input stays off and m_paused stays true until DoStartGameAfterAllIsLoaded. Fading is
            // locked so that the camera does not fade during the loading screen.
            inputManager.DisableInput();
            m_controlsDisabled = false;
            m_paused = true;

            ATCameraController.ATInstance.SetFadingLocked(true);

            boat = FindObjectOfType<Boat>();
            // Root under which SpawnPlayer and RegisterPartyMember parent every pawn.
            m_actorsTransform = GameObject.Find("[Actors]").transform;

            Vector3 leaderPosition;
            Quaternion leaderRotation;
            bool onBoat = false;

            // A new game starts the leader at the origin, on the boat. A saved game restores the
            // boat pose and puts the leader at the last checkpoint rather than at the saved player
            // position. It also restores the region and the boat's passengers.
            if (playerProgress.newGame) {
                leaderPosition = Vector3.zero;
                leaderRotation = Quaternion.identity;

                onBoat = true;
            } else {
                boat.transform.position = playerProgress.boatPosition;
                boat.transform.rotation = playerProgress.boatRotation;

                leaderPosition = playerProgress.playerLastCheckpointPosition;
                leaderRotation = playerProgress.playerLastCheckpointRotation;

                onBoat = playerProgress.onBoat;

                // Assigning the value it already holds still fires OnGameRegionChanged, with old
                // and new equal.
                gameRegion = playerProgress.gameRegion;

                boat.LoadPassengers();
            }

            // Finn is always spawned and made leader, and Jake is always spawned; Marceline and
            // BMO spawn only when their unlock flags are set. All of them start at the leader's
            // position.
            ATPlayerPawn leader = SpawnPlayer(ATPlayerPawn.PlayerType.Finn, leaderPosition);
            leader.transform.rotation = leaderRotation;
            leader.SetLeader(true, true);
            RegisterPartyMember(leader);

            m_party.SetLeader(ATPlayerPawn.PlayerType.Finn);
            HandlePlayerSpawn(leader);

            ATPlayerPawn jake = SpawnPlayer(ATPlayerPawn.PlayerType.Jake, leaderPosition);
            RegisterPartyMember(jake);

            if (playerProgress.marcelineUnlocked) {
                ATPlayerPawn marceline = SpawnPlayer(ATPlayerPawn.PlayerType.Marceline, leaderPosition);
                RegisterPartyMember(marceline);
            }

            if (playerProgress.bmoUnlocked) {
                ATPlayerPawn bmo = SpawnPlayer(ATPlayerPawn.PlayerType.BMO, leaderPosition);
                RegisterPartyMember(bmo);
            }

            // In the FireKingdom region, every spawned pawn is passed through CheckForBlue.
            if (gameRegion == GameRegion.FireKingdom) {
                for (int i = 0; i < 4; ++i) {
                    if (m_playerPawns[i] != null) {
                        m_playerPawns[i].CheckForBlue();
                    }
                }
            }

            // create these all up front so they can be added to in their `Awake()` functions
            for (int i = 0; i < 4; ++i) {
                Singleton<AudioEnvironmentZoneManager>.Instance.CreateNewList(i);
            }
            boat.CreateAudioZone();

            // A boat start boards the leader; otherwise list 0 is made current and the whole party
            // teleports to the leader's position.
            if (onBoat) {
                boat.Board(leader, true);
            } else {
                Debug.Log("Teleporting player in");
                Singleton<AudioEnvironmentZoneManager>.Instance.SetCurrentList(0);

                party.Teleport(leaderPosition);
            }

            // Start-of-game triggers run, then OnPartySpawned, both after every pawn is
            // registered.
            Singleton<EventManager>.Instance.CallTriggers(0f, m_onGameStartedEvents, null, gameObject, true);
            if (OnPartySpawned != null) {
                OnPartySpawned();
            }

            // The rest of the start waits in a coroutine until StreamDirector is idle.
            StartCoroutine(DoStartGameAfterAllIsLoaded());

            Debug.Log("DoStartGame ended - activate quests");

            // Do that at the end to prevent menu reload.
            Singleton<StreamDirector>.Instance.CloseScene("Frontend");
        }

        /// <summary>
        /// Off the boat, it checks up to five times, one realtime second apart, for walkable ground
        /// under the leader before switching to Exploration and fading in. It then starts the
        /// level, unpauses, enables input and waits for the loading screen, if one exists, before
        /// the intro or fade unlock.
        /// </summary>
        private IEnumerator DoStartGameAfterAllIsLoaded() {
            while (Singleton<StreamDirector>.Instance.isBusy) {
                yield return null;
            }

            // Skip start sequence (scooter + leaving boat) if we're spawning on the boat
            if (IsOnBoat == false) {
                // make sure we hit the ground before allowing the player to move
                bool hitFloor = false;
                int attempts = 5;
                Transform leaderPawn = m_party.leader.transform;
                LayerMask groundLayers = m_party.leader.GetController().walkableLayer;
                while (!hitFloor && attempts > 0) {
                    // The ray starts 0.25 units above the leader along its up axis and points down
                    // with no length limit, so ground only slightly above the feet is still found.
                    Ray jumpRay = new Ray(leaderPawn.position + (leaderPawn.up * 0.250f), -leaderPawn.up);
                    RaycastHit raycastHit;

                    if (UnityEngine.Physics.Raycast(jumpRay, out raycastHit, Mathf.Infinity, groundLayers)) {
                        hitFloor = true;
                    }
                    else {
                        yield return new WaitForSecondsRealtime(1f);
                    }
                    // The count drops on every pass, including the one that hits. Example: a hit
                    // on the first try leaves attempts at 4.
                    attempts--;
                }
                if (attempts <= 0) {
                    Debug.LogError("[ERROR!!!] No ground when starting for the first time!");
                }

                SetGameState(InGameState.Exploration);
                StartCoroutine(ATCameraController.ATInstance.FadeIn());
            }

            playerProgress.OnLevelStart();
            m_paused = false;
            inputManager.EnableInput();

            var loadingScreen = FindObjectOfType<LoadingScreen>();
            // A new game plays the intro, and a saved game only unlocks fading. Each waits for the
            // loading screen's OnFinished if a loading screen exists, and otherwise acts at once.
            if (playerProgress.newGame) {
                if (loadingScreen != null) {
                    loadingScreen.OnFinished += StartGameAfterLoadingScreenFinished;
                }
                else {
                    StartCoroutine(DoStartGameAfterLoadingScreenFinished());
                }
            }
            else {
                if (loadingScreen != null) {
                    loadingScreen.OnFinished += UnlockFadesAfterLoadingScreenFinished;
                }
                else {
                    ATCameraController.ATInstance.SetFadingLocked(false);
                }
            }

            worldLoadedFirstTime = true;
        }

        /// <summary>
        /// Unlocks fading cameras after loading screen lets them know its ok to fade
        /// </summary>
        private void UnlockFadesAfterLoadingScreenFinished() {
            // One-shot handler: it detaches itself from the loading screen before unlocking camera
            // fades.
            var loadingScreen = FindObjectOfType<LoadingScreen>();
            if (loadingScreen != null) {
                loadingScreen.OnFinished -= UnlockFadesAfterLoadingScreenFinished;
            }

            ATCameraController.ATInstance.SetFadingLocked(false);
        }

        /// <summary>
        /// Plays intro cutscene after loading screen tells it its an appropriate time
        /// </summary>
        private void StartGameAfterLoadingScreenFinished() {
            var loadingScreen = FindObjectOfType<LoadingScreen>();
            if (loadingScreen != null) {
                loadingScreen.OnFinished -= StartGameAfterLoadingScreenFinished;
            }

            StartCoroutine(DoStartGameAfterLoadingScreenFinished());
        }

        /// <summary>
        /// Also unsubscribes, because this coroutine can start directly when no loading screen
        /// exists. It unlocks fading and starts the party's initial cutscene. After a one-second
        /// realtime wait it polls each frame until the UI bus already holds a ShowCutsceneEvent,
        /// then fires the Intro one.
        /// </summary>
        private IEnumerator DoStartGameAfterLoadingScreenFinished() {
            var loadingScreen = FindObjectOfType<LoadingScreen>();
            if (loadingScreen != null) {
                loadingScreen.OnFinished -= StartGameAfterLoadingScreenFinished;
            }

            // restarts the fade behavior of camera since it was temporarily paused during loading screen
            ATCameraController.ATInstance.SetFadingLocked(false);

            party.StartInitialCutscene();

            yield return new WaitForSecondsRealtime(1f);

            while (!uiEventBus.ContainsEvent<ATUIEvent.ShowCutsceneEvent>()) {
                yield return null;
            }

            // Requesting intro
            uiEventBus.FireEvent(new ATUIEvent.ShowCutsceneEvent(CutsceneType.Intro));
        }

        /// <summary>
        /// Ends the party's initial cutscene and boards Finn onto the boat.
        /// </summary>
        public void BoardBoatForTheFirstTime() {
            m_party.EndInitialCutscene();
            boat.Board(m_party.finn, true);
        }

        /*********************************************
         * Pawn/Player related shit
         ********************************************/
        internal ATPlayerPawn SpawnPlayer(ATPlayerPawn.PlayerType type, Vector3 position, bool isLeader = false) {
            ATPlayerPawn player;

            switch(type) {
                case ATPlayerPawn.PlayerType.Finn: {
                    player = GameObject.Instantiate<ATPlayerPawn>(m_playerPrefab);
                    break;
                }
                case ATPlayerPawn.PlayerType.Jake: {
                    player = GameObject.Instantiate<ATPlayerPawn>(m_jakePrefab);
                    break;
                }
                case ATPlayerPawn.PlayerType.Marceline: {
                    player = GameObject.Instantiate(m_marcelinePrefab);
                    break;
                }
                case ATPlayerPawn.PlayerType.BMO: {
                    player = GameObject.Instantiate(m_bmoPrefab);
                    break;
                }
                default: {
                    player = null;
                    break;
                }
            }

            player.playerType = type;
            player.SetWorldTransform(m_actorsTransform);
            player.transform.parent = m_actorsTransform;
            player.name = type.ToString();
            player.transform.position = position;

            player.SetLeader(isLeader, true);

            return player;
        }

        /// <summary>
        /// Adds the pawn to the party, parents it under the actors root and stores it in its type's
        /// slot, replacing any earlier pawn of that type. OnPartyRegistered is called last.
        /// </summary>
        internal void RegisterPartyMember(ATPlayerPawn pawn) {
            m_party.AddMember(pawn);
            pawn.transform.parent = m_actorsTransform;

            int playerIndex = ATPlayerPawn.GetPlayerTypeIndex(pawn.playerType);
            m_playerPawns[playerIndex] = pawn;

            pawn.OnPartyRegistered();
        }

        /// <summary>
        /// PlayerType is used as a bit mask. A pawn joins only if it exists, its bit is set in
        /// allowedTypes and it is not already a member. Example: with allowedTypes Finn|Jake, a BMO
        /// pawn is left alone.
        /// </summary>
        private void TryAddPartyMember(ATPlayerPawn.PlayerType desiredType, ATPlayerPawn.PlayerType allowedTypes) {
            ATPlayerPawn playerPawn = m_playerPawns[ATPlayerPawn.GetPlayerTypeIndex(desiredType)];

            if (playerPawn != null && (allowedTypes & desiredType) == desiredType && !m_party.members.Contains(playerPawn)) {
                playerPawn.AddToParty(m_party);
            }
        }

        /// <summary>
        /// Works only in Exploration, and Jake's pawn decides the path. On the scooter, a request
        /// is dropped if a change is running or everyone asked for is already in. Otherwise the
        /// scooter is stopped first. Off the scooter, members are added at once.
        /// </summary>
        public void CombineParty(ATPlayerPawn.PlayerType members) {
            if (inGameState != InGameState.Exploration) {
                return;
            }

            ATPlayerPawn jakePawn = GetPlayerPawn(ATPlayerPawn.PlayerType.Jake);
            jakePawn.StopBMOTorch();

            if (jakePawn.IsOnScooter()) {
                if (m_isChangingParty) {
                    return;
                }
             
                if (!AreAllInParty(members)) {
                    StartCoroutine(CombinePartyScooter(members));
                }
            }
            else {
                TryAddPartyMembers(members);
            }
        }

        /// <summary>
        /// IsInParty returns false for any type missing from the mask. Example: members = Finn|Jake
        /// with all four present gives false, so the scooter coroutine still runs.
        /// </summary>
        private bool AreAllInParty(ATPlayerPawn.PlayerType members) {
            return 
              IsInParty(ATPlayerPawn.PlayerType.Finn, members) &&
              IsInParty(ATPlayerPawn.PlayerType.Jake, members) &&
              IsInParty(ATPlayerPawn.PlayerType.Marceline, members) &&
              IsInParty(ATPlayerPawn.PlayerType.BMO, members);
        }

        /// <summary>
        /// True only when the pawn exists, its bit is in allowedTypes and the party contains it.
        /// </summary>
        private bool IsInParty(ATPlayerPawn.PlayerType desiredType, ATPlayerPawn.PlayerType allowedTypes) {
            ATPlayerPawn playerPawn = m_playerPawns[ATPlayerPawn.GetPlayerTypeIndex(desiredType)];

            return playerPawn != null && (allowedTypes & desiredType) == desiredType && m_party.members.Contains(playerPawn);
        }

        /// <summary>
        /// Holds m_isChangingParty for the whole wait. Jake's scooter is stopped and members are
        /// added only after Jake is off it; a missing Jake clears the flag and aborts.
        /// </summary>
        private IEnumerator CombinePartyScooter(ATPlayerPawn.PlayerType members) {
            m_isChangingParty = true;

            ATPlayerPawn jakePawn = GetPlayerPawn(ATPlayerPawn.PlayerType.Jake);
            if (jakePawn == null) {
                Debug.LogError("Trying to split the party while on the scooter but Jake doesn't exist. Not splitting...");
                m_isChangingParty = false;
                yield break;
            }
            jakePawn.StopScooter(false);
            yield return new WaitWhile(() => jakePawn.IsOnScooter());

            TryAddPartyMembers(members);

            m_isChangingParty = false;
        }

        /// <summary>
        /// Members are tried in the order Finn, Jake, BMO, Marceline.
        /// </summary>
        private void TryAddPartyMembers(ATPlayerPawn.PlayerType allowedMembers) {
            TryAddPartyMember(ATPlayerPawn.PlayerType.Finn, allowedMembers);
            TryAddPartyMember(ATPlayerPawn.PlayerType.Jake, allowedMembers);
            TryAddPartyMember(ATPlayerPawn.PlayerType.BMO, allowedMembers);
            TryAddPartyMember(ATPlayerPawn.PlayerType.Marceline, allowedMembers);
        }

        /// <summary>
        /// Adds the pawn when its bit is set and it is outside the party. It splits the pawn off
        /// when its bit is clear and it is inside, walking it to the anchor if one is given.
        /// Otherwise the pawn is unchanged.
        /// </summary>
        private void TryAddOrRemove(ATPlayerPawn.PlayerType desiredType, ATPlayerPawn.PlayerType allowedTypes, Transform anchor) {
            int playerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(desiredType);
            ATPlayerPawn playerPawn = m_playerPawns[playerTypeIndex];

            if (playerPawn != null) {
                bool isIncluded = (allowedTypes & desiredType) == desiredType;
                bool isInParty = m_party.members.Contains(playerPawn);

                if (isIncluded && !isInParty) {
                    playerPawn.AddToParty(m_party);
                } else if (!isIncluded && isInParty) {
                    playerPawn.SplitFromParty();
                    if (anchor != null) {
                        playerPawn.SetDestination(anchor.position, anchor.rotation, 0.5f, true);
                    }
                }
            }
        }

        /// <summary>
        /// Returns null for a type that was never spawned, such as a locked Marceline or BMO, or
        /// for any type after DelayedQuitGame.
        /// </summary>
        public ATPlayerPawn GetPlayerPawn(ATPlayerPawn.PlayerType playerType) {
            int playerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(playerType);
            return m_playerPawns[playerTypeIndex];
        }

        /// <summary>
        /// Returns if the requested leader does not exist. The leader pawn's scooter state decides
        /// the path, while the scooter coroutine stops Jake's scooter.
        /// </summary>
        public void SplitParty(ATPlayerPawn.PlayerType leader, ATPlayerPawn.PlayerType members, Transform[] anchorPoints) {
            ATPlayerPawn pawn = GetPlayerPawn(leader);
            if (pawn == null) {
                return;
            }

            pawn.StopBMOTorch();
            if (pawn.IsOnScooter()) {
                if (m_isChangingParty) {
                    return;
                }

                StartCoroutine(SplitPartyScooter(leader, members, anchorPoints));
            }
            else {
                CreateNewParty(leader, members, anchorPoints);
            }


        }

        /// <summary>
        /// Same guard pattern as CombinePartyScooter: the flag is held while Jake leaves the
        /// scooter, then the party is rebuilt.
        /// </summary>
        private IEnumerator SplitPartyScooter(ATPlayerPawn.PlayerType leader, ATPlayerPawn.PlayerType members, Transform[] anchorPoints) {
            m_isChangingParty = true;

            ATPlayerPawn jakePawn = GetPlayerPawn(ATPlayerPawn.PlayerType.Jake);
            if (jakePawn == null) {
                m_isChangingParty = false;
                yield break;
            }
            jakePawn.StopScooter(false);
            yield return new WaitWhile(()=> jakePawn.IsOnScooter());

            CreateNewParty(leader, members, anchorPoints);

            m_isChangingParty = false;
        }

        /// <summary>
        /// Compares each party reference with the spawned pawn in the same slot; any difference
        /// counts as split. A type never spawned has a null slot, so it matters only if the party's
        /// own reference for it is non-null.
        /// </summary>
        internal bool IsPartySplit() {
            bool isPartySplit = (m_party.finn != m_playerPawns[0])
              || (m_party.jake != m_playerPawns[1])
              || (m_party.marceline != m_playerPawns[2])
              || (m_party.bmo != m_playerPawns[3]);

            return isPartySplit;

        }

        /// <summary>
        /// Runs between StartSplitting and EndSplitting, with OnSplittingPartyStatusChanged raised
        /// as true before and false after. anchorPoints is indexed by player type index, so it
        /// needs an entry for each of the four indexes.
        /// </summary>
        private void CreateNewParty(ATPlayerPawn.PlayerType leader, ATPlayerPawn.PlayerType members, Transform[] anchorPoints) {
            party.StartSplitting();
            if (OnSplittingPartyStatusChanged != null) {
                OnSplittingPartyStatusChanged(true);
            }

            // The leader is always kept. Example: leader Jake with members BMO gives Jake|BMO, so
            // Finn and Marceline split off to their anchors.
            members |= leader;

            TryAddOrRemove(ATPlayerPawn.PlayerType.Finn, members, anchorPoints[ATPlayerPawn.GetPlayerTypeIndex(ATPlayerPawn.PlayerType.Finn)]);
            TryAddOrRemove(ATPlayerPawn.PlayerType.Jake, members, anchorPoints[ATPlayerPawn.GetPlayerTypeIndex(ATPlayerPawn.PlayerType.Jake)]);
            TryAddOrRemove(ATPlayerPawn.PlayerType.BMO, members, anchorPoints[ATPlayerPawn.GetPlayerTypeIndex(ATPlayerPawn.PlayerType.BMO)]);
            TryAddOrRemove(ATPlayerPawn.PlayerType.Marceline, members, anchorPoints[ATPlayerPawn.GetPlayerTypeIndex(ATPlayerPawn.PlayerType.Marceline)]);

            m_party.SetLeader(leader);

            if (OnSplittingPartyStatusChanged != null) {
                OnSplittingPartyStatusChanged(false);
            }
            party.EndSplitting();
        }

        public delegate void SplittingPartyStatusHandler(bool splitting);
        public event SplittingPartyStatusHandler OnSplittingPartyStatusChanged;
        /*********************************************
         * End Pawn/Player related shit
         ********************************************/

        public void RegisterBattleController(BattleController battleController) {
            m_battleController = battleController;
        }

        public void RegisterAnalyzeController(AnalyzeController analyzeController) {
            m_analyzeController = analyzeController;
        }

        // NOTE! Calling StartBattle starts fading in and out.
        public void StartBattle(BattleInfo battleInfo, bool playerAmbush = false, bool enemyAmbush = false) {
            if (IsPlayingShanty) {
                StopSeaShanty();
            }

            StreamDirector.Instance.EnableSceneStreaming(false);
            MixSystemController.Instance.PushMixerSnapshot(MixerSnapshotType.Battle, -1);

            BattleController.AmbushType ambushType = BattleController.AmbushType.None;

            if (playerAmbush) {
                ambushType = BattleController.AmbushType.PlayerAmbush;
            }
            else if (enemyAmbush) {
                ambushType = BattleController.AmbushType.EnemyAmbush;
            }

            m_battleController.StartBattle(battleInfo, ambushType);
        }

        /// <summary>
        /// Streaming and the mixer are always restored. The state moves back to Boat or Exploration
        /// only when not reloading and still in Battle.
        /// </summary>
        public void EndBattle(bool isReloading = false) {
            StreamDirector.Instance.EnableSceneStreaming(true);
            MixSystemController.Instance.PopMixerSnapshot();

            if (!isReloading && inGameState == InGameState.Battle) {
                // NOTE: On-boat battles are not supported. We have plans to change the setup.
                SetGameState(m_party.leader.IsOnABoat() ? InGameState.Boat : InGameState.Exploration);
            }
        }

        /// <summary>
        /// Start a round of training with the specified hero
        /// </summary>
        public void StartHeroTraining(ATPlayerPawn.PlayerType playerType)
        {
            if (IsPlayingShanty)
            {
                StopSeaShanty();
            }

            StreamDirector.Instance.EnableSceneStreaming(false);
            MixSystemController.Instance.PushMixerSnapshot(MixerSnapshotType.Battle, -1);

            m_trainingController = Instantiate(m_trainingControllerPrefab);
            m_trainingController.Initialize();
            m_trainingController.SetDefaultPlayerType(playerType);
            m_trainingController.StartTraining();
        }

        /// <summary>
        /// Cease training immediately and restore heroes themselves back to pre-training state
        /// </summary>
        public void EndHeroTraining()
        {
            // Removing before adding leaves exactly one subscription, however many times this is
            // called.
            m_trainingController.OnTrainingFinished -= OnTrainingFinished;
            m_trainingController.OnTrainingFinished += OnTrainingFinished;
            playerProgress.Save(null);

            MixSystemController.Instance.PopMixerSnapshot();
            SetGameState(m_party.leader.IsOnABoat() ? InGameState.Boat : InGameState.Exploration);
        }

        /// <summary>
        /// Training finishing guarantees that all cleanup happens, otherwise if training is ended mid-
        /// round there's no good way to finish up playing any talk dialog that was playing at the time
        /// in an abstracted way (aka without a giant switch statement or a lot of lingering callbacks)
        /// </summary>
        private void ForceEndHeroTrainingCleanup()
        {
            // Called from DelayedQuitGame while the party is in training. It pops the snapshot
            // pushed by StartHeroTraining and destroys the controller component at once.
            MixSystemController.Instance.PopMixerSnapshot();
            m_party.ForceEndHeroTrainingCleanup();
            Destroy(m_trainingController);
            m_trainingController = null;
        }

        /// <summary>
        /// Unsubscribes before destroying, then clears the reference so that trainingController
        /// reports null.
        /// </summary>
        private void OnTrainingFinished()
        {
            m_trainingController.OnTrainingFinished -= OnTrainingFinished;
            Destroy(m_trainingController);
            m_trainingController = null;
        }

        /// <summary>
        /// The interrogation is run by the controller carried inside interrogationInfo; streaming
        /// is turned off and the interrogation mixer snapshot pushed first.
        /// </summary>
        public void StartInterrogation(InterrogationInfo interrogationInfo, Transform anchor) {
            StreamDirector.Instance.EnableSceneStreaming(false);
            MixSystemController.Instance.PushMixerSnapshot(MixerSnapshotType.Interrogation, -1);

            interrogationInfo.controller.StartInterrogation(interrogationInfo, anchor);
        }

        /// <summary>
        /// Reverses StartInterrogation and always returns to Exploration.
        /// </summary>
        public void EndInterrogation() {
            SetGameState(InGameState.Exploration);

            MixSystemController.Instance.PopMixerSnapshot();
            StreamDirector.Instance.EnableSceneStreaming(true);
            party.EndInterrogation();
        }

        /// <summary>
        /// Boarding sets the Boat state at once and then closes the dock scene. Leaving stops any
        /// shanty, sets Exploration and then opens the dock scene. Either way, onBoardBoat runs
        /// once streaming is idle.
        /// </summary>
        public void BoardBoat(bool board, Dock dock = null, BoardBoatHandler onBoardBoat = null) {
            if (board) {
                SetGameState(InGameState.Boat);

                // Unload in-game scenes.
                StartCoroutine(UnloadScenesDisembarking(dock, onBoardBoat));
            }
            else {
                if (IsPlayingShanty) {
                    StopSeaShanty();
                }

                SetGameState(InGameState.Exploration);
                StartCoroutine(LoadScenesDocking(dock, onBoardBoat));
            }
        }

        /// <summary>
        /// First argument: a loading screen should show (true) or hide (false). Second argument:
        /// fading back in is allowed.
        /// </summary>
        internal delegate void DockingHandler(bool loading, bool allowFadeIn);
        internal event DockingHandler OnDocking;

        /// <summary>
        /// The loading screen and pause are used only when a dock is given and OnDocking has
        /// listeners. onBoardBoat runs even without a dock. The fade-in flag comes from the dock's
        /// ShouldFadeIn.
        /// </summary>
        private IEnumerator LoadScenesDocking(Dock dock, BoardBoatHandler onBoardBoat) {
            bool showLoadingScreen = false;
            if (dock != null) {
                showLoadingScreen = (OnDocking != null);
                if (showLoadingScreen) {
                    PauseGame();
                    OnDocking(true, true);
                }

                StreamDirector streamDirector = StreamDirector.Instance;
                if (!string.IsNullOrEmpty(dock.sceneName)) {
                    streamDirector.OpenScene(dock.sceneName);
                }

                while (streamDirector.isBusy) {
                    yield return null;
                }
            }

            if (onBoardBoat != null) {
                onBoardBoat();
            }

            if (showLoadingScreen) {
                UnpauseGame();
                bool fadeIn = dock == null || dock.ShouldFadeIn();
                OnDocking(false, fadeIn);
            }
        }

        public delegate void BoardBoatHandler();

        /// <summary>
        /// Mirrors LoadScenesDocking but closes the dock scene, and always allows fading back in.
        /// </summary>
        private IEnumerator UnloadScenesDisembarking(Dock dock, BoardBoatHandler onBoardBoat) {
            bool showLoadingScreen = false;
            if (dock != null) {
                showLoadingScreen = (OnDocking != null);
                if (showLoadingScreen) {
                    PauseGame();
                    OnDocking(true, true);
                }

                StreamDirector streamDirector = StreamDirector.Instance;
                if (!string.IsNullOrEmpty(dock.sceneName)) {
                    streamDirector.CloseScene(dock.sceneName);
                }

                while (streamDirector.isBusy) {
                    yield return null;
                }
            }

            if (onBoardBoat != null) {
                onBoardBoat();
            }

            if (showLoadingScreen) {
                UnpauseGame();
                OnDocking(false, true);
            }
        }

        /// <summary>
        /// Offsets the balloon two units along the parent's local up, above the parent's origin.
        /// </summary>
        internal GameObject CreateSpeechBalloon(GameObject parent) {
            GameObject balloon = Instantiate(m_speechBalloonPrefab);
            balloon.transform.parent = parent.transform;
            balloon.transform.localPosition = Vector3.zero + Vector3.up * 2.0f;

            return balloon;
        }
        
        /// <summary>
        /// Setting the current state again does nothing; otherwise the event receives (new, old).
        /// </summary>
        public void SetGameState(InGameState newState) {
            if (newState != inGameState) {
                InGameState oldState = inGameState;
                inGameState = newState;

                if (OnGameStateChanged != null) {
                    OnGameStateChanged(newState, oldState);
                }
            }
        }

        public delegate void CutsceneFinishedHandler(Cutscene cutscene);

        /// <summary>
        /// The handler runs after cutscene.duration in scaled time, so a paused timeScale delays
        /// it.
        /// </summary>
        public void StartCutscene(Cutscene cutscene, CutsceneFinishedHandler cutsceneFinishedHandler = null) {
            cutscene.Play();
            StartCoroutine(StopCutsceneAfterDelay(cutscene, cutsceneFinishedHandler));
        }

        private IEnumerator StopCutsceneAfterDelay(Cutscene cutscene, CutsceneFinishedHandler cutsceneFinishedHandler) {
            yield return new WaitForSeconds(cutscene.duration);
            if (cutsceneFinishedHandler != null) {
                cutsceneFinishedHandler(cutscene);
            }
        }

#endregion

#region Controls

        /// <summary>
        /// Stops the boat or scooter, then pushes an all-false control state on the leader's
        /// controller and remembers that controller. A second pause without a resume logs an error
        /// and forgets the earlier controller, so its pushed state is not popped here.
        /// </summary>
        public void PauseControl() {
            if (partySpawned == false) {
                return;
            }

            if (party.leader.IsOnABoat()) {
                boat.Pause();
            }
            if (party.leader.IsOnScooter()) {
                party.leader.StopScooterMovement();
            }

            if (m_activePlayerController != null) {
                Debug.LogError("Try to Pause Controls without proper Resuming them");
                m_activePlayerController = null;
            }

            m_activePlayerController = party.leader.GetController();
            m_activePlayerController.Stop();
            m_activePlayerController.PushControlState(new PlayerController.ControlState (false, false, false));
        }

        /// <summary>
        /// Resumes the boat and pops only the state that PauseControl pushed. In Exploration or
        /// Boat it also resets the camera lens.
        /// </summary>
        public void ResumeControl() {
            if (partySpawned == false) {
                return;
            }

            if (party.leader.IsOnABoat()) {
                boat.Resume();
            }

            if (m_activePlayerController) {
                m_activePlayerController.PopControlState();
            }

            if (inGameState == InGameState.Exploration ||
                inGameState == InGameState.Boat) {
                ATCameraController.ATInstance.ResetCameraLens();
            }

            m_activePlayerController = null;
        }

#endregion
        
#region Point of Interest

        /// <summary>
        /// -1 means no point-of-interest camera is active; any other value is the active camera's
        /// priority.
        /// </summary>
        int m_currentPointOfInterestCameraPriority = -1;
        
        /// <summary>
        /// True only while no point-of-interest camera is active.
        /// </summary>
        public bool CanFirePointOfInterestCamera(int cameraPriority) {
            return m_currentPointOfInterestCameraPriority == -1;
        }

        /// <summary>
        /// True when the given priority equals that of the active camera.
        /// </summary>
        public bool ShouldDiscardPointOfInterestCamera(int cameraPriority) {
            return m_currentPointOfInterestCameraPriority == cameraPriority;
        }

        public void StartPointOfInterestCamera(int cameraPriority) {
            m_currentPointOfInterestCameraPriority = cameraPriority;
        }

        public void EndPointOfInterestCamera() {
            m_currentPointOfInterestCameraPriority = -1;
        }

#endregion


#region Sea Shanty Playback

        public bool IsPlayingShanty {
            get {
                return m_currentShanty != null;
            }
        }

        public void PlaySeaShanty(SeaShanty shanty) {
            m_currentShanty = shanty;
        }

        /// <summary>
        /// Safe to call with nothing playing; it always clears the current shanty.
        /// </summary>
        public void StopSeaShanty() {
            if (m_currentShanty != null) {
                m_currentShanty.Stop();
            }
            m_currentShanty = null;
        }

#endregion

#region overrides

        /// <summary>
        /// Also stops and pauses the boat. Unity's bool conversion treats a destroyed boat as
        /// false.
        /// </summary>
        public override void PauseGame() {
            base.PauseGame();

            if (boat) {
                boat.Stop();
                boat.Pause();
            }
        }

        public override void UnpauseGame() {
            base.UnpauseGame();

            if (boat) {
                boat.Resume();
            }
        }

        /// <summary>
        /// Only in game: the first menu that asks for in-game controls to be disabled turns party
        /// controls off.
        /// </summary>
        public override void OnMenuOpen() {
            base.OnMenuOpen();

            if (inGameState == InGameState.None) {
                return;
            }

            FrontendMenu currentMenu = MenuManager.Instance.CurrentMenu;
            if (!m_controlsDisabled && currentMenu != null && currentMenu.DisableInGameControls) {
                m_controlsDisabled = true;
                m_party.SetControlsEnabled(false);
            }
        }

        /// <summary>
        /// Controls come back only if OnMenuOpen turned them off and the now-current menu does not
        /// also ask for them off. Closing a submenu onto another disabling menu keeps them off.
        /// </summary>
        public override void OnMenuClosed() {
            base.OnMenuClosed();

            if (inGameState == InGameState.None) {
                return;
            }

            FrontendMenu currentMenu = MenuManager.Instance.CurrentMenu;
            if (m_controlsDisabled) {
                if (currentMenu == null || !currentMenu.DisableInGameControls) {
                    m_controlsDisabled = false;
                    m_party.SetControlsEnabled(true);
                }
            }
        }

        public void NotifyPlayerTeleporting (ATPlayerController playerController) {
            if (OnPlayerTeleporting != null) {
                OnPlayerTeleporting(playerController);
            }
        }
#endregion

#region player recognized

        /// <summary>
        /// Used as a set: each pawn is added once. IsPlayerSpotted is true while any pawn that
        /// spotted the player has not yet reported unspotted.
        /// </summary>
        List<IBattlePawn> m_playerSpottedByCollection = new List<IBattlePawn>();
        public bool IsPlayerSpotted {
            get { return m_playerSpottedByCollection != null && m_playerSpottedByCollection.Count > 0; }
        }
        public void NotifyPlayerSpotted(ATAIPawn battlePawn) {
            if (!m_playerSpottedByCollection.Contains(battlePawn)) {
                m_playerSpottedByCollection.Add(battlePawn);
            }
        }

        public void NotifyPlayerUnspotted(ATAIPawn battlePawn) {
            if (m_playerSpottedByCollection.Contains(battlePawn)) {
                m_playerSpottedByCollection.Remove(battlePawn);
            }
        }
#endregion

        /// <summary>
        /// The as-cast returns null when Game.Instance is not a SelveNexGame.
        /// </summary>
        public static SelveNexGame ATInstance
        {
            get
            {
                return Game.Instance as SelveNexGame;
            }
        }

        /// <summary>
        /// Works as a counter. Example: AllowScooter(false) makes it -1, so scooters are refused; a
        /// matching AllowScooter(true) brings it back to 0 and allows them.
        /// </summary>
        internal void AllowScooter(bool allow)
        {
            if (!allow)
            {
                //No scooters!
                m_denyScooterAreaCount--;

            }
            else
            {
                //Scooters can be used
                m_denyScooterAreaCount++;
            }
        }

        internal bool ScooterTransformAllowed()
        {
            return m_denyScooterAreaCount == 0;
        }

	    /// <summary>
	    /// Lets SystemDialogManager pause and unpause through Game.Instance, so system dialogs also
	    /// stop and resume the boat through the overrides above.
	    /// </summary>
	    private class Pauser : SystemDialogManager.IPauser
	    {
	        public void Pause()
	        {
	            Game.Instance.PauseGame();
	        }
            public void Unpause()
            {
                Game.Instance.UnpauseGame();
            }
        }
    }
}
