/*
 * Runs training mode: entering and leaving it through a fade, streaming a training scene for the
 * current region, choosing which party member is shown, and routing stick and button input to the
 * training HUD. StartTraining and EndTraining set m_startTraining and fade out. After the fade
 * out, OnFadeOutCoroutine opens or closes the region's scene. OnFadeIn then either enables the
 * stats HUD and raises OnTrainingStarted, or raises OnTrainingFinished. SetArena sizes the
 * character table, places the party and camera and selects the starting player. Input is gated by
 * a counter: DisableInput raises it, EnableInput lowers it, and input is accepted only at zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class TrainingController : BaseObject
    {
        // Constants:
        public enum States
        {
            /// <summary>
            /// Player1 to Player4 (0 to 3) double as indices into m_registeredCharacters and map to
            /// Finn, Jake, Marceline and BMO; Idle and Update lie outside that range.
            /// </summary>
            Player1 = 0,
            Player2,
            Player3,
            Player4,
            Idle,
            Update
        };

        // Delegates and Events
        public delegate void TrainingStateHandler(States newState, States lastState);
        public delegate void TrainingStartedHandler();
        public delegate void TrainingFinishedHandler();
        public delegate void PlayerSelectionHandler(ATPlayerPawn.PlayerType lastPlayer, ATPlayerPawn.PlayerType newPlayer);

        public event TrainingStateHandler OnTrainingStateChanged;
        public event TrainingStartedHandler OnTrainingStarted;
        public event TrainingFinishedHandler OnTrainingFinished;
        public event PlayerSelectionHandler OnPlayerSelectionChanged;

        // Public Properties:
        public ATPlayerPawn.PlayerType PlayerType { get; private set; }
        /// <summary>
        /// True only when every DisableInput has been matched by an EnableInput; two disables and
        /// one enable leave the counter at 1 and input blocked.
        /// </summary>
        public bool AcceptInput { get { return m_inputStack == 0; } }

        // Public Self-references
        [NonSerialized] static public TrainingType currentType = TrainingType.None;

        // Private Self-references
        private TrainingHUD.RadialMenuIconSelection m_currentRadialButton;
        private TrainingHUD.RadialMenuIconSelection m_previousRadialButton;
        private TrainingHUD m_trainingHUD;
        private ATInputManager m_input;
        private SelveNexGame m_game;
        private Party m_party;
        private TrainingCamera m_trainingCamera;

        // Private Properties:
        private States m_currentState;
        /// <summary>
        /// Read again after the fade out and after the fade in to pick the entering or leaving
        /// path, so it must hold its value for the whole transition.
        /// </summary>
        private bool m_startTraining = false; // Flag that determines if we start or leave training
        private Dictionary<GameRegion, string> m_sceneLookup;
        private States m_lastState;
        private ATPlayerPawn.PlayerType m_startingPlayerType;
        /// <summary>
        /// Indexed by the player states 0 to 3 and allocated in SetArena, so RegisterCharacter and
        /// the next and previous searches need SetArena to have run first.
        /// </summary>
        private bool[] m_registeredCharacters;
        /// <summary>
        /// True from FadeOut until the end of OnFadeIn; it blocks StartTraining, EndTraining,
        /// CanEnterTraining and CanExitTraining.
        /// </summary>
        private bool m_transitioning = false;
        private int m_inputStack = 0;
        private ITrainingInput m_trainingInput;

        // Helper Accessors to State Enum
        private States currentState
        {
            get { return m_currentState; }
            // Records m_lastState only on a real change, so assigning the current state again
            // keeps the previous last state.
            set
            {
                if (value != m_currentState)
                {
                    m_lastState = m_currentState;
                    m_currentState = value;
                }
            }
        }

        public void EnableInput()
        {
            m_inputStack--;
        }

        public override void Initialize()
        {
            base.Initialize();
            currentType = TrainingType.None;
        }

        public void DisableInput()
        {
            m_inputStack++;
        }

        protected override void Awake()
        {
            base.Awake();

            m_game = SelveNexGame.ATInstance;
            m_input = m_game.atInputManager;
            m_party = m_game.party;

            currentState = States.Idle;

            GenerateLookup();
        }

        private void GenerateLookup()
        {
            if (m_sceneLookup != null)
            {
                m_sceneLookup.Clear();
            }

            // One entry per GameRegion; a region value named X maps to "TrainingScene_X", and
            // OnFadeOutCoroutine looks up the current region here.
            m_sceneLookup = new Dictionary<GameRegion, string>();

            GameRegion[] regionValues = (GameRegion[])Enum.GetValues(typeof(GameRegion));

            for (int i = 0; i < regionValues.Length; ++i)
            {
                m_sceneLookup.Add(regionValues[i], "TrainingScene_" + regionValues[i].ToString());
            }
        }

        public void RegisterTrainingHUD(TrainingHUD hudInstance)
        {
            m_trainingHUD = hudInstance;
        }

        public bool CanEnterTraining()
        {
            // Requires all of these: not already in training, the game in Exploration or Boat, the
            // party leader not in a cutscene, and no fade in progress.
            return (currentType == TrainingType.None &&
                   (m_game.inGameState == InGameState.Exploration || m_game.inGameState == InGameState.Boat) &&
                   !((ATPlayerController)m_party.leader.GetController()).InCutscene() &&
                   !m_transitioning);
        }

        public bool CanExitTraining()
        {
            return (m_game.inGameState == InGameState.Training && !m_transitioning);
        }

        public void RegisterCharacter(ATPlayerPawn.PlayerType playerType)
        {
            // Types not listed are ignored; BMO writes index 3, so the array must have at least
            // four entries.
            switch(playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    m_registeredCharacters[0] = true;
                    break;

                case ATPlayerPawn.PlayerType.Jake:
                    m_registeredCharacters[1] = true;
                    break;

                case ATPlayerPawn.PlayerType.Marceline:
                    m_registeredCharacters[2] = true;
                    break;

                case ATPlayerPawn.PlayerType.BMO:
                    m_registeredCharacters[3] = true;
                    break;
            }
        }

        public void Update()
        {
            // Nothing runs until RegisterTrainingHUD has been called.
            if (m_trainingHUD == null)
            {
                return;
            }

            UpdateSelection();
            UpdateButtonPresses();
        }

        public void StartTraining()
        {
            // Input stays disabled through the fade; it comes back when the training HUD handles
            // OnTrainingStarted after the fade in.
            if (m_transitioning == false && currentType == TrainingType.None)
            {
                // Reset the state to the first character
                currentState = States.Idle;

                // Allow the system to trigger training once the fade has completed
                m_startTraining = true;

                // Disable input while the fading occurs
                DisableInput();

                // Transparency problems with disabling the HUD so immidiately fade
                FadeOut();
            }
        }

        public void EndTraining()
        {
            // Only the HUD is hidden here; the None HUD and the scene close happen after the fade
            // out.
            if (m_transitioning == false && currentType != TrainingType.None)
            {
                m_startTraining = false;
                m_trainingHUD.Hide();

                FadeOut();
            }
        }

        public void EnableHUD(TrainingType trainingType)
        {
            // Setting the static type first means EnableHUD(None) is what lets CanEnterTraining
            // pass again.
            currentType = trainingType;

            switch (trainingType)
            {
                case TrainingType.None:
                    m_trainingHUD.InitHUD(PlayerTypeFromState);
                    break;

                case TrainingType.Stats:
                    // Each call creates a fresh input handler; the None case keeps the previous
                    // m_trainingInput.
                    m_trainingInput = new TrainingHUDStats();
                    m_trainingHUD.StartTraining(trainingType, PlayerTypeFromState);
                    m_trainingHUD.OnTrainingSubMenuUpdated(m_trainingInput);
                    m_trainingHUD.EnableSpecialButtonHighlight(true);
                    break;

                case TrainingType.Abilities:
                    m_trainingInput = new TrainingHUDAbilities();
                    m_trainingHUD.StartTraining(trainingType, PlayerTypeFromState);
                    m_trainingHUD.OnTrainingSubMenuUpdated(m_trainingInput);
                    break;

                default:
                    break;
            }
        }

        private void UpdateSelection()
        {
            UpdateRadialButtonSelection();

            // Leaving the center button sends no OnDeselected, while any change sends OnSelected,
            // including a return to center.
            if (m_currentRadialButton != m_previousRadialButton)
            {
                if (m_previousRadialButton != TrainingHUD.RadialMenuIconSelection.BUTTON_CENTER)
                {
                    m_trainingHUD.OnDeselected(m_previousRadialButton);
                }

                m_trainingHUD.OnSelected(m_currentRadialButton);

                
                m_previousRadialButton = m_currentRadialButton;
            }
        }

        private void UpdateRadialButtonSelection()
        {
            Vector2 move = m_input.move;
            float magnitude = move.magnitude;
            // Deflection below 0.5 counts as no selection; (0.3, 0.3) has magnitude about 0.42 and
            // resets to the center button.
            bool outside_deadzone = magnitude >= 0.5f;

            if (outside_deadzone && AcceptInput)
            {
                int buttonSelection = -1;

                if(m_trainingInput != null)
                {
                    // The handler may leave -1, which keeps the previous button while the arrow
                    // still follows the stick.
                    m_trainingInput.InputAssessor(ref buttonSelection);
                }

                if (buttonSelection != -1)
                {
                    m_currentRadialButton = (TrainingHUD.RadialMenuIconSelection)buttonSelection;
                }

                m_trainingHUD.SetArrowDirection(move);
            }
            else
            {
                m_currentRadialButton = TrainingHUD.RadialMenuIconSelection.BUTTON_CENTER;
                m_trainingHUD.SetArrowNone();
            }
        }

        private void UpdateButtonPresses()
        {
            if (AcceptInput)
            {
                // Previous wins over next when both are pressed. Each disables input, and the
                // matching EnableInput comes from DisplayTrainingHud once the HUD reopens.
                if (m_input.previousWasPressed)
                {
                    DisableInput();
                    TransitionToNextPlayer(true);
                    ProcessStateChange(true);
                }
                else if (m_input.nextWasPressed)
                {
                    DisableInput();
                    TransitionToNextPlayer(false);
                    ProcessStateChange(false);
                }

                // Pickup swaps between the Stats and Abilities HUDs after a 0.4 second wait.
                if (m_input.pickupWasPressed)
                {
                    DisableInput();
                    switch (m_trainingHUD.TrainingType)
                    {
                        case TrainingType.Stats:
                            m_trainingHUD.Close();
                            StartCoroutine(DisplayTrainingHud(0.4f, TrainingType.Abilities));
                            break;

                        case TrainingType.Abilities:
                            m_trainingHUD.Close();
                            StartCoroutine(DisplayTrainingHud(0.4f, TrainingType.Stats));
                            break;

                        default:
                            break;
                    }
                }
                else if( m_input.interactWasPressed)
                {
                    if (m_currentRadialButton != TrainingHUD.RadialMenuIconSelection.BUTTON_CENTER)
                    {
                        // Confirm is sent only when a radial button other than the center is
                        // selected.
                        m_trainingHUD.OnConfirm(m_currentRadialButton);
                    }
                }
                else if( m_input.cancelWasPressed)
                {
                    if(CanExitTraining())
                    {
                        EndTraining();
                    }
                }
            }
        }

        /// <summary>
        /// Pairs with a DisableInput taken before the HUD closed; input returns only after the new
        /// HUD is built.
        /// </summary>
        private IEnumerator DisplayTrainingHud(float duration, TrainingType trainingType)
        {
            yield return new WaitForSeconds(duration);

            EnableHUD(trainingType);
            EnableInput();
        }

        /// <summary>
        /// Scans forward from the slot after the current one, wrapping with modulo. With 4 slots
        /// registered as {T,F,T,F} and Player1 current, index 1 fails and index 2 gives Player3.
        /// From Idle (4) the loop checks only indices 1 to 3, and when none is registered it falls
        /// back to Player1.
        /// </summary>
        private States GetNextCharacterCW()
        {
            int stateValue = ((int)currentState);

            for (int i = stateValue + 1; i < m_registeredCharacters.Length * 2; ++i)
            {
                int newIndex = i % (m_registeredCharacters.Length);

                if (m_registeredCharacters[newIndex] == true)
                {
                    return (States)newIndex;
                }
            }

            return States.Player1;
        }

        /// <summary>
        /// Adds the array length so that the downward walk wraps. With 4 slots and Player1 current
        /// it starts at 3 and checks 3, 2, 1, 0; {T,T,F,F} gives Player2. It falls back to Player1
        /// when no slot matches.
        /// </summary>
        private States GetNextCharacterACW()
        {
            int stateValue = ((int)currentState + m_registeredCharacters.Length);

            for (int i = stateValue - 1; i >= 0; --i)
            {
                int newIndex = i % (m_registeredCharacters.Length);

                if (m_registeredCharacters[newIndex] == true)
                {
                    return (States)newIndex;
                }
            }

            return States.Player1;
        }

        /// <summary>
        /// Returns 0 when no training input handler exists yet.
        /// </summary>
        public float Angle()
        {
            float angle = 0f;

            if(m_trainingInput != null)
            {
                m_trainingInput.AngleAssessor(ref angle);
            }

            return angle;
        }

        // Switching the players we are customizing
        private void TransitionToNextPlayer(bool previous)
        {
            if (m_trainingHUD != null)
            {
                if (previous)
                {
                    m_trainingHUD.PreviousTab();
                }
                else
                {
                    m_trainingHUD.NextTab();
                }
                // The HUD closes and reopens after 0.7 seconds with the same training type, and
                // input is re-enabled then.
                m_trainingHUD.Close();
                StartCoroutine(DisplayTrainingHud(0.7f, m_trainingHUD.TrainingType));
            }
        }

        private void ProcessStateChange(bool negative = false)
        {
            // Used to detect if a character change actually occured
            States lastState = currentState;

            // Find which character we should be displaying
            currentState = negative ? GetNextCharacterACW() : GetNextCharacterCW();

            // Make sure the state changed and if so trigger events
            if (lastState != currentState)
            {
                if (OnTrainingStateChanged != null)
                {
                    // m_lastState was just set by the setter to the state before the change, so it
                    // equals lastState here.
                    OnTrainingStateChanged(currentState, m_lastState);
                }

                if (OnPlayerSelectionChanged != null)
                {
                    OnPlayerSelectionChanged(GetPlayerTypeFromState(lastState), GetPlayerTypeFromState(currentState));
                }
            }
        }

        /// <summary>
        /// OnPlayerSelectionChanged receives the old PlayerType before it is overwritten.
        /// OnTrainingStateChanged fires even when the state did not change, and in that case
        /// m_lastState keeps its earlier value.
        /// </summary>
        public void SetLookAt(ATPlayerPawn.PlayerType type)
        {
            switch (type)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    currentState = States.Player1;
                    break;

                case ATPlayerPawn.PlayerType.Jake:
                    currentState = States.Player2;
                    break;

                case ATPlayerPawn.PlayerType.Marceline:
                    currentState = States.Player3;
                    break;

                case ATPlayerPawn.PlayerType.BMO:
                    currentState = States.Player4;
                    break;
            }

            if (OnPlayerSelectionChanged != null)
            {
                OnPlayerSelectionChanged(PlayerType, type);
            }

            // Equip the character being displayed
            PlayerType = type;

            if (OnTrainingStateChanged != null)
            {
                OnTrainingStateChanged(currentState, m_lastState);
            }
        }

        public void SetDefaultPlayerType(ATPlayerPawn.PlayerType playerType)
        {
            m_startingPlayerType = playerType;
        }

        // Convert state integer into a player type
        private ATPlayerPawn.PlayerType GetPlayerTypeFromState(States state)
        {
            // Non-player states such as Idle and Update map to Finn.
            ATPlayerPawn.PlayerType retVal = ATPlayerPawn.PlayerType.Finn;

            switch (state)
            {
                case States.Player1:
                    retVal = ATPlayerPawn.PlayerType.Finn;
                    break;

                case States.Player2:
                    retVal = ATPlayerPawn.PlayerType.Jake;
                    break;

                case States.Player3:
                    retVal = ATPlayerPawn.PlayerType.Marceline;
                    break;

                case States.Player4:
                    retVal = ATPlayerPawn.PlayerType.BMO;
                    break;

                default:
                    break;
            }

            return retVal;
        }

        public ATPlayerPawn PlayerTypeFromState
        {
            get
            {
                // Starting from the party leader means Idle or Update shows the leader.
                ATPlayerPawn.PlayerType defaultType = m_party.leader.playerType;

                switch (currentState)
                {
                    case States.Player1:
                        defaultType = ATPlayerPawn.PlayerType.Finn;
                        break;

                    case States.Player2:
                        defaultType = ATPlayerPawn.PlayerType.Jake;
                        break;

                    case States.Player3:
                        defaultType = ATPlayerPawn.PlayerType.Marceline;
                        break;

                    case States.Player4:
                        defaultType = ATPlayerPawn.PlayerType.BMO;
                        break;
                }

                return m_party.GetMember(defaultType);
            }
        }

        public void SetArena(TrainingArena arena)
        {
            // Every entry starts false until RegisterCharacter marks it.
            m_registeredCharacters = new bool[arena.PlayerPositions.Length];
            // Uses the type given to SetDefaultPlayerType; it must match a party member because
            // the pawn is used on the next line.
            ATPlayerPawn playerPawn = m_party.members.Find(x => x.playerType == m_startingPlayerType);

            arena.Setup(playerPawn.transform.position);

            arena.gameObject.SetActive(true);

            m_game.SetGameState(InGameState.Training);

            m_party.StartTraining(arena.PlayerPositions);
            m_trainingCamera = arena.TrainingCamera;
            m_trainingCamera.StartTraining();

            // Runs last so that party, arena and camera are ready before the selection events
            // fire.
            SetLookAt(m_startingPlayerType);
        }

        private void FadeOut()
        {
            m_transitioning = true;
            Fader fader = Fader.Instance;
            // OnFadeOut removes this handler, so each FadeOut has exactly one subscription.
            fader.OnFadeOut += OnFadeOut;
            fader.FadeOut();
        }

        private void OnFadeOut()
        {
            Singleton<Fader>.Instance.OnFadeOut -= OnFadeOut;
            StartCoroutine(OnFadeOutCoroutine());
        }

        private IEnumerator OnFadeOutCoroutine()
        {
            GameRegion currentRegion = m_game.gameRegion;
            string levelName = m_sceneLookup[currentRegion];

            if (m_startTraining)
            {
                m_party.PreStartTraining();

                // Open level
                StreamDirector sd = Singleton<StreamDirector>.Instance;
                sd.OpenScene(levelName);

                // A realtime wait, unaffected by time scale, before polling isBusy; the game is
                // unpaused only after streaming finishes.
                yield return new WaitForSecondsRealtime(1f);

                while (Singleton<StreamDirector>.Instance.isBusy)
                {
                    yield return null;
                }

                m_game.UnpauseGame();

                // *EARS RINGING* Oh we were already here so might as well
                FadeIn();
            }
            else
            {
                // Resets currentType to None before the scene closes, so entering training becomes
                // possible once the fade ends.
                EnableHUD(TrainingType.None);

                StreamDirector sd = Singleton<StreamDirector>.Instance;
                sd.EnableSceneStreaming(true);
                sd.CloseScene(levelName);

                while (Singleton<StreamDirector>.Instance.isBusy)
                {
                    yield return null;
                }

                // Camera, party and game training teardown runs only after the scene has finished
                // closing.
                m_trainingCamera.EndTraining();
                m_game.party.EndTraining();
                m_game.EndHeroTraining();
                FadeIn();
            }
        }

        // Time to set off the car alarms as I stop the car n stuff
        private void FadeIn()
        {
            Fader fader = Fader.Instance;
            fader.OnFadeIn += OnFadeIn;
            fader.FadeIn();
        }

        private void OnFadeIn()
        {
            Fader.Instance.OnFadeIn -= OnFadeIn;

            if (m_startTraining)
            {
                // Initialize the starting HUD
                EnableHUD(TrainingType.Stats);

                // Let people know we entered training now!
                if (OnTrainingStarted != null)
                {
                    OnTrainingStarted();
                }
            }
            else if (OnTrainingFinished != null)
            {
                OnTrainingFinished();
            }

            // Cleared last, so CanEnterTraining and CanExitTraining stay false until the start or
            // finish events have fired.
            m_transitioning = false;
        }
    }
}
