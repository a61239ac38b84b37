/*
 * Shows shield particle effects on an orb placed between an anchor and the camera. Init must run
 * first to set the anchor, scale and camera transform that DoUpdate reads. AddEffect instantiates
 * one set of four effects per attack type, caches it in m_availableEffects and adds it to the
 * active shields in m_currentEffects. PlayVFX hides the previous effect, records when the new one
 * ends and shows it a frame later. When that time passes, DoUpdate cycles the idle effect through
 * the active shields, and when none remain it disables the component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ShieldOrbVFX : BaseObject
    {
        private ParticleSystem m_currentEffect;

        /// <summary>
        /// UpdateManager time at which the current effect's main duration runs out.
        /// </summary>
        private float m_overtime;

        private Transform m_camera;
        private Transform m_anchor;
        private List<Effects> m_availableEffects = new List<Effects> (8);
        /// <summary>
        /// Active shields; m_currentEffectIndex selects the one whose idle or impact effect is
        /// shown.
        /// </summary>
        private List<Effects> m_currentEffects = new List<Effects>(3);
        private int m_currentEffectIndex = -1;
        private float m_scale = 1.0f;


        public float scale { set { m_scale = value; } }

        private IEnumerator PlayVFX (ParticleSystem vfx)
        {
            if (m_currentEffect != null)
            {
                m_currentEffect.gameObject.SetActive(false);
            }

            m_currentEffect = vfx;
            // For example, a 2-second effect started at time 10 gives 12. The effect is switched
            // on after a one-frame yield.
            m_overtime = UpdateManager.time + this.m_currentEffect.main.duration;
            yield return null;
            m_currentEffect.gameObject.SetActive(true);
        }

        public void Init(Transform anchor, float scale)
        {
            m_anchor = anchor;
            m_scale = scale;
            m_camera = Singleton<CameraController>.Instance.GetComponent<Camera>().transform;
        }


        public void OnHurt ()
        {
            if (enabled == true && m_currentEffects.Count > m_currentEffectIndex)
            {
                StartCoroutine(PlayVFX(m_currentEffects[m_currentEffectIndex].shieldImpact));
            }
        }

        public void AddEffect (Effects effects)
        {
            // Find the effect by attack type.
            Effects effect = m_availableEffects.Find (a => (a.attackType == effects.attackType));
            // Instances are created once per attack type and reused by later adds. The idle,
            // impact and expired copies start inactive.
            if (effect == null)
            {
                // New effect instance
                GameObject go = GameObject.Instantiate(effects.shieldActive.gameObject, transform);
                ParticleSystem ps0 = go.GetComponent<ParticleSystem>();
                go = GameObject.Instantiate(effects.shieldIdle.gameObject, transform);
                go.SetActive(false);
                ParticleSystem ps1 = go.GetComponent<ParticleSystem>();
                go = GameObject.Instantiate(effects.shieldImpact.gameObject, transform);
                go.SetActive(false);
                ParticleSystem ps2 = go.GetComponent<ParticleSystem>();
                go = GameObject.Instantiate(effects.shieldExpired.gameObject, transform);
                go.SetActive(false);
                ParticleSystem ps3 = go.GetComponent<ParticleSystem>();

                effect = new Effects (effects.attackType, ps0, ps1, ps2, ps3);
                m_availableEffects.Add (effect);
            }

            // Start the opening effect
            StartCoroutine(PlayVFX(effect.shieldActive));

            // Add new effect to the current list
            m_currentEffects.Add (effect);
            // The newest shield becomes current, and enabling the component resumes DoUpdate.
            m_currentEffectIndex = m_currentEffects.Count - 1;
            enabled = true;
        }

        public void RevoveEffect (AttackType type)
        {
            if (m_currentEffects.Count > 0)
            {
                Effects effect = m_currentEffects.Find(a => a.attackType == type);
                if(effect != null)
                {
                    StartCoroutine(PlayVFX(effect.shieldExpired));
                    m_currentEffects.Remove (effect);
                    // Removal resets the cycle to the first remaining shield.
                    m_currentEffectIndex = 0;
                }
            }
        }

        public void RemoveAllEffecfts ()
        {
            if (m_currentEffect != null)
            {
                m_currentEffect.gameObject.SetActive(false);
            }

            // Only the active list is cleared; cached instances remain in m_availableEffects for
            // later adds.
            m_currentEffects.Clear();
            enabled = false;
        }
        
        public override void DoUpdate()
        {
            // Reached once the current effect's time is up, for example after time 12 in the
            // example above.
            if (m_overtime < UpdateManager.time)
            {
                if (m_currentEffects.Count == 0)
                {
                    enabled = false;    // Disable Shiled controller stop processing.
                    return;
                }

                // CYCLE THROUGH EFFECTS
                if (m_currentEffects.Count > 1)
                {
                    // With three shields, an index of 2 wraps to 0, so the idle effects rotate in
                    // order.
                    m_currentEffectIndex++;
                    if (m_currentEffectIndex >= m_currentEffects.Count)
                    {
                        m_currentEffectIndex = 0;
                    }
                }
                StartCoroutine(PlayVFX(m_currentEffects[m_currentEffectIndex].shieldIdle));
            }

            // Update position
            Vector3 dir = (m_camera.position - m_anchor.position).normalized;
            // Places the orb m_scale units from the anchor toward the camera; for example, a scale
            // of 1.5 puts it 1.5 units out.
            transform.position = m_anchor.position + (dir * m_scale);
        }

        /// <summary>
        /// One attack type's four shield phases: active on add, idle while cycling, impact on hurt,
        /// and expired on removal.
        /// </summary>
        [Serializable]
        public class Effects
        {
            public AttackType attackType;
            public ParticleSystem shieldActive;
            public ParticleSystem shieldIdle;
            public ParticleSystem shieldImpact;
            public ParticleSystem shieldExpired;

            public Effects (AttackType at, ParticleSystem active, ParticleSystem idle, ParticleSystem impact, ParticleSystem expired)
            {
                this.attackType = at;
                this.shieldActive = active;
                this.shieldIdle = idle;
                this.shieldImpact = impact;
                this.shieldExpired = expired;
            }
        }
    }
}
