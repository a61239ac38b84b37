/*
 * Runs an ability's effects in battle. Init turns sound event names into IDs. ExecuteAction plays
 * the execute sound when the action starts. The animation events "Dodge" and "Hurt" make each
 * current target try to dodge or take the ability's damage, with hit VFX and a damage sound.
 * EffectSettings holds the configured hit visuals and sound, and subclasses may swap a different
 * set into m_currentEffectSettings before a hit. m_vfxID names the pooled splash that Hurt spawns,
 * and SwitchVFX can change it by attack type. EndAction hides the ability camera and resets its
 * animator once the base ending has finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Cinemachine;

namespace Sellaren
{
 
    namespace SelveNex
    {

        #region Helper Classes
        /// <summary>
        /// Inspector-set hit visuals and damage sound. Call Initialize before reading
        /// sndDamageEventID, because the serialized event name is only turned into an ID there.
        /// </summary>
        [System.Serializable]
        public class EffectSettings
        {
            public VFXPool.ObjectType damageVfx;
            public ATVFXObject hitVfx;
            [SerializeField] string m_sndDamageEvent;

            /// <summary>
            /// Filled by Initialize, not by the inspector. Hurt skips the damage sound while this
            /// ID is 0.
            /// </summary>
            [HideInInspector]
            public int sndDamageEventID;

            public virtual void Initialize()
            {
                sndDamageEventID = Fabric.EventManager.GetIDFromEventName(m_sndDamageEvent);
            }
        }
        #endregion// Helper Classes

        public class AbilityExecutor : ActionExecutor
        {
            [SerializeField] protected CinemachineVirtualCamera m_camera;
            [SerializeField] protected Animator m_cameraAnimator;
            /// <summary>
            /// Base effect set. Hurt always takes hitVfx from here, but takes the damage sound from
            /// m_currentEffectSettings.
            /// </summary>
            [SerializeField] protected EffectSettings m_effectSettings;

            [SerializeField] string m_sndExecuteAbility;
            /// <summary>
            /// Resolved from m_sndExecuteAbility in Init. ExecuteAction posts the sound only when
            /// this ID is not 0.
            /// </summary>
            [HideInInspector][SerializeField] int m_sndExecuteAbilityEventID;

            /// <summary>
            /// Set in Init by casting the action. It stays null when the action is not an
            /// AbilityAction.
            /// </summary>
            [UnityEngine.Serialization.FormerlySerializedAs("m_ability")]
            internal AbilityAction ability;

            /// <summary>
            /// Exposed through useSpecailCamera. BananaGuardAngrySwipe sets it before the base
            /// ExecuteAction runs.
            /// </summary>
            protected bool m_useSpecialCamera;

            /// <summary>
            /// The set Hurt reads the damage sound ID from. Init points it at m_effectSettings, and
            /// BananaGuardMagicSpear swaps in its ice set.
            /// </summary>
            protected EffectSettings m_currentEffectSettings;

            /// <summary>
            /// Pool index of the splash spawned on each hit. A value of -1 means no splash, because
            /// Hurt only spawns one when the index is 0 or more.
            /// </summary>
            protected int m_vfxID = -1;

            /// <summary>
            /// Virtual so that an ability can choose among cameras. BananaGuardAngrySwipe returns
            /// its charging camera on the charge turn.
            /// </summary>
            public virtual CinemachineVirtualCamera abilityCamera
            {
                get { return m_camera; }
            }

            public Animator abilityCameraAnimator
            {
                get { return m_cameraAnimator; }
            }

            public bool useSpecailCamera
            {
                get{ return m_useSpecialCamera; }
            }


            public override void Init(BattleAction action)
            {
                base.Init(action);

                m_sndExecuteAbilityEventID = Fabric.EventManager.GetIDFromEventName(m_sndExecuteAbility);

                if (m_effectSettings != null)
                {
                    m_effectSettings.Initialize();
                }

                ability = action as AbilityAction;

                // A damageVfx of None leaves m_vfxID at its current value (-1 on a fresh
                // executor), so Hurt spawns no pooled splash.
                if (m_effectSettings.damageVfx != VFXPool.ObjectType.None)
                {
                    m_vfxID = (int)m_effectSettings.damageVfx;
                }

                m_currentEffectSettings = m_effectSettings;
            }

            /// <summary>
            /// Points the pooled splash at the hit effect for an attack type. A type without a
            /// case, such as None, leaves m_vfxID as it was.
            /// </summary>
            public void SwitchVFX(AttackType attackType)
            {
                switch (attackType)
                {
                    case AttackType.Physical:
                        m_vfxID = (int)VFXPool.ObjectType.BasicHit;
                        break;
                    case AttackType.Ice:
                        m_vfxID = (int)VFXPool.ObjectType.IceHit;
                        break;
                    case AttackType.Flames:
                        m_vfxID = (int)VFXPool.ObjectType.FireHit;
                        break;
                    case AttackType.Electro:
                        m_vfxID = (int)VFXPool.ObjectType.ElectroHit;
                        break;
                    case AttackType.Speedy:
                        m_vfxID = (int)VFXPool.ObjectType.SwiftHit;
                        break;
                    case AttackType.Righteousness:
                        m_vfxID = (int)VFXPool.ObjectType.RighteousnessHit;
                        break;
                    case AttackType.Jinx:
                        m_vfxID = (int)VFXPool.ObjectType.JinxHit;
                        break;
                }
            }


            public override void ExecuteAction(EndActionCallBack endAction)
            {
                base.ExecuteAction(endAction);

                if (m_sndExecuteAbilityEventID != 0)
                {
                    Fabric.EventManager.Instance.PostEvent(m_sndExecuteAbilityEventID, Fabric.EventAction.PlaySound, gameObject);
                }
            }

            protected override IEnumerator EndAction()
            {
                // Waits for the base ending to finish before the camera is torn down.
                yield return base.EndAction();

                if(m_camera != null)
                {
                    m_camera.gameObject.SetActive(false);

                    if (m_cameraAnimator != null)
                    {
                        // Rebind returns the animator to its default state, so the next activation
                        // plays the camera animation from the beginning. The animator is then
                        // disabled until it is needed again.
                        m_cameraAnimator.Rebind();
                        m_cameraAnimator.enabled = false;
                    }
                }
            }

            /// <summary>
            /// Lets a living pawn try to dodge this ability; dead pawns never dodge. The result is
            /// returned, but the "Dodge" animation event ignores it.
            /// </summary>
            protected bool Dodge(IBattlePawn pawn)
            {
                bool dodged = false;

                if (pawn.isAlive == true)
                {
                    dodged = pawn.info.TryDodge(ability);
                }

                return dodged;
            }

            /// <summary>
            /// Applies the ability's damage to a living pawn. When TryHurt reports any damage type
            /// other than None, it plays the hit feedback. Returns true only when damage landed and
            /// the pawn is still alive afterwards, so a killing blow returns false.
            /// </summary>
            protected virtual bool Hurt(IBattlePawn pawn)
            {
                bool hurtSuccessfull = false;

                if (pawn.isAlive == true)
                {
                    DamageType hurt = pawn.info.TryHurt(ability);

                    hurtSuccessfull = (hurt != DamageType.None);

                    if (hurtSuccessfull == true)
                    {
                        Vector3 hitPos = pawn.pos;

                        // When the pawn's battle position has a decoy, the decoy flinches and the
                        // splash moves to the decoy's position instead of the pawn's.
                        if (pawn.battlePosition.decoy != null)
                        {
                            pawn.battlePosition.decoy.Flich();

                            hitPos = pawn.battlePosition.decoy.transform.position;
                        }

                        if (m_vfxID >= 0)
                        {
                            ATVFXObject splashVfx = Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, hitPos) as ATVFXObject;
                            splashVfx.PlayVFX(m_vfxID);
                        }

                        // hitVfx comes from m_effectSettings even when m_currentEffectSettings has
                        // been swapped for another set.
                        if (m_effectSettings.hitVfx != null)
                        {
                            m_effectSettings.hitVfx.PlayVFX(-1);
                        }

                        if (m_currentEffectSettings.sndDamageEventID != 0)
                        {
                            Fabric.EventManager.Instance.PostEvent(m_currentEffectSettings.sndDamageEventID, Fabric.EventAction.PlaySound, pawn.go);
                        }
                    }
                }

                return hurtSuccessfull && pawn.isAlive;
            }

            /// <summary>
            /// Animation events set the hit timing. Each "Dodge" or "Hurt" key acts on every
            /// current target in list order, and any other key goes to the base executor.
            /// </summary>
            public override void HandleAnimationEvent(string key)
            {
               switch (key)
	            {
                    case "Dodge":
                        for(int i = 0; i < currentTargets.Count; i++)
                        {
                            Dodge(currentTargets[i]);
                        }
                        break;
                    case "Hurt":
                        for (int i = 0; i < currentTargets.Count; i++)
                        {
                            Hurt(currentTargets[i]);
                        }
                        break;
                    default:
                        base.HandleAnimationEvent(key);
                        break;
        	    }
            }
        }
    }
}
