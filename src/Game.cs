using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    /// <summary>
    /// The game root: owns the input manager, the UI event bus and the seeded random, pauses and
    /// resumes the game, and tells listeners which pawn is the player.
    /// </summary>
    public class Game : Singleton<Game>
    {
        #region Types

        // --- Types ---

        public enum State
        {
            None,
            InGame
        }

        #endregion


        #region Properties

        // --- Properties ---

        [NonSerialized]
        public InputManager inputManager;

        [NonSerialized]
        public UIEventBus uiEventBus = new UIEventBus();

        [NonSerialized]
        public Random random;

        [NonSerialized]
        public State gameState = State.None;

        public event Action OnGamePaused;
        public event Action OnGameResumed;

        public bool IsPaused
        {
            get { return m_paused; }
        }

        protected bool m_paused = false;
        protected Transform m_actorsTransform;

        private Pawn m_player;
        private Action<Pawn> m_playerHandlers;
        private List<PlayerSpawner> m_spawners = new List<PlayerSpawner>();

        #endregion


        #region Unity Methods

        // --- Unity Methods ---

        protected override void Awake()
        {
            base.Awake();

            // A duplicate is destroyed by the base Awake and makes nothing of its own.
            if (Instance != this)
            {
                return;
            }

            random = new Random(Environment.TickCount);
            inputManager = CreateInputManager();
        }

        /// <summary>
        /// Input is read here every frame, before the UpdateManager runs the game objects; the UI
        /// only hears of presses while input is enabled.
        /// </summary>
        protected virtual void Update()
        {
            inputManager.UpdateInput();

            if (inputManager.inputEnabled)
            {
                inputManager.SendUIInputEvents();
            }
        }

        #endregion


        #region Virtual Methods

        // --- Virtual Methods ---

        protected virtual InputManager CreateInputManager()
        {
            InputManager manager = new InputManager();
            manager.Init(null);

            return manager;
        }

        public virtual void PauseGame()
        {
            m_paused = true;

            if (OnGamePaused != null)
            {
                OnGamePaused();
            }
        }

        public virtual void UnpauseGame()
        {
            m_paused = false;

            if (OnGameResumed != null)
            {
                OnGameResumed();
            }
        }

        public virtual void OnMenuOpen()
        {
        }

        public virtual void OnMenuClosed()
        {
        }

        #endregion


        #region Player

        // --- Player ---

        /// <summary>
        /// The handler is told of the player at once when there is one, and again each time a
        /// player spawns, until it is unregistered.
        /// </summary>
        public void GetPlayer(Action<Pawn> handler)
        {
            m_playerHandlers += handler;

            if (m_player != null)
            {
                handler(m_player);
            }
        }

        public Pawn GetPlayer()
        {
            return m_player;
        }

        public void UnRegisterFromGetPlayer(Action<Pawn> handler)
        {
            m_playerHandlers -= handler;
        }

        protected void HandlePlayerSpawn(Pawn pawn)
        {
            m_player = pawn;

            if (m_playerHandlers != null)
            {
                m_playerHandlers(pawn);
            }
        }

        #endregion


        #region Spawners

        // --- Spawners ---

        public void RegisterSpawner(PlayerSpawner spawner)
        {
            if (!m_spawners.Contains(spawner))
            {
                m_spawners.Add(spawner);
            }
        }

        public void UnregisterSpawner(PlayerSpawner spawner)
        {
            m_spawners.Remove(spawner);
        }

        /// <summary>
        /// The game creates its player pawns itself, so a spawner places the current player at
        /// its position; with no player yet, or an unregistered spawner, nothing spawns and null
        /// is returned.
        /// </summary>
        public virtual Pawn SpawnPlayer(PlayerSpawner spawner)
        {
            if (m_player == null || !m_spawners.Contains(spawner))
            {
                return null;
            }

            m_player.transform.position = spawner.cachedTransform.position;
            m_player.transform.rotation = spawner.cachedTransform.rotation;
            HandlePlayerSpawn(m_player);

            return m_player;
        }

        #endregion
    }
}
