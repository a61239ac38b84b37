/*
 * A stacking power-up: each Effect event raises the stage by one, up to 3, and adds this action's
 * power times the stage to the basic ability and the second special ability. Becoming frozen
 * resets the stage to 0. m_effects holds one VFX and sound per stage, so it needs entries 0 to 3.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
    public class FlameGuardFireUp : ActionExecutor {
        [SerializeField] private Cinemachine.CinemachineVirtualCamera m_camera;
        [SerializeField] private EffectSettings[] m_effects;

        int m_currentStage;

        /// <summary>
        /// Usable only below stage 3 and while the owner is not frozen.
        /// </summary>
        public override bool isAvailable {
            get {
                return m_currentStage < 3 && !m_action.owner.info.CheckBunkEffect(BunkEffectType.Freeze);
            }
        }

        public override void Init(BattleAction action) {
            base.Init(action);

            m_currentStage = 0;
            for(int i = 0; i< m_effects.Length; i++) {
                m_effects[i].Initialize();
            }
            // Stage 0's VFX is shown from the start.
            m_effects[0].hitVfx.gameObject.SetActive(true);
        }

        protected override IEnumerator EndAction() {
            yield return base.EndAction();
            if (m_camera != null)
                m_camera.gameObject.SetActive(false);
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Effect": Upgrade(); break;
                default: base.HandleAnimationEvent(key); break;
            }
        }

        void Upgrade() {
            if (m_currentStage == 0) {
                // Subscribing only on the first upgrade keeps Degrade registered once; Degrade
                // unsubscribes when it resets, so the next first upgrade subscribes again.
                m_action.owner.info.OnBunkEffectsChanged += Degrade;
            }

            // The current stage's VFX is hidden before the increment; SetPower then shows the new
            // stage's VFX.
            m_effects[m_currentStage].hitVfx.gameObject.SetActive(false);
            m_currentStage++;

            SetPower();
        }

        void Degrade(IBattlePawn pawn, bool add, System.Collections.Generic.List<BunkEffectModifier> currentBunkEffetcs) {
            // Only an added effect that leaves the owner frozen resets the stage.
            if (add && pawn.info.CheckBunkEffect(BunkEffectType.Freeze)) {
                m_action.owner.info.OnBunkEffectsChanged -= Degrade;
                m_effects[m_currentStage].hitVfx.gameObject.SetActive(false);
                m_currentStage = 0;

                SetPower();
            }
        }

        void SetPower() {
            // Example: power 10 at stage 2 on an ability with base 20 gives 40; stage 0 restores
            // the base power.
            float power = (m_action as AbilityAction).abilityPower;
            AbilityAction basicAbility = m_action.owner.battleActions.basicAbility;
            AbilityAction special2 = m_action.owner.battleActions.specialAbilities[1] as AbilityAction;
            basicAbility.abilityPower = basicAbility.baseAbilityPower + power * m_currentStage;
            special2.abilityPower = special2.baseAbilityPower + power * m_currentStage;

            m_effects[m_currentStage].hitVfx.gameObject.SetActive(true);
            m_effects[m_currentStage].hitVfx.GetComponent<ParticleSystem>().Play();
            // A sound event ID of 0 means no sound for that stage.
            if(m_effects[m_currentStage].sndDamageEventID != 0)
                Fabric.EventManager.Instance.PostEvent(m_effects[m_currentStage].sndDamageEventID, Fabric.EventAction.PlaySound, m_action.owner.go);
        }
    }
}
