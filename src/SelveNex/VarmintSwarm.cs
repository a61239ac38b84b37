/*
 * A swarm attack shared by every VarmintSwarm executor on the enemy team. isAvailable picks a
 * target and gathers buddies, meaning other VarmintSwarm executors on awake, non-blocking enemies,
 * and allows the attack only when at least one buddy exists. Execute waits for the Underground
 * event, raises the repeat chances per buddy and staggers the buddies into the attack. It then
 * runs a chain of hits that cycles through the leader and the buddies, placing each in front of a
 * freshly chosen target, and finally staggers the buddies out again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class VarmintSwarm : SpeedyAbility {

        private IBattlePawn m_currentTarget;

        /// <summary>
        /// Each buddy adds this fraction to every repeat chance. Example: 2 buddies at 0.5 multiply
        /// a 0.3 chance by 2, giving 0.6.
        /// </summary>
        [SerializeField] private float m_buddiesAttackChanceMultiplier = 0.5f;
        [SerializeField] private float m_attackDelay = 1f;

        List<VarmintSwarm> m_buddies = new List<VarmintSwarm>(3);
        int m_animEndAttackID = Animator.StringToHash("EndAttack");
        int m_randomAttackID = Animator.StringToHash("SwarmAnimation");

        public override bool isAvailable {
            get {
                if (!base.isAvailable || !ChooseTarget())
                    return false;

                UpdateBuddies();

                return m_buddies.Count > 0;
            }
        }

        internal void TriggerSwarmAttack(BattleAction action) {
            var bsm = m_action.owner.bsm;
            // The buddy starts its own action, then its current action is replaced by the
            // leader's.
            bsm.ExecuteAction(m_action, false);
            m_action.owner.battleActions.currentAction = action;
        }

        internal void EndSwarmAttack() {
            var bsm = m_action.owner.bsm;
            bsm.animator.SetTrigger(m_animEndAttackID);
            bsm.EndAction();
        }

        void UpdateBuddies() {

            m_buddies.Clear();

            List<IBattlePawn> enemyTeam = m_battle.enemyTeam;
            for (int i = 0, l0 = enemyTeam.Count; i < l0; i++) {
                var actions = enemyTeam[i].battleActions.specialAbilities;
                for (int k = 0, l1 = actions.Count; k < l1; k++) {
                    // A pawn adds one entry per VarmintSwarm special ability it has; the blocking
                    // and sleep checks do not depend on k.
                    if (!enemyTeam[i].bsm.isBlocking && !enemyTeam[i].info.CheckBunkEffect(BunkEffectType.Sleepy)) {
                        VarmintSwarm action = actions[k].executor as VarmintSwarm;
                        if (action != null && action != this)
                            m_buddies.Add(action);
                    }
                }
            }
        }

        bool ChooseTarget() {
            m_currentTarget = null;

            int tryes = 0;
            int index = 0;
            // Makes at most 9 random draws, since tryes ends at 10 only when none is accepted. A
            // draw is rejected when it repeats the current first target, is dead or has the Skunk
            // item effect.
            while (++tryes < 10) {
                index = Singleton<Game>.Instance.random.Range(0, m_battle.playerTeam.Count);
                if (currentTargets.Count > 0 && m_battle.playerTeam[index] == currentTargets[0] || !m_battle.playerTeam[index].isAlive || m_battle.playerTeam[index].info.CheckItemEffect(ItemEffectType.Skunk))
                    continue;
                else
                    break;
            }

            // When every draw fails, the attack falls back to the current first target if it is
            // still alive.
            if (tryes != 10)
                m_currentTarget = m_battle.playerTeam[index];
            else if (currentTargets.Count > 0 && currentTargets[0].isAlive)
                m_currentTarget = currentTargets[0];

            return m_currentTarget != null;
        }

        protected override IEnumerator Execute() {
            m_keepOnAttacking = true;
            m_attackCounter = 0;
            // Cleared by the Underground animation event; Execute waits below until then.
            m_blocked = true;

            // Rebuilt every run, so buddy changes between runs are picked up.
            m_realRepeatChance = new List<float>(m_repeatChance.Length);

            if (m_actionDelay.x > 0)
                yield return new WaitForSeconds(m_actionDelay.x);

            var bsm = m_action.owner.bsm;
            bsm.ExecuteAction(m_action, m_needsCharging);
            while (m_blocked)
                yield return null;

            int repeatChanceLength = m_repeatChance.Length;
            for (int i = 0; i < repeatChanceLength; i++) {
                m_realRepeatChance.Add(m_repeatChance[i] * (m_buddies.Count * m_buddiesAttackChanceMultiplier + 1f));
            }

            StartCoroutine(Hide(true));
            Singleton<InGameUI>.Instance.BattleHUD.ShowEnemyHealthBars(false, false);
            yield return new WaitForSeconds(m_attackDelay);

            // counter starts equal to count, so the first hit uses the leader. Example with 2
            // buddies (count 3): leader, buddy 0, buddy 1, then the leader again.
            int count = m_buddies.Count + 1;
            int counter = count;
            VarmintSwarm currentVarmint = this;

            Vector3 savedPosition = transform.position;

            while (m_attackCounter < m_realRepeatChance.Count && m_battle.playerTeam.Count > 0) {
                // Returns the previous attacker to its saved spot before the next one moves.
                currentVarmint.ability.owner.pos = savedPosition;
                float r = Singleton<Game>.Instance.random.value;
                // Each hit needs a roll below its own chance, and the first failed roll ends the
                // chain, so there are at most m_repeatChance.Length hits.
                if (r < m_realRepeatChance[m_attackCounter]) {
                    if (m_currentTarget == null) {
                        if (!ChooseTarget())
                            break;
                    }

                    if (counter == count) {
                        counter = 0;
                        currentVarmint = this;
                    } else
                        currentVarmint = m_buddies[counter - 1];
                    counter++;

                    savedPosition = currentVarmint.transform.position;
                    // The attacker is placed the settings radius ahead of the target along the
                    // target's forward axis.
                    currentVarmint.ability.owner.pos = m_currentTarget.pos + m_currentTarget.go.transform.forward * m_settings.radius;
                    int randomAtt = Singleton<Game>.Instance.random.Range(0, 3);
                    currentVarmint.ability.owner.bsm.animator.SetFloat(m_randomAttackID, randomAtt);
                    currentVarmint.ability.owner.bsm.RepeatAttack();
                    // The Hurt event then hits this target alone; clearing m_currentTarget makes
                    // the next hit choose again, and ChooseTarget avoids repeating this target
                    // when it can.
                    currentTargets = new List<IBattlePawn>() { m_currentTarget };
                    m_currentTarget = null;
                } else {
                    break;
                }

                // The delay is skipped when the target did not survive the hit.
                if(currentTargets[0] != null && currentTargets[0].isAlive)
                    yield return new WaitForSeconds(m_attackDelay);
                m_attackCounter++;
            }

            // The last attacker goes back to its saved position.
            currentVarmint.ability.owner.pos = savedPosition;
            m_action.owner.bsm.animator.SetTrigger(m_animEndAttackID);

            yield return StartCoroutine(Hide(false));
            Singleton<InGameUI>.Instance.BattleHUD.ShowEnemyHealthBars(true, false);
        }

        protected IEnumerator Hide(bool hide) {
            int buddiesCount = m_buddies.Count;
            for (int i = 0; i < buddiesCount; i++) {
                // Each buddy enters or leaves after a random 0.1 to 0.3 second delay.
                yield return new WaitForSeconds(Singleton<Game>.Instance.random.Range(0.1f, 0.3f));
                if (hide)
                    m_buddies[i].TriggerSwarmAttack(m_action);
                else
                    m_buddies[i].EndSwarmAttack();
            }
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Hurt": {
                    // Only the single target set by the attack chain is hurt.
                    Hurt(currentTargets[0]);
                    break;
                }
                case "Underground": {
                    m_blocked = false;
                    break;
                }
                default: { base.HandleAnimationEvent(key); break; }
            }
        }
    }
}
