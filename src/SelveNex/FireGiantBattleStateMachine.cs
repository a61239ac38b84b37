/*
 * FireGiantBattleStateMachine adds a three-stage posture driven by the float given to SwitchState:
 * zero or less is Front, up to 0.5 is BackClosed, and above 0.5 is BackOpen. Either back posture
 * removes Boggled and blocks it, slows the pawn and stops shield creation. BackOpen also sets the
 * owner's damage multiplier and plays an explosion whenever the giant is hurt. After each action,
 * the enemy's action points are reset to 5.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class FireGiantBattleStateMachine : BattleStateMachine
    {
        public enum FireGiantSates
        {
            Front,
            BackClosed,
            BackOpen,
        }

        [SerializeField] private float m_damageMultiplier = 10f;
        [SerializeField] private ATVFXObject m_buttFlapExplosion;

        [SerializeField] private GameObject m_neckDeathVfx;
        [SerializeField] private GameObject m_bodyDeathVFfx;

        private AIPawnInfo m_info;
        private FireGiantSates m_currenFireGianttState;
        public FireGiantSates currentFireGiantState { get { return m_currenFireGianttState; } }
        private int m_stateID = Animator.StringToHash("State");
        private int m_boggledID = Animator.StringToHash("Boggled");
        protected override void Awake()
        {
            base.Awake();
            m_info = GetComponent<AIPawnInfo>();
        }

        public override void EndAction()
        {
            base.EndAction();
            // Set after the base call, so every finished action leaves the enemy with 5 action
            // points.
            m_battleController.enemyActionPoints = 5;
        }

        public void SwitchState(float newState)
        {
            // E.g. 0.3 gives a slowed BackClosed posture with a multiplier of 1, 0.8 gives
            // BackOpen with m_damageMultiplier (10 by default), and 0 returns to Front and lifts
            // the immunity.
            if (newState > 0f)
            {
                m_owner.info.RemoveBunkEffects(BunkEffectType.Boggled);
                m_owner.info.AddImunity(BunkEffectType.Boggled);
                m_owner.info.slowDown = true;
            }
            else
            {
                m_owner.info.slowDown = false;
            }
            if (newState > 0.5f)
            {
                m_currenFireGianttState = FireGiantSates.BackOpen;
                m_owner.info.damageMultiplier = m_damageMultiplier;
            }
            else if (newState > 0f)
            {
                m_owner.info.damageMultiplier = 1f;
                m_currenFireGianttState = FireGiantSates.BackClosed;
            }
            else
            {
                m_owner.info.damageMultiplier = 1f;
                m_currenFireGianttState = FireGiantSates.Front;
                m_owner.info.RemoveImunity(BunkEffectType.Boggled);
            }
			// Shields can be created only in the Front posture.
			m_info.canCreateShields = !(newState > 0f);
            // The raw value is also passed to the animator, so values between the thresholds still
            // blend the animation.
            m_animator.SetFloat(m_stateID, newState);
        }

        public override void UpdateBunkEffects(IBattlePawn pawn, bool add, List<BunkEffectModifier> effects)
        {
            base.UpdateBunkEffects(pawn, add, effects);
            // A separate float set to 1 or 0 from the event pawn's Boggled effect, alongside the
            // base bunk-effect integer.
            float b = pawn.info.CheckBunkEffect(BunkEffectType.Boggled) ? 1f : 0f;
            m_animator.SetFloat(m_boggledID, b);
        }

        protected override void HandleDamage(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            base.HandleDamage(instigator, pawn, damage, damageType);
            if (m_currenFireGianttState == FireGiantSates.BackOpen)
            {
                // Runs after the base handler, so the flinch is set before the explosion plays.
                m_buttFlapExplosion.PlayVFX(-1);
            }
        }

        private void PlayNeckDeathVFX()
        {
            m_neckDeathVfx.SetActive(true);
        }

        private void PlayBodyDeathVFX()
        {
            m_bodyDeathVFfx.SetActive(true);
        }
    }
}
