/*
 * Plays a light show and heals the player team, driven by animation events. Init hides the
 * coloured lights and the tape and caches the battle main light's components. Execute enables the
 * coloured lights at zero. TurnOffLight dims the main light while the colours rise, then flashes
 * them until the TurnOnLight event stops it. TurnOnLight fades the colours out, restores the main
 * light, waits, and ends the action. Heal applies one randomly chosen item effect to every living
 * team member.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BmoJingleExe : AbilityExecutor {
        [SerializeField] private VFXPool.ObjectType m_vfxType;
        [SerializeField] private GameObject m_tape;
        [SerializeField] private float m_flashSpeed;
        [SerializeField] private Light m_green;
        [SerializeField] private Light m_red;
        [SerializeField] private Light m_blue;
        [SerializeField] private ItemEffectType [] m_listToChooseRandomEffect;
        [SerializeField] private GameObject m_lights;

        [SerializeField] private float m_turnOffLightDuration = 1f;
        [SerializeField] private float m_turnOnLightDuration = 1f;
        [SerializeField] private float m_healingDelay = 3f;
        /// <summary>
        /// x is the coloured lights' base intensity and y their flash peak, so flashing stays
        /// between x and y.
        /// </summary>
        [SerializeField] private Vector2 m_lightsIntensity = new Vector2(1f, 1.5f);
        /// <summary>
        /// Lowest intensity the main light reaches while the coloured lights are on.
        /// </summary>
        [SerializeField] private float m_backgroundIntensity = 0.1f;
        [SerializeField] private int m_healPercentage = 50;
        [SerializeField] private int m_turnItemDuration = 5;

        Light m_mainLight;
        DynamicLightColor m_dynamicLightColor;
        DirectionalLight m_directionalLight;

        public override void Init(BattleAction action) {
            base.Init(action);
            m_lights.SetActive(false);
            m_tape.SetActive(false);

            // The main light components are cached only when the battle has a main light.
            var mainLight = m_battle.mainLight;
            if(mainLight) {
                m_mainLight = mainLight.GetComponent<Light>();
                m_dynamicLightColor = mainLight.GetComponent<DynamicLightColor>();
                m_directionalLight = mainLight.GetComponent<DirectionalLight>();
            }
        }

        protected override IEnumerator Execute() {
            m_action.owner.info.EnableAttackGemVFX(false);
            yield return base.Execute();
            m_lights.SetActive(true);
            // Starting from zero lets TurnOffLight's fade rise from darkness.
            m_red.intensity = 0f;
            m_green.intensity = 0f;
            m_blue.intensity = 0f;
        }

        protected override IEnumerator EndAction() {
            m_action.owner.info.EnableAttackGemVFX(true);
            m_lights.SetActive(false);
            m_action.owner.bsm.EndAction();
            // The callback and the switch to the default camera happen before the one-second wait;
            // this executor's camera is disabled and its animator reset only after it.
            if (ActionCallback != null) {
                ActionCallback();
                SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
            }
            yield return new WaitForSeconds(1f);
            m_camera.gameObject.SetActive(false);
            m_cameraAnimator.Rebind();
            m_cameraAnimator.enabled = false;
        }

        IEnumerator TurnOffLight() {
            // These stay off while this coroutine sets the main light's intensity directly;
            // TurnOnLight enables them again.
            m_dynamicLightColor.enabled = false;
            m_directionalLight.enabled = false;
            float timer = 0f;
            // Phase offsets in radians that keep the three colours from flashing in step.
            float blueFlashOffset = 1.0367256f;
            float greenFlashOffset = 2.0734513f;
            while(timer < m_turnOffLightDuration) {
                timer += UpdateManager.deltaTime;
                // Clamping lets progress reach exactly 1 on the last frame. Example with
                // background 0.1 at progress 0.5: main light = 0.1 + 0.5 * 0.9 = 0.55.
                timer = Mathf.Min(timer, m_turnOffLightDuration);
                float progress = timer / m_turnOffLightDuration;
                float lightsIntensity = progress * m_lightsIntensity.x;
                m_red.intensity = lightsIntensity;
                // At progress 1 green and blue equal the flash loop's values at timer 0, and red
                // equals x, which matches that loop too, so the colours do not jump when flashing
                // starts.
                m_green.intensity = lightsIntensity + (m_lightsIntensity.y - m_lightsIntensity.x) * Mathf.Sin(greenFlashOffset) * progress;
                m_blue.intensity = lightsIntensity + (m_lightsIntensity.y - m_lightsIntensity.x) * Mathf.Sin(blueFlashOffset) * progress;
                m_mainLight.intensity = m_backgroundIntensity + (1f - progress) * (1f - m_backgroundIntensity);
                yield return null;
            }

            timer = 0f;

            // Never exits by itself; the TurnOnLight event stops it through StopAllCoroutines.
            // With the default range (1, 1.5) each colour moves between 1 and 1.5.
            while(true) {
                timer += UpdateManager.deltaTime * m_flashSpeed;
                m_red.intensity = m_lightsIntensity.x + Mathf.Abs(Mathf.Sin(timer)) * (m_lightsIntensity.y - m_lightsIntensity.x);
                m_green.intensity = m_lightsIntensity.x + Mathf.Abs(Mathf.Sin(timer + greenFlashOffset)) * (m_lightsIntensity.y - m_lightsIntensity.x);
                m_blue.intensity = m_lightsIntensity.x + Mathf.Abs(Mathf.Sin(timer + blueFlashOffset)) * (m_lightsIntensity.y - m_lightsIntensity.x) ;
                yield return null;
            }
        }

        IEnumerator TurnOnLight() {
            // Counts down, so progress runs from 1 to 0: each colour fades from its captured
            // intensity to zero while the main light rises from the background level back to 1.
            float timer = m_turnOnLightDuration;
            float redIntensity = m_red.intensity;
            float greenIntensity = m_green.intensity;
            float blueIntensity = m_blue.intensity;
            while(timer > 0f) {
                timer -= UpdateManager.deltaTime;
                timer = Mathf.Max(timer, 0f);
                float progress = timer / m_turnOnLightDuration;
                m_red.intensity = progress * redIntensity;
                m_green.intensity = progress * greenIntensity;
                m_blue.intensity = progress * blueIntensity;
                m_mainLight.intensity = m_backgroundIntensity + (1f - progress) * (1f - m_backgroundIntensity);
                yield return null;
            }
            m_dynamicLightColor.enabled = true;
            m_directionalLight.enabled = true;
            yield return new WaitForSeconds(m_healingDelay);

            // Ending the action here means the whole sequence ends only after the TurnOnLight
            // event and the healing delay.
            StartCoroutine(EndAction());
        }

        IEnumerator EnableTape() {
            m_tape.SetActive(true);
            m_tape.transform.localScale = Vector3.zero;
            float timer = 0f;
            // Scales the tape from 0 to 1 over 0.1 seconds, since scale is timer * 10.
            while(timer < 0.1f) {
                timer += UpdateManager.deltaTime;
                timer = Mathf.Min(timer, 0.1f);
                float scale = timer * 10f;
                m_tape.transform.localScale = new Vector3(scale, scale, scale);
                yield return null;
            }
        }

        public override void HandleAnimationEvent(string key) {
            switch (key) {
                case "Heal": {
                    Heal();
                    break;
                }
                case "EnableTape": {
                    StartCoroutine(EnableTape());
                    break;
                }
                case "DisableTape": {
                    m_tape.SetActive(false);
                    break;
                }
                case "TurnOffLight": {
                    StartCoroutine(TurnOffLight());
                    break;
                }
                case "TurnOnLight": {
                    // Stops the endless flash loop in TurnOffLight, along with any tape scaling
                    // still running, before the fade back starts.
                    StopAllCoroutines();
                    StartCoroutine(TurnOnLight());
                    break;
                }
                default: { base.HandleAnimationEvent(key);  break;  }
            }
        }

        void Heal() {
            // One effect is picked per call, so every living member gets the same item effect.
            var index = SelveNexGame.ATInstance.random.Range(0, m_listToChooseRandomEffect.Length);
            var team = SelveNexGame.ATInstance.battleController.playerTeam;
            for (int i = 0, length = team.Count; i < length; i++) {
                if(team[i].isAlive) {
                    team[i].info.TryHeal(ability.owner,m_healPercentage,false,false);
                    // All bunk effects are cleared before the item effect is applied.
                    team[i].info.RemoveBunkEffects(BunkEffectType.All);
                    team[i].info.ApplyItemEffect(ability.owner, m_listToChooseRandomEffect[index],m_turnItemDuration,0, BunkEffectType.All, AttackType.None);

                    if(m_vfxType != VFXPool.ObjectType.None)
                    {
                        var vfxIndex = (int) m_vfxType;	
                        // The VFX appears at half the pawn's height above its position.
                        var vfxPos = team[i].pos + 0.5f * team[i].info.height * Vector3.up;
                        var vfx = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(vfxIndex, vfxPos, false);
                        vfx.PlayVFX(vfxIndex);					
                    }    
                }
            }
        }
    }
}
