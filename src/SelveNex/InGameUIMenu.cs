/*
 * Frontend menu, pushed by InGameUI, that turns pause and map input into menus during normal play.
 * It recomputes m_isActive whenever the game state changes, a cutscene starts or stops, or a
 * player teleport begins or ends. The flag stays true only in Exploration or Boat with no cutscene
 * or teleport under way. ExecuteMenuAction further refuses input during training, loading screens
 * or transitions.
 */
namespace Sellaren.SelveNex
{
    using System;
    using UnityEngine;

    public class InGameUIMenu : FrontendMenu, IMenuActionDefiner
    {
        private MenuManager m_menuManager;
        /// <summary>
        /// True from the first teleport event until that player's OnTeleportToLand fires; further
        /// teleport events in between are ignored.
        /// </summary>
        private bool m_teleporting;
        private ATPlayerController m_teleportingPlayer;

        Type IMenuActionDefiner.GetActionIndexType()
        {
            // Menu actions are indexed by the MenuAction enum, so incoming action types are cast
            // to it.
            return typeof(MenuAction);
        }

        protected override void Start()
        {
            base.Start();
            SelveNexGame atInstance = SelveNexGame.ATInstance;
            atInstance.OnGameStateChanged += new GameStateHandler(this.OnGameStateChanged);
            atInstance.OnPlayerTeleporting += new PlayerTeleportingHandler(this.OnPlayerTeleporting);
            Singleton<InGameUI>.Instance.OnCutsceneStateChanged += new CutsceneStateChangedHandler(this.OnCutsceneStateChanged);
        }

        protected override void OnMenuOpen()
        {
            base.OnMenuOpen();
            // The menu manager reference is set only here, so ExecuteMenuAction depends on the
            // menu having been opened first.
            this.m_menuManager = Singleton<MenuManager>.Instance;
            this.UpdateActiveState();
        }

        private void UpdateActiveState()
        {
            InGameState inGameState = SelveNexGame.ATInstance.inGameState;
            // Example: Boat with no cutscene or teleport gives true; Battle, or Exploration during
            // a cutscene, gives false.
            m_isActive = !this.m_teleporting && 
                         !Singleton<InGameUI>.Instance.playingCutscene && 
                         (inGameState == InGameState.Exploration || inGameState == InGameState.Boat);
        }

        private void OnGameStateChanged(InGameState newState, InGameState oldState)
        {
            this.UpdateActiveState();
        }

        private void OnPlayerTeleporting(ATPlayerController playerController)
        {
            if (!this.m_teleporting)
            {
                this.m_teleporting = true;
                this.UpdateActiveState();
                this.m_teleportingPlayer = playerController;
                // The player reference is kept so the landing handler can be removed from that
                // same player when it fires.
                this.m_teleportingPlayer.OnTeleportToLand += new System.Action(this.OnPlayerTeleportingFinished);
            }
        }

        private void OnPlayerTeleportingFinished()
        {
            if (this.m_teleporting)
            {
                this.m_teleportingPlayer.OnTeleportToLand -= new System.Action(this.OnPlayerTeleportingFinished);
                this.m_teleportingPlayer = null;
                this.m_teleporting = false;
                this.UpdateActiveState();
            }
        }

        private void OnCutsceneStateChanged()
        {
            this.UpdateActiveState();
        }

        protected override void ExecuteMenuAction(MenuActionType actionType)
        {
            SelveNexGame atInstance = SelveNexGame.ATInstance;
            // Input is dropped, with a log line, while training or while a loading screen, loading
            // ticker or transition is active.
            if (Singleton<InGameUI>.Instance.InTraining || atInstance.loadingScreenVisible || atInstance.loadingTickerVisible || Singleton<TransitionController>.Instance.transitioning)
            {
                Debug.Log("IngameUIMenu ignoring menu request screen: " + atInstance.loadingScreenVisible + "\tTicker: " + atInstance.loadingTickerVisible + " InTraining: " + Singleton<InGameUI>.Instance.InTraining);
                return;
            }
            // Actions other than Pause and Map do nothing.
            switch (((MenuAction)((int)actionType)))
            {
                case MenuAction.Pause:
                    this.m_menuManager.PushMenu(typeof(PauseMenuContainer));
                    return;

                case MenuAction.Map:
                    this.m_menuManager.PushMenu(typeof(WorldMap));
                    return;
            }
        }

        /// <summary>
        /// The Game singleton check stands in for SelveNexGame still being alive during
        /// teardown.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();
            if (Singleton<Game>.HasInstance)
            {
                SelveNexGame atInstance = SelveNexGame.ATInstance;
                atInstance.OnGameStateChanged -= new GameStateHandler(this.OnGameStateChanged);
                atInstance.OnPlayerTeleporting -= new PlayerTeleportingHandler(this.OnPlayerTeleporting);
            }
            if (Singleton<InGameUI>.HasInstance)
            {
                Singleton<InGameUI>.Instance.OnCutsceneStateChanged -= new CutsceneStateChangedHandler(this.OnCutsceneStateChanged);
            }
        }
        
        // Nested Types
        public enum MenuAction
        {
            /// <summary>
            /// Pause is 0 and Map is 1, matching the integer cast in ExecuteMenuAction.
            /// </summary>
            Pause,
            Map
        }
    }
}
