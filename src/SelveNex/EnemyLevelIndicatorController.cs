/*
 * Tracks the highest level among the party heroes and, during exploration, attaches pooled level
 * indicators to registered AI pawns near the camera, returning the indicators when the pawns leave
 * that range. Pawns enter and leave the scan list through GenerateAssociation and
 * RemoveAssociation. The highest level is seeded once when the party spawns and rechecked on each
 * level-up event, and OnHighestLevelIncreased fires only when it grows. The ordered condition list
 * is shared with every indicator as delegates, and GetEnemyDificultyType returns the index of the
 * first matching condition.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex {
    public class EnemyLevelIndicatorController : Singleton<EnemyLevelIndicatorController> {
        [SerializeField]
        EnemyIndicatorCondition[] m_conditions = null;
        [SerializeField]
        float m_showRange = 0;

        int m_highestLevel = 0;
        /// <summary>
        /// Counts DoUpdate calls so that the range scan runs once every 31 calls.
        /// </summary>
        int m_frameCounter = 0;

        List<ATAIPawn> m_aiPawns = new List<ATAIPawn>();

        SelveNexGame m_game = null;

        Transform m_camera = null;

        public delegate void OnHighestLevelIncreasedHandler(ATPlayerPawn.PlayerType playerType, int newLevel);

        public event OnHighestLevelIncreasedHandler OnHighestLevelIncreased;

        /// <summary>
        /// Built once in Awake from m_conditions in the same order, and the same array is given to
        /// every indicator.
        /// </summary>
        private EnemyIndicatorCondition.ConditionTestHandler[] m_conditionDelegates = null;

        /// <summary>
        /// The order of m_conditions sets priority. Example: if conditions 0 and 1 fail and 2
        /// passes, the result is 2. When nothing matches, the result is 0, the same as when the
        /// first condition matches.
        /// </summary>
        public int GetEnemyDificultyType(int enemyLevel) {
            for (int i = 0; i < m_conditions.Length; ++i) {
                if (m_conditions[i].Test(enemyLevel)) {
                    return i;
                }
            }

            return 0;
        }

        public int HighestHeroLevel {
            get {
                return m_highestLevel;
            }
        }

        #region Unity Callbacks
        protected override void Awake() {
            base.Awake();

            m_highestLevel = 0;
            m_frameCounter = 0;

            // m_conditions must be assigned in the inspector, because its length sizes the
            // delegate array.
            m_conditionDelegates = new EnemyIndicatorCondition.ConditionTestHandler[m_conditions.Length];
            for (int i = 0; i < m_conditions.Length; ++i) {
                m_conditionDelegates[i] = m_conditions[i].GetDelegate();
            }
        }
        protected override void Start() {
            base.Start();

            // DoUpdate reads m_camera and m_game, so it depends on Start having run.
            m_camera = CameraController.Instance.transform;
            m_game = SelveNexGame.ATInstance;

            m_game.OnPartySpawned += OnPartySpawned;

            UpgradeManager.Instance.OnLevelUp += OnLevelUp;
        }
        protected override void OnDestroy() {
            base.OnDestroy();

            // Each unsubscription runs only if the matching singleton still exists at destroy
            // time.
            if (Game.HasInstance) {
                m_game.OnPartySpawned -= OnPartySpawned;
            }
            if (UpgradeManager.HasInstance) {
                UpgradeManager.Instance.OnLevelUp -= OnLevelUp;
            }
        }
        public override void DoUpdate() {
            if (m_game.inGameState == InGameState.Exploration) {

                // The counter reaches 31 on the 31st exploration call, triggers the scan and
                // resets to 0.
                if (++m_frameCounter > 30) {
                    m_frameCounter = 0;
                    for (int i = 0; i < m_aiPawns.Count; ++i) {
                        // Dead pawns and pawns without a transform are skipped, and any indicator
                        // they hold is left as it is.
                        if (m_aiPawns[i].isAlive && m_aiPawns[i].transform != null) {
                            float distanceSQR = (m_aiPawns[i].position - m_camera.position).sqrMagnitude;

                            // Comparing squared values avoids a square root. For example, a show
                            // range of 20 accepts squared distances up to 400.
                            if (distanceSQR <= m_showRange * m_showRange) {
                                if (m_aiPawns[i].levelIndicator == null) {
                                    // The indicator is fetched from the general pool at the pawn's
                                    // position. It gets the delegates, the pawn and a refresh
                                    // before it is stored, and storing it prevents another fetch
                                    // on later scans.
                                    EnemyLevelIndicator l = (EnemyLevelIndicator)GeneralPool.Instance.GetFromPool((int)GeneralPool.ObjectType.EnemyIndicator, m_aiPawns[i].go.transform.position);

                                    l.AssignConditionDelegates(m_conditionDelegates);
                                    l.Associate(m_aiPawns[i]);
                                    l.Refresh();
                                    m_aiPawns[i].levelIndicator = l;
                                }
                            }
                            else {
                                // Out of range, the indicator goes back to the pool and the
                                // reference is cleared, so a new one is fetched when the pawn
                                // comes back into range.
                                if (m_aiPawns[i].levelIndicator != null) {
                                    m_aiPawns[i].levelIndicator.ReturnToPool();
                                    m_aiPawns[i].levelIndicator = null;
                                }
                            }
                        }
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// The index is a condition index, such as one returned by GetEnemyDificultyType, and is
        /// not bounds-checked.
        /// </summary>
        public Sprite GetSprite(int index) {
            return m_conditions[index].GetSprite();
        }
        public bool GetDisplayEnemyLevel(int index) {
            return m_conditions[index].GetDisplayEnemyLevel();
        }

        /// <summary>
        /// Any indicator left from earlier is returned and the reference is cleared here.
        /// DoUpdate only fetches a new indicator when levelIndicator is null.
        /// </summary>
        public void GenerateAssociation(ATAIPawn pawn) {
            if (pawn.levelIndicator) {
                pawn.levelIndicator.ReturnToPoolInternal();
                pawn.levelIndicator = null;
            }
            // The pawn is added without a duplicate check. Registering a pawn twice puts it in the
            // list twice, and RemoveAssociation removes only one entry.
            m_aiPawns.Add(pawn);
        }
        public void RemoveAssociation(ATAIPawn pawn) {
            if (pawn.levelIndicator) {
                pawn.levelIndicator.ReturnToPoolInternal();
                pawn.levelIndicator = null;
            }
            m_aiPawns.Remove(pawn);
        }

        /// <summary>
        /// A player type not listed here yields level 0.
        /// </summary>
        int GetLevelFromPlayerType(ATPlayerPawn.PlayerType playerType) {
            int levelToReturn = 0;
            switch (playerType) {
                case ATPlayerPawn.PlayerType.Finn:
                    levelToReturn = m_game.playerProgress.finnLevel;
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    levelToReturn = m_game.playerProgress.jakeLevel;
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    levelToReturn = m_game.playerProgress.marcelineLevel;
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    levelToReturn = m_game.playerProgress.bmoLevel;
                    break;
            }
            return levelToReturn;
        }
        /// <summary>
        /// The event fires only on a strict increase; reaching the same level again does not fire
        /// it.
        /// </summary>
        void CheckHighestHeroLevel(ATPlayerPawn.PlayerType playerType) {
            int heroLevel = GetLevelFromPlayerType(playerType);
            if (heroLevel > m_highestLevel) {
                m_highestLevel = heroLevel;

                if (OnHighestLevelIncreased != null) {
                    OnHighestLevelIncreased(playerType, heroLevel);
                }
            }
        }
        /// <summary>
        /// Members are checked in party order. For example, with levels 3 then 5 and a stored
        /// highest of 0, the event fires twice, first with 3 and then with 5.
        /// </summary>
        void CheckHighestHeroLevel() {
            for (int i = 0; i < m_game.party.members.Count; ++i) {
                CheckHighestHeroLevel(m_game.party.members[i].playerType);
            }
        }

        void OnLevelUp(ATPlayerPawn.PlayerType playerType) {
            CheckHighestHeroLevel(playerType);
        }
        void OnPartySpawned() {
            // The handler unsubscribes itself, so the full party scan runs only on the first
            // spawn.
            SelveNexGame.ATInstance.OnPartySpawned -= OnPartySpawned;

            CheckHighestHeroLevel();
        }
    }
}
