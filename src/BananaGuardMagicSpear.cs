/*
 * Spear ability whose weapon glow and flourish sounds come from per-element effect sets. Init
 * resolves the sound IDs of the fire, ice and electro sets. When the owner isn't charging, Execute
 * switches to the ice set and the Ice attack type. The "Effect" and "StopEffect" animation events
 * start and stop the weapon particles and sounds of whichever set is current. "SwitchCamera"
 * returns the view to the battle camera's default.
 */
using UnityEngine;
using System.Collections;
using System;

namespace Sellaren
{
    namespace SelveNex
    {
        #region Helper Classes

        /// <summary>
        /// Adds a weapon particle system and two flourish sounds to the base hit settings.
        /// </summary>
        [System.Serializable]
        public class MagicSpearEffectSettings : EffectSettings
        {
            public ParticleSystem weaponEffect;
            [SerializeField] string m_sndFlourishEvent;
            [SerializeField] string m_sndFlourishLoopEvent;

            /// <summary>
            /// NonSerialized, so these IDs exist only after Initialize has run.
            /// </summary>
            [NonSerialized]
            [HideInInspector]
            public int sndFlourishEventID;
            [NonSerialized]
            [HideInInspector]
            public int sndFlourishLoopEventID;

            override public void Initialize()
            {
                base.Initialize();

                sndFlourishEventID = Fabric.EventManager.GetIDFromEventName(m_sndFlourishEvent);
                sndFlourishLoopEventID = Fabric.EventManager.GetIDFromEventName(m_sndFlourishLoopEvent);
            }
        }
        #endregion// Helper Classes

        public class BananaGuardMagicSpear : BasicAbility
        {
            [SerializeField] MagicSpearEffectSettings m_fireEffectSettings;
            [SerializeField] MagicSpearEffectSettings m_iceEffectSettings;
            [SerializeField] MagicSpearEffectSettings m_electroEffectSettings;

            /// <summary>
            /// Each set is initialized on its own and skipped when missing. The base Init has
            /// already set up m_effectSettings.
            /// </summary>
            public override void Init(BattleAction action)
            {
                base.Init(action);

                if (m_fireEffectSettings != null)
                {
                    m_fireEffectSettings.Initialize();
                }


                if (m_iceEffectSettings != null)
                {
                    m_iceEffectSettings.Initialize();
                }

                if (m_electroEffectSettings != null)
                {
                    m_electroEffectSettings.Initialize();
                }
            }

            /// <summary>
            /// Not an iterator, so the settings swap happens as soon as Execute is called, before
            /// the base coroutine takes its first step.
            /// </summary>
            protected override IEnumerator Execute()
            {
                if(ability.owner.bsm.isCharging == false)
                {
                    m_currentEffectSettings = m_iceEffectSettings;
                    ability.ChangeAttackTtype(AttackType.Ice, BunkEffectType.All);

                    // The splash follows the ice set's damageVfx, replacing the value Init took
                    // from m_effectSettings.
                    m_vfxID = (int)m_currentEffectSettings.damageVfx;


                }

               
                return base.Execute();

            }

            public override void HandleAnimationEvent(string key)
            {
                switch (key)
                {
                    case "Effect":
                        {
                            // Reads the current set, so the particles and sounds match the element
                            // Execute chose.
                            MagicSpearEffectSettings weaponSettings = m_currentEffectSettings as MagicSpearEffectSettings;

                            weaponSettings.weaponEffect.gameObject.SetActive(true);
                            weaponSettings.weaponEffect.Play();

                            Fabric.EventManager eventManager = Fabric.EventManager.Instance;
                            // A one-shot flourish plus a looping one. "StopEffect" stops only the
                            // loop.
                            eventManager.PostEvent(weaponSettings.sndFlourishEventID, Fabric.EventAction.PlaySound, gameObject);
                            eventManager.PostEvent(weaponSettings.sndFlourishLoopEventID, Fabric.EventAction.PlaySound, gameObject);
                        }
                        break;
                    case "StopEffect":
                        {
                            MagicSpearEffectSettings weaponSettings = m_currentEffectSettings as MagicSpearEffectSettings;

                            weaponSettings.weaponEffect.Stop();
                            weaponSettings.weaponEffect.gameObject.SetActive(false);

                            Fabric.EventManager.Instance.PostEvent(weaponSettings.sndFlourishLoopEventID, Fabric.EventAction.StopSound, gameObject);
                        }
                        break;
                    case "SwitchCamera":
                        SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
                        break;
                    default:
                        base.HandleAnimationEvent(key);
                        break;
                }
            }
        }
    }
}
