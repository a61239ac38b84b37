/*
 * Spawns a pawn of the configured player type at this object's position and parents it here,
 * waiting for player progress to finish loading first when it has not loaded yet.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ATPlayerSpawner : BaseObject
    {
        #region Fields

        [SerializeField]
        private ATPlayerPawn.PlayerType m_playerType;
        #endregion

        #region BaseObject

        protected override void Awake()
        {
            base.Awake();

            SelveNexGame game = SelveNexGame.ATInstance;

            // Progress must be loaded before the unlock check in TrySpawn, so the spawn is
            // deferred to the load-complete event; OnDestroy removes this handler again.
            if (!game.playerProgress.isLoaded)
                game.playerProgress.OnLoadComplete += HandlePlayerProgressLoadComplete;
            else
                TrySpawn();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Skips unsubscribing when no Game singleton remains, so teardown does not reach into
            // a game that is already gone.
            if (!Singleton<Game>.HasInstance)
                return;

            SelveNexGame.ATInstance.playerProgress.OnLoadComplete -= HandlePlayerProgressLoadComplete;
        }

        private void HandlePlayerProgressLoadComplete()
        {
            TrySpawn();
        }

        #endregion
        private void TrySpawn()
        {
            bool unlocked = SelveNexGame.ATInstance.playerProgress.IsUnlocked(m_playerType);

            UnityEngine.Debug.Log("unlocked: " + unlocked);
            if (!unlocked)
            {
                ATPlayerPawn boatPlayerPawn = SelveNexGame.ATInstance.SpawnPlayer(m_playerType, transform.position, false);
                boatPlayerPawn.OnPlayerSpawn();
                boatPlayerPawn.transform.parent = transform;
            }
        }
    }
}
