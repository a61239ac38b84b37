/*
 * Runs the mother varmint boss through three phases and keeps the battle's enemy list, animator
 * flags and turn counter in step with them. While standing, the two arm body parts are the
 * enemies. HandleDamage turns arm deaths into cut-off animations, and once no arm is alive it
 * moves to the downed phase, where the body itself becomes the enemy. Retreat(true), called by the
 * egg launch ability, starts the retreated phase; SetVarmints registers the hatched varmints, and
 * the last one dying, or KillVarmints, calls Retreat(false) to return to standing or downed.
 * m_actionCounter is bumped by EndAction and reset on entering or leaving retreat, and it gates
 * abilities through canRetreat and canUltimate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class MotherVarmintBattleStateMachine : BattleStateMachine
    {
        /// <summary>
        /// Standing makes the living arms the enemies, Downed makes the body the enemy, and
        /// Retreated starts the IntoRetreat coroutine.
        /// </summary>
        public enum MotherVarmintSates
        {
            Standing,
            Downed,
            Retreated
        }

        /// <summary>
        /// x is the shortest and y the longest delay, in seconds, before the next idle fidget is
        /// chosen.
        /// </summary>
        [SerializeField]
        private Vector2 m_fidgetTiming = new Vector2(10.0f, 30.0f);
        private float m_nextFidgetAnimTimer;
        [SerializeField]
        private MotherVarmintPawnInfo m_pawnInfo;

        /// <summary>
        /// Number of ended actions needed before retreat becomes available (canRetreat).
        /// </summary>
        [SerializeField]
        private int m_retreatTurnCount = 2;
        /// <summary>
        /// Number of ended actions spent retreated before canUltimate turns true.
        /// </summary>
        [SerializeField]
        private int m_backToIdleTurnCount = 3;

        /// <summary>
        /// Counts ended actions; cleared by Retreat(false) and by IntoRetreat a frame after retreat
        /// starts.
        /// </summary>
        private int m_actionCounter;
        /// <summary>
        /// Fidget number to play on the next eligible idle frame; 0 means wait for the timer. It
        /// starts at 1, so fidget 1 plays as soon as fidgeting is first allowed.
        /// </summary>
        private int m_nextFidgetAnim = 1;
        /// <summary>
        /// True while at least one arm is alive; HandleDamage clears it and Revive sets it again.
        /// </summary>
        private bool m_hasArms = true;
        private bool m_retreated;
        /// <summary>
        /// False while the player is picking an action or a target; it stays false until the first
        /// selection state change arrives.
        /// </summary>
        private bool m_canFidget;

        private MotherVarmintSates m_currentMotherVarmintState;

        private List<IBattlePawn> m_varmints;

        /// <summary>
        /// Game time of the last arm loss that was far enough from the previous one; HandleDamage
        /// uses it to group two arm losses together.
        /// </summary>
        private float m_lostArmTime;

        private int m_fidgetID = Animator.StringToHash("Fidget");
        private int m_fidgetNumberID = Animator.StringToHash("FidgetNumber");
        private int m_hasLeftArmID = Animator.StringToHash("HasLeftArm");
        private int m_hasRightArmID = Animator.StringToHash("HasRightArm");
        private int m_hasArmsID = Animator.StringToHash("HasArms");
        private int m_retreatedID = Animator.StringToHash("Retreated");
        private int m_animCutOffLeftArmID = Animator.StringToHash("CutOffLeftArm");
        private int m_animCutOffRightArmID = Animator.StringToHash("CutOffRightArm");
        private int m_animCutOffBothArmsID = Animator.StringToHash("CutOffBothArms");
        private int m_animHitLeftArmID = Animator.StringToHash("HitLeftArm");
        private int m_animHitRightArmID = Animator.StringToHash("HitRightArm");

        public bool hasArms { get { return m_hasArms; } }
        public bool isRetreated { get { return m_retreated; } }
        /// <summary>
        /// Example with the defaults: after two ended actions while not retreated, m_actionCounter
        /// is 2 &gt;= 2, so the egg launch becomes available.
        /// </summary>
        public bool canRetreat { get { return !m_retreated && m_actionCounter >= m_retreatTurnCount; } }
        /// <summary>
        /// Example: after IntoRetreat resets the counter, three ended actions bring it to 3 &gt;=
        /// 3; until then only the regen ability's condition holds.
        /// </summary>
        public bool canUltimate { get { return m_retreated && m_actionCounter >= m_backToIdleTurnCount; } }

        protected override void OnBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
        {
            // Once the battle leaves its start state, the base state is forced to Idle and
            // Standing runs, which puts the arms in as the enemies.
            if (lastState == BattleController.States.StartBattle)
            {
                currentState = BattleStateMachine.States.Idle;
                SwitchState(MotherVarmintSates.Standing);
            }
        }

        void OnActionSelectionStateChanged(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
        {
            // Fidgets are held back only during SelectAction and SelectTarget, so they don't play
            // while the player is choosing.
            m_canFidget = (newState != PlayerBattleDirector.States.SelectAction &&
                newState != PlayerBattleDirector.States.SelectTarget);
        }

        protected override void Awake()
        {
            base.Awake();

            // Unity runs Awake before OnEnable, so this fallback is in place before OnEnable
            // subscribes to the arms.
            if (m_pawnInfo == null)
            {
                m_pawnInfo = GetComponent<MotherVarmintPawnInfo>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            // Both arms report damage and heals to this class; OnDisable removes the same
            // handlers.
            m_pawnInfo.leftArm.OnHurt += HandleDamage;
            m_pawnInfo.leftArm.OnHeal += Revive;

            m_pawnInfo.rightArm.OnHurt += HandleDamage;
            m_pawnInfo.rightArm.OnHeal += Revive;

            m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            m_pawnInfo.leftArm.OnHurt -= HandleDamage;
            m_pawnInfo.leftArm.OnHeal -= Revive;

            m_pawnInfo.rightArm.OnHurt -= HandleDamage;
            m_pawnInfo.rightArm.OnHeal -= Revive;

            // Unsubscribing from the director is skipped when the battle controller is gone.
            if (m_battleController)
            {
                m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            }
        }

        public void SwitchState(MotherVarmintSates newState)
        {
            switch (newState)
            {
                case MotherVarmintSates.Standing:
                    {
                        m_animator.SetBool(m_retreatedID, false);

                        // Both arms go in with the right arm first. Otherwise the left arm is used
                        // if it is alive, else the right arm.
                        if (m_pawnInfo.leftArm.isAlive && m_pawnInfo.rightArm.isAlive)
                        {
                            m_battleController.ReplaceEnemies(new IBattlePawn[] { m_pawnInfo.rightArm, m_pawnInfo.leftArm });
                        }
                        else
                        {
                            m_battleController.ReplaceEnemies(new IBattlePawn[] { m_pawnInfo.leftArm.isAlive ? m_pawnInfo.leftArm : m_pawnInfo.rightArm });
                        }
                        break;
                    }
                case MotherVarmintSates.Downed:
                    {
                        // With no arms left the body becomes the only enemy, and its Shocked and
                        // Overheat effects are removed.
                        m_animator.SetBool(m_hasArmsID, false);
                        m_battleController.ReplaceEnemies(new IBattlePawn[] { m_owner });

                        m_animator.SetBool(m_retreatedID, false);
                        m_owner.info.RemoveBunkEffects(BunkEffectType.Shocked | BunkEffectType.Overheat);
                        break;
                    }
                case MotherVarmintSates.Retreated:
                    {
                        // Runs as a coroutine so the retreat animator flag and counter reset
                        // happen a frame after the effects are cleared.
                        StartCoroutine(IntoRetreat());
                        break;
                    }
            }
        }

        public void SetVarmints(IBattlePawn []varmints)
        {
            // Rebuilt on every call, so only the varmints passed last are tracked. Each one gets
            // the death callback and its PostHatch call.
            m_varmints = new List<IBattlePawn>(4);

            for (int i = 0; i < varmints.Length; ++i)
            {
                varmints[i].OnDeath += OnVarmintDeath;
                m_varmints.Add(varmints[i]);
                (varmints[i] as AIVarmint).PostHatch();
            }
        }

        /// <summary>
        /// Removes the dead varmint from tracking; when it was the last one, the boss leaves
        /// retreat.
        /// </summary>
        void OnVarmintDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
        {
            (pawn as ATAIPawn).ResetBattlehandlers();

            m_varmints.Remove(pawn);
            
            if (m_varmints.Count == 0)
            {
                Retreat(false);
            }
        }

        public void KillVarmints()
        {
            for (int i = 0; i < m_varmints.Count; ++i)
            {
                // The callback is removed first, so a death raised by Kill cannot remove entries
                // from the list while the loop walks it.
                m_varmints[i].OnDeath -= OnVarmintDeath;
                m_varmints[i].info.Kill();
            }

            m_varmints.Clear();

            // Reached even when no varmint was left, so the boss always returns to standing or
            // downed here.
            Retreat(false);
        }

        protected override void Revive(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive)
        {
            // Acts only on a real revive of one of the two arms. It restores that arm's animator
            // bool and HasArms but does not call SwitchState.
            if (revive && (pawn == m_pawnInfo.leftArm || pawn == m_pawnInfo.rightArm))
            {
                m_hasArms = true;

                if (pawn == m_pawnInfo.leftArm)
                {
                    m_animator.SetBool(m_hasLeftArmID, true);
                    m_animator.SetBool(m_hasArmsID, true);
                }
                else if (pawn == m_pawnInfo.rightArm)
                {
                    m_animator.SetBool(m_hasRightArmID, true);
                    m_animator.SetBool(m_hasArmsID, true);
                }
            }
        }

        protected override void HandleDamage(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            // When the body itself is dead, the base handling runs and no arm animation is chosen.
            if (!m_owner.info.isAlive) /* do not play flich for arms if this wets killed */ 
            {
                base.HandleDamage(instigator, pawn, damage, damageType);
            }
            else
            {
                bool doFlinch = true;
                // All cut-off and hit triggers are cleared first, so a trigger left over from an
                // earlier hit cannot fire together with the new one.
                m_animator.ResetTrigger(m_animCutOffRightArmID);
                m_animator.ResetTrigger(m_animCutOffLeftArmID);
                m_animator.ResetTrigger(m_animCutOffBothArmsID);
                m_animator.ResetTrigger(m_animHitRightArmID);
                m_animator.ResetTrigger(m_animHitLeftArmID);

                if (pawn == m_pawnInfo.leftArm)
                {
                    if (!pawn.info.isAlive)
                    {
                        m_animator.SetBool(m_hasLeftArmID, false);

                        // Example: the right arm dies at t=10.00 and m_lostArmTime becomes 10. If
                        // the left arm dies at 10.05, the 0.05 s gap plays CutOffBothArms. At 11.0
                        // the 1 s gap plays CutOffLeftArm and calls DisableArm(1). At 15.0 it
                        // plays CutOffLeftArm and m_lostArmTime becomes 15.
                        if (UpdateManager.time - m_lostArmTime < 0.1f)
                        {
                            m_animator.SetTrigger(m_animCutOffBothArmsID);
                        }
                        else if (UpdateManager.time - m_lostArmTime < 2.0f)
                        {
                            m_animator.SetTrigger(m_animCutOffLeftArmID);
                            DisableArm(1);
                        }
                        else
                        {
                            m_animator.SetTrigger(m_animCutOffLeftArmID);
                            m_lostArmTime = UpdateManager.time;
                        }
                    }
                    else
                    {
                        // A hit on the living left arm less than 2 s after an arm loss plays the
                        // right arm's cut-off trigger and skips the flinch.
                        if (UpdateManager.time - m_lostArmTime > 2.0f)
                        {
                            m_animator.SetTrigger(m_animHitLeftArmID);
                        }
                        else
                        {
                            m_animator.SetTrigger(m_animCutOffRightArmID);
                            doFlinch = false;
                        }
                    }
                }
                else if (pawn == m_pawnInfo.rightArm)
                {
                    if (pawn.info.isAlive)
                    {
                        // Mirrors the left arm branch: hits within 2 s of an arm loss play the
                        // left arm's cut-off trigger and skip the flinch.
                        if (UpdateManager.time - m_lostArmTime > 2.0f)
                        {
                            m_animator.SetTrigger(m_animHitRightArmID);
                        }
                        else
                        {
                            m_animator.SetTrigger(m_animCutOffLeftArmID);
                            doFlinch = false;
                        }
                    }
                    else
                    {
                        // Same time windows as the left arm: under 0.1 s plays both arms, under 2
                        // s plays one arm and calls DisableArm(0), and otherwise the time is
                        // recorded.
                        m_animator.SetBool(m_hasRightArmID, false);

                        if(UpdateManager.time - m_lostArmTime < 0.1f)
                        {
                            m_animator.SetTrigger(m_animCutOffBothArmsID);
                        }
                        else if (UpdateManager.time - m_lostArmTime < 2.0f)
                        {
                            m_animator.SetTrigger(m_animCutOffRightArmID);
                            DisableArm(0);
                        }
                        else
                        {
                            m_animator.SetTrigger(m_animCutOffRightArmID);
                            m_lostArmTime = UpdateManager.time;
                        }
                    }
                }

                // Flinch plays for plain hits and arm deaths, but not for the hits inside the 2 s
                // window above.
                if (doFlinch)
                {
                    m_animator.SetTrigger(m_animFlinchID);
                }
            }

            // Runs after both branches. Losing the last arm switches to Downed once, because
            // m_hasArms changes only when the value flips.
            bool canFight = m_pawnInfo.leftArm.isAlive || m_pawnInfo.rightArm.isAlive;
            if (canFight != m_hasArms)
            {
                m_hasArms = canFight;

                if (!m_hasArms)
                {
                    SwitchState(MotherVarmintSates.Downed);
                }
            }
        }

        protected override void Idle_Update()
        {
            // Fidgeting needs no active bunk effect (m_currentBunkEffct below 0), at least one
            // arm, and the player not choosing.
            if (m_currentBunkEffct < 0 && m_hasArms && m_canFidget)
            {
                // Plays the pending fidget once, then waits a random delay from m_fidgetTiming
                // before the next one.
                if (m_nextFidgetAnim > 0)
                {
                    m_animator.SetTrigger(m_fidgetID);
                    m_animator.SetInteger(m_fidgetNumberID, m_nextFidgetAnim);
                    m_nextFidgetAnim = 0;
                    m_nextFidgetAnimTimer = SelveNexGame.ATInstance.random.Range(m_fidgetTiming.x, m_fidgetTiming.y);
                }

                m_nextFidgetAnimTimer -= UpdateManager.deltaTime;

                // When the timer runs out, a new fidget number from Range(1, 4) is chosen, and it
                // plays on the next eligible frame.
                if (m_nextFidgetAnimTimer < 0.0f)
                {
                    m_nextFidgetAnim = SelveNexGame.ATInstance.random.Range(1, 4);
                }
            }
        }

        private void DisableArm(int left)
        {
            // 0 hides the left arm's mesh and any other value hides the right arm's.
            if (left == 0)
            {
                m_pawnInfo.leftArm.EnableMesh(false);
            }
            else
            {
                m_pawnInfo.rightArm.EnableMesh(false);
            }
        }

        public override void HandleBattleAnimationEvent(string param)
        {
            // Animation events are ignored while there is no owner or no action running.
            if (m_owner == null || m_owner.battleActions.currentAction == null)
            {
                return;
            }

            base.HandleBattleAnimationEvent(param);
        }

        public void Retreat(bool retreat)
        {
            // The flag is set before the switch, so canRetreat and canUltimate already see the new
            // value.
            m_retreated = retreat;

            if (retreat)
            {
                SwitchState(MotherVarmintSates.Retreated);
            }
            else
            {
                // Leaving retreat restarts the action count toward the next retreat and picks the
                // phase from the arms' state.
                m_actionCounter = 0;

                if (m_hasArms)
                {
                    SwitchState(MotherVarmintSates.Standing);
                }
                else
                {
                    SwitchState(MotherVarmintSates.Downed);
                }
            }
        }

        public override void EndAction()
        {
            base.EndAction();
            // Counted after the base EndAction, so every finished action moves the retreat and
            // ultimate gates forward.
            ++m_actionCounter;
        }

        private IEnumerator IntoRetreat()
        {
            // Clears Shocked and Overheat from both arms and the body before the retreat animation
            // starts.
            m_pawnInfo.Retreat();

            // Waits one frame, then resets the counter and sets the Retreated bool, so the
            // ultimate countdown starts from 0.
            yield return null;

            m_actionCounter = 0;
            m_animator.SetBool(m_retreatedID, true);
        }

        public override void UpdateBunkEffects(IBattlePawn pawn, bool add, List<BunkEffectModifier> effects)
        {
            // Effects on the body always pass. Arm effects pass only while not retreated and only
            // for an arm that is still alive.
            if (pawn == m_owner)
            {
                base.UpdateBunkEffects(pawn, add, effects);
            }
            else
            {
                if (!m_retreated)
                {
                    if (pawn == m_pawnInfo.rightArm && m_pawnInfo.rightArm.isAlive)
                    {
                        base.UpdateBunkEffects(pawn, add, effects);
                    }
                    else if (pawn == m_pawnInfo.leftArm && m_pawnInfo.leftArm.isAlive)
                    {
                        base.UpdateBunkEffects(pawn, add, effects);
                    }
                }
            }
        }
    }
}
