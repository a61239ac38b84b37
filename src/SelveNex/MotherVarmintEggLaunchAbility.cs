/*
 * Launches the mother varmint's pooled eggs from her tail and makes the four hatched varmints the
 * battle's enemies while she retreats. Execute puts her into retreat and sets m_blocked. Each
 * LaunchEgg animation event takes the next inactive child, aims it at the next enemy battle
 * position and stores it, and the fourth one clears m_blocked. After base.Execute resumes and one
 * more frame passes, dead varmints are healed back, swapped in as enemies, handed to the state
 * machine and the party's battle handlers, and the action ends after m_afterLaunchDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
    public class MotherVarmintEggLaunchAbility : ActionExecutor
    {
        [SerializeField]
        private Transform m_tail;
        [SerializeField]
        private float m_afterLaunchDelay = 3.0f;
        [SerializeField]
        private float m_launchAngle = 3.0f;

        private MotherVarmintBattleStateMachine m_motherVarmint;
        private int m_eggsCounter;
        private IBattlePawn []m_varmints;
        private BattlePositionInfo[] m_battlePositions;

        /// <summary>
        /// Offered only once the boss is standing and has ended at least m_retreatTurnCount
        /// actions.
        /// </summary>
        public override bool isAvailable { get { return m_motherVarmint.canRetreat; } }

        public override void Init(BattleAction action)
        {
            base.Init(action);
            m_motherVarmint = action.owner.bsm as MotherVarmintBattleStateMachine;
        }

        public override bool PreSelectAction()
        {
            return isAvailable;
        }

        protected override IEnumerator Execute()
        {
            InGameUI.Instance.BattleHUD.ShowEnemyHealthBars(false, true);
            BattleController bc = SelveNexGame.ATInstance.battleController;
            m_battlePositions = bc.currentArena.enemiesPositions;

            m_blocked = true;
            // m_eggsCounter indexes both m_varmints and the arena's enemy positions, so the arena
            // needs at least four enemy positions.
            m_eggsCounter = 0;
            m_motherVarmint.Retreat(true);
            m_varmints = new IBattlePawn[4];

            yield return base.Execute();

            yield return null;

            // heal dead varmints
            for (int i = 0; i < m_varmints.Length; ++i)
            {
                // A dead varmint gets a 10000 heal with both flags true, so every launched varmint
                // joins the fight alive.
                if (!m_varmints[i].isAlive)
                {
                    m_varmints[i].info.TryHeal(m_action.owner, 10000, true, true);
                }
            }
            
            // set new enemies
            bc.ReplaceEnemies(m_varmints);

            // set varmint OnDeath callback and varmint behaviour
            m_motherVarmint.SetVarmints(m_varmints);

            /* HACK to make sure the battle handlers are set in the correct order (first mother then young varmint) */
            List<ATPlayerPawn> party = SelveNexGame.ATInstance.party.members;
            for(int i = 0; i < party.Count; ++i)
            {
                (party[i].info as PlayerPawnInfo).UpdateBattleHandlers(m_varmints);
            }

            // Holds the action open so the hatching plays out before EndAction runs.
            yield return new WaitForSeconds(m_afterLaunchDelay);

            StartCoroutine(EndAction());
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "LaunchEgg":
                    {
                        AIVarmint launchedEgg = null;
                        // GetChild returns false when every pooled child is already active; the
                        // egg is then skipped and the counter does not advance.
                        if ((m_action.owner.info as MotherVarmintPawnInfo).GetChild(ref launchedEgg))
                        {
                            // position egg at tail again
                            launchedEgg.gameObject.transform.position = m_tail.transform.position;
                            launchedEgg.gameObject.transform.rotation = m_tail.transform.rotation;

                            // The egg is placed back at the tail first, then sent toward the enemy
                            // position matching the launch order.
                            launchedEgg.PreHatch(m_battlePositions[m_eggsCounter].transform, m_launchAngle);
                            m_varmints[m_eggsCounter] = launchedEgg;

                            ++m_eggsCounter;

                            // Only after the fourth egg is m_blocked cleared.
                            if (m_eggsCounter == 4)
                            {
                                m_blocked = false;
                            }
                        }
                    }
                    break;

                default:
                    base.HandleAnimationEvent(key);
                    break;
            }         
        }
    }
}
