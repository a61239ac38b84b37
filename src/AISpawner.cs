/*
 * Runs a timed wave of enemy spawns for one spawner. Trigger arms it with a start delay, and
 * DoUpdate (run through the UpdateManager registration made in OnEnable) counts that delay down
 * each frame, calling Spawn each time it runs out until the configured count is reached. Spawn and
 * DeSpawn move the spawn tally, OnDeath moves the death tally, and the living count is their
 * clamped difference. The player reference comes from the callback registered with Game in Awake
 * and removed in OnDestroy; while no player is set, the countdown pauses.
 */
using UnityEngine;
using System;

namespace Sellaren
{
    public class AISpawner : Spawner
    {
        /// <summary>
        /// When this is left unassigned, SetupSpawnSettings destroys the object immediately during
        /// Awake.
        /// </summary>
        [SerializeField] private AISpawnSettings m_spawnSettings;

        public Vector3 fillerOffset = Vector3.zero;
        /// <summary>
        /// Scales insideUnitSphere per axis; e.g. (2,0,2) gives points in a flat disc up to 2 units
        /// out on x and z with no vertical offset.
        /// </summary>
        public Vector3 maxRandomSpawnOffset = Vector3.one;
        
        /// <summary>
        /// Raised by Spawn, lowered by DeSpawn, and compared against the settings count to end the
        /// wave.
        /// </summary>
        private int m_spawnCount;
        private int m_deadCount;
        private bool m_active;
        private float m_countdown;
        private PlayerPawn m_player;
        /// <summary>
        /// Slot 0 to 4 within each FRAME_SPREAD-frame cycle on which this spawner runs
        /// UpdateDistances.
        /// </summary>
        private int m_updateFrame;

        /// <summary>
        /// Static, so spawners that wake one after another take consecutive slots.
        /// </summary>
        private static int m_uniqueCounter;
        private const int FRAME_SPREAD = 5;
        
        public Vector3 spawnPositionCenter
        {
            get { return cachedTransform.position; }
        }
        
        public Vector3 spawnPosition
        {
            get
            {
                var randomAdjust = Vector3.zero;
                randomAdjust = UnityEngine.Random.insideUnitSphere;
                randomAdjust.Scale(maxRandomSpawnOffset);
                return spawnPositionCenter + randomAdjust;
            }
        }

        public Vector3 fillerPosition
        {
            get { return cachedTransform.position + fillerOffset; }
        }

        public bool IsSpawning() { return m_active; }

        public void ResetSpawnCount() { m_spawnCount = m_deadCount = 0; }
        /// <summary>
        /// DeSpawn lowers the spawn tally without touching deaths, so the raw difference can go
        /// negative; e.g. 3 spawned and 4 dead gives 0 rather than -1.
        /// </summary>
        public int NumberOfLivingEnemies { get { return Math.Max(0, m_spawnCount - m_deadCount); } }
        public int NumberOfEnemiesToSpawn { get { if (m_spawnSettings == null) SetupSpawnSettings(); return m_spawnSettings.count; } }

        protected override void Awake()
        {
            base.Awake();

            // Forces the component on so OnEnable registers it with the UpdateManager even if it
            // was saved disabled.
            enabled = true;

            if (m_spawnSettings == null)
                SetupSpawnSettings();

            Game.Instance.GetPlayer(HandlePlayerChanged);

            // Example: the seventh spawner to wake gets counter 6, slot 1, and runs
            // UpdateDistances on frames 1, 6, 11 and so on.
            m_updateFrame = (m_uniqueCounter++) % FRAME_SPREAD;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            
            UpdateManager.Instance.RegisterUpdate(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            if (UpdateManager.HasInstance)
                UpdateManager.Instance.UnregisterUpdate(this);
        }
        
        private void SetupSpawnSettings()
        {
            if (m_spawnSettings != null)
                m_spawnSettings.sqrFillerRadius = m_spawnSettings.fillerRadius * m_spawnSettings.fillerRadius;

            if (m_spawnSettings == null)
                DestroyImmediate(gameObject);
        }

        private void HandlePlayerChanged(Pawn pawn)
        {
            // A null pawn clears the reference; any other pawn is cast to PlayerPawn, and the cast
            // throws if it is not one.
            if (pawn != null)
                m_player = (PlayerPawn)pawn;
            else
                m_player = null;
        }

        private void HandlePlayerDeath(IDestructible destructible)
        {
            m_active = false;
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            // Re-triggering while active is ignored, so repeated trigger hits do not restart the
            // countdown.
            if (!m_active)
            {
                m_active = true;
                m_countdown = m_spawnSettings.startDelay;
            }
        }
        
        public float Fill()
        {
            // Spawns at once, regardless of the countdown, and returns the delayBetweenSpawns that
            // this Spawn has just set.
            Spawn(true);

            return m_countdown;
        }

        private void UpdateDistances()
        {
            if (m_spawnCount < m_spawnSettings.count && m_player != null && m_spawnSettings.isFiller)
            {
            }
        }

        public override void DoUpdate()
        {
            // Computed before this frame's spawn; the check at the end then deactivates the wave
            // on the same frame the count is reached.
            bool countdownShouldUpdate = m_active && (m_spawnCount < m_spawnSettings.count);
            bool distanceShouldUpdate = (Time.frameCount % FRAME_SPREAD) == m_updateFrame;
            
            if(distanceShouldUpdate)
                UpdateDistances();

            if (countdownShouldUpdate && m_player != null)
            {
                // Example: startDelay 2 and delayBetweenSpawns 0.5 give spawns about 2, 2.5 and 3
                // seconds after the trigger, while a player is set.
                m_countdown -= Time.deltaTime;

                if (m_countdown <= 0f)
                    Spawn();
            }

            // After this, a DeSpawn lowers the tally, but m_active stays false until the next
            // Trigger.
            if (m_spawnCount >= m_spawnSettings.count)
                m_active = false;
        }

        private void Spawn(bool isFiller = false)
        {
            m_spawnCount++;

            // Every spawn restarts the countdown, so startDelay only governs the first one.
            m_countdown = m_spawnSettings.delayBetweenSpawns;
        }

        public void UnQueue(AISpawnSettings spawnSettings)
        {
        }

        internal void DeSpawn(AIPawn aIPawn)
        {
            m_spawnCount--;
        }

        public void OnDeath()
        {
            // Only the death tally changes here, so the living count drops while the spawn tally
            // still limits further spawns.
            m_deadCount++;
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Removes the callback registered in Awake, skipped when Game no longer has an
            // instance.
            if (Game.HasInstance)
                Game.Instance.UnRegisterFromGetPlayer(HandlePlayerChanged);
        }
    }
}
