/*
 * FernVineRush is a multi-hit ability against the player line. Before the shared routine runs, it
 * records the living pawn at each player position and shows or hides the m_nipples transform with
 * the same index. The animation events Hurt1 to Hurt4 then each hurt the pawn recorded for one
 * slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class FernVineRush : AbilityExecutor
    {
        [SerializeField] private Transform[] m_nipples;
        private IBattlePawn[] m_targets;

        protected override IEnumerator Execute()
        {
            // Holds four entries, so the arena may have at most four player positions, and
            // m_nipples needs at least as many entries as there are positions.
            m_targets = new IBattlePawn[4];
            BattlePositionInfo[] playerPositions = SelveNexGame.ATInstance.battleController.currentArena.playerPositions;
            for (int i = 0; i < playerPositions.Length; i++)
            {
                if (playerPositions[i].associatedPawn != null && playerPositions[i].associatedPawn.info.isAlive)
                {
                    m_targets[i] = playerPositions[i].associatedPawn;
                    m_nipples[i].localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    m_targets[i] = null;
                    // A scale of zero hides the transform for an empty slot or a dead pawn.
                    m_nipples[i].localScale = new Vector3(0f, 0f, 0f);
                }
            }
            yield return base.Execute();
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                // Each event maps to one slot index; slots left null in Execute are skipped.
                case "Hurt1":
                    if (m_targets[0] != null)
                    {
                        Hurt(m_targets[0]);
                    }
                    break;
                case "Hurt2":
                    if (m_targets[1] != null)
                    {
                        Hurt(m_targets[1]);
                    }
                    break;
                case "Hurt3":
                    if (m_targets[2] != null)
                    {
                        Hurt(m_targets[2]);
                    }
                    break;
                case "Hurt4":
                    if (m_targets[3] != null)
                    {
                        Hurt(m_targets[3]);
                    }
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }
    }
}
