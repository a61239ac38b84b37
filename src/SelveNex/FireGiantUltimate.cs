/*
 * Runs a three-cast charged beam: the first two casts only light the middle and then the top
 * lights through animation events, and the third fires a beam that damages the player positions.
 * m_currentStage carries the charge between casts. EndAction advances it and feeds the Charged
 * animator value, PreSelectAction picks the action once the stage reaches 2, and Degrade resets it
 * and fades the lights. Animation events drive the timing: StartBeam and EndBeam gate the beam
 * loops in Execute, and Hurt starts the coroutine that walks the positions.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
    public class FireGiantUltimate : AbilityExecutor
    {
        [SerializeField]
        private SkinnedMeshRenderer m_middleLights;
        [SerializeField]
        private SkinnedMeshRenderer m_topLights;
        [SerializeField]
        private float m_beamScale = 0.5f;
        [SerializeField]
        private ParticleSystem m_muzzleFlash;
        [SerializeField]
        private GameObject m_beam;
        [SerializeField]
        private ParticleSystem m_impactPrefab;
        [SerializeField]
        private float m_hurtDelay = 0.01f;
        [SerializeField]
        private float m_lightUpDuration = 1f;
        [SerializeField]
        private float m_lightOffDuration = 0.5f;
        [SerializeField]
        private float m_beamOffDuration = 0.5f;
        [SerializeField]
        private Material m_beamMaterial;
        [SerializeField]
        private Material m_beamExtMaterial;

        /// <summary>
        /// 0 and 1 are charging casts and 2 is the firing cast; Degrade sets -1 so that the next
        /// EndAction brings it back to 0.
        /// </summary>
        private int m_currentStage;
        /// <summary>
        /// Index into playerBattlePositions for the next Hurt step, counting down from 3; it is
        /// reset to 3 in Init and on every firing cast.
        /// </summary>
        private int m_positionCounter;
        /// <summary>
        /// Set and cleared by the StartBeam and EndBeam animation events; Execute polls it to know
        /// when to open and close the beam.
        /// </summary>
        private bool m_showBeam;

        private ParticleSystem m_impact;

        public override bool isAvailable
        {
            get
            {
                return !m_action.owner.info.CheckBunkEffect(BunkEffectType.Boggled);
            }
        }

        public override void Init(BattleAction action)
        {
            base.Init(action);

            // Starts with both light sets dark, both beam materials fully opaque and the stage at
            // 0.
            m_middleLights.material.SetFloat("_EmissiveControl", 0f);
            m_topLights.material.SetFloat("_EmissiveControl", 0f);
            m_beamMaterial.SetFloat("_OpacityControl", 1f);
            m_beamExtMaterial.SetFloat("_OpacityControl", 1f);
            m_currentStage = 0;
            m_positionCounter = 3;
            m_muzzleFlash.gameObject.SetActive(false);
            m_beam.SetActive(false);
        }

        /// <summary>
        /// Returns true only at stage 2, the cast that actually fires the beam.
        /// </summary>
        public override bool PreSelectAction()
        {
            return m_currentStage == 2;
        }

        public override void HandleAnimationEvent(string key)
        {
            switch (key)
            {
                case "Upgrade":
                    Upgrade();
                    break;
                case "Degrade":
                    Degrade();
                    break;
                case "StartBeam":
                    m_showBeam = true;
                    break;
                case "EndBeam":
                    m_showBeam = false;
                    break;
                case "Hurt":
                    StartCoroutine(Hurt());
                    break;
                default:
                    base.HandleAnimationEvent(key);
                    break;
            }
        }

        IEnumerator Hurt()
        {
            // Post-decrement visits indices 3, 2, 1 and 0, then stops once the counter reaches -1.
            // Empty or dead positions are skipped but still wait m_hurtDelay, so every step takes
            // the same time.
            while (m_positionCounter >= 0)
            {
                BattlePosition position = m_battle.playerBattlePositions[m_positionCounter--];
                if (!position.isEmpty && position.pawn.isAlive)
                {
                    Hurt(position.pawn);
                }
                yield return new WaitForSeconds(m_hurtDelay);
            }
        }

        protected override IEnumerator Execute()
        {
            yield return base.Execute();

            // doesn't show beam and damage for the first 2 cast

            if (m_currentStage == 2)
            {
                // A fresh impact effect is spawned for each firing cast and destroyed at the end;
                // it stays hidden until the linecast hits something.
                m_impact = GameObject.Instantiate(m_impactPrefab).GetComponent<ParticleSystem>();
                m_impact.gameObject.SetActive(false);
                m_positionCounter = 3;
                m_showBeam = false;

                // Waits frame by frame for the StartBeam animation event before showing anything.
                while (!m_showBeam)
                {
                    yield return null;
                }

                // enable muzzle flash
                m_muzzleFlash.gameObject.SetActive(true);
                m_beam.SetActive(true);

                float timer = 0f;
                // Scale grows at twice the frame time, so with m_beamScale 0.5 the growth takes
                // about 0.25 seconds. It can overshoot the target by up to one frame's step, and
                // if EndBeam arrives during growth the linecast loop below is skipped.
                while (timer < m_beamScale)
                {
                    timer += UpdateManager.deltaTime * 2f;
                    m_beam.transform.localScale = new Vector3(timer, timer, timer);
                    yield return null;
                }

                // need to sync with the animation event
                while (m_showBeam)
                {
                    // do effect
                    RaycastHit hitInfo;
                    // Casts 1000 units along the beam's negative right axis each frame. On a hit,
                    // the impact moves to the hit point and takes the hit object's rotation;
                    // otherwise it is hidden.
                    if (Physics.Linecast(m_beam.transform.position, (m_beam.transform.position - m_beam.transform.right * 1000f), out hitInfo))
                    {
                        m_impact.gameObject.SetActive(true);
                        m_impact.transform.position = hitInfo.point;
                        m_impact.transform.rotation = hitInfo.transform.rotation;
                    }
                    else
                    {
                        m_impact.gameObject.SetActive(false);
                    }
                    yield return null;
                }

                // beam off
                timer = m_beamOffDuration;

                // Fades the main beam opacity from 1 toward 0 over m_beamOffDuration, clamped at 0
                // on the last frame.
                while (timer > 0f)
                {
                    timer -= UpdateManager.deltaTime;
                    float progress = Mathf.Max((timer / m_beamOffDuration), 0f);
                    m_beamMaterial.SetFloat("_OpacityControl", progress);
                    m_beamExtMaterial.SetFloat("_OpacityControl", 1f);

                    yield return null;
                }

                m_muzzleFlash.gameObject.SetActive(false);
                m_beam.SetActive(false);
                m_impact.gameObject.SetActive(false);
                Destroy(m_impact.gameObject);
            }
        }

        private void Upgrade()
        {
            switch (m_currentStage)
            {
                case 0:
                    StartCoroutine(LightUp(m_middleLights.material));
                    break;
                case 1:
                    StartCoroutine(LightUp(m_topLights.material));
                    break;
            }
        }

        protected override IEnumerator EndAction()
        {
            if (ActionCallback != null)
            {
                // Pre-increment: a stage of 1 becomes 2 and sets Charged to 1, and any other
                // result sets it to 0. The stage only advances when a callback is present.
                float currentAnimationState = (++m_currentStage == 2 ? 1f : 0f);
                m_action.owner.bsm.animator.SetFloat(m_chargedID, currentAnimationState);
            }
            
            yield return base.EndAction();
        }

        IEnumerator LightUp(Material material)
        {
            float timer = 0f;
            while (timer < m_lightUpDuration)
            {
                timer += UpdateManager.deltaTime;
                float progress = Mathf.Min((timer / m_lightUpDuration), 1f);
                material.SetFloat("_EmissiveControl", progress);
                yield return null;
            }
        }

        IEnumerator LightOff()
        {
            float timer = m_lightOffDuration;

            while (timer > 0f)
            {
                timer -= UpdateManager.deltaTime;
                float progress = Mathf.Max((timer / m_lightUpDuration), 0f);
                m_middleLights.material.SetFloat("_EmissiveControl", progress);
                m_topLights.material.SetFloat("_EmissiveControl", progress);
                yield return null;
            }
        }

        /// <summary>
        /// Starts the fade of both light sets and sets the stage to -1, so the following EndAction
        /// increment lands on 0 and charging begins again.
        /// </summary>
        private void Degrade()
        {
            StartCoroutine(LightOff());
            m_currentStage = -1;
        }

        /// <summary>
        /// Hash of the Charged animator parameter, computed once so EndAction can pass an int
        /// instead of the name.
        /// </summary>
        private int m_chargedID = Animator.StringToHash("Charged");
    }
}
