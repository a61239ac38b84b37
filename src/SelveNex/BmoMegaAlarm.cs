/*
 * Each hurt wakes every living sleepy pawn on both teams, marks the first target as alarmed by the
 * owner's player type when that target is AI-controlled, then applies the normal damage.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BmoMegaAlarm : AbilityExecutor {
        void WakeTeam(List<IBattlePawn> team) {
            foreach(var pawn in team) {
                if(pawn.isAlive && pawn.info.CheckBunkEffect(BunkEffectType.Sleepy))
                    pawn.info.RemoveBunkEffects(BunkEffectType.Sleepy);
            }
        }

        protected override bool Hurt(IBattlePawn pawn) {
            WakeTeam(m_battle.enemyTeam);
            WakeTeam(m_battle.playerTeam);

            var aiInfo = ability.targets[0].info as AIPawnInfo;
            if(aiInfo != null)
                aiInfo.SetAlarmed(((ATPlayerPawn)ability.owner).playerType);

            return base.Hurt(pawn);
        }
    }
}
