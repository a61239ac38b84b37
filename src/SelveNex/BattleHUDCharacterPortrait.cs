/*
 * Shows one hero during battle: a portrait face chosen through PortraitIcons, a health indicator,
 * stat modifier icons, bunk effect slots and a fill bar for the ultimate ability that drives
 * Animator triggers. SetBattlePawnForHealthIndicator must assign the pawn before StartBattle,
 * which subscribes to the pawn's hurt, heal and bunk-effect events; EndBattle removes those
 * handlers. Status changes go through ChangeCharacterPortrait, which remembers the last lasting
 * status so that a hit face can revert after m_hitDuration seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class BattleHUDCharacterPortrait : MonoBehaviour
    {
        [SerializeField]
        HealthIndicatorHUD m_healthIndicator = null;
        [SerializeField]
        Image m_characterIcon = null;
        [SerializeField]
        Image m_characterIconBG = null;
        [SerializeField]
        Image m_ultimateBarImage = null;
        /// <summary>
        /// Slot i shows the i-th active bunk effect; effects beyond the number of slots are not
        /// displayed.
        /// </summary>
        [SerializeField]
        Image[] m_bunkEffectSlots = null;


        /// <summary>
        /// Seconds the HIT face stays before it reverts.
        /// </summary>
        [SerializeField]
        float m_hitDuration = 1.0f;

        /// <summary>
        /// True between ActivateUltimate and EndUltimate, which keeps the activation from repeating
        /// while progress stays at or above 1.
        /// </summary>
        bool m_ultimateActive = false;
        int m_heroUltimateID = Animator.StringToHash("HeroUltimate");
        int m_heroUltimateExecuteID = Animator.StringToHash("HeroUltimateExecute");

        public HealthIndicatorHUD HealthIndicator { get { return m_healthIndicator; } set { m_healthIndicator = value; } }
        public Image CharacterIcon { get { return m_characterIcon; } set { m_characterIcon = value; } }
        public Image UltimateBarImage { get { return m_ultimateBarImage; } set { m_ultimateBarImage = value; } }

        ATPlayerPawn.PlayerType m_playerType;
        PortraitIcons.PortraitIconTypes m_status = PortraitIcons.PortraitIconTypes.NONE;
        /// <summary>
        /// The status to go back to after a hit. StartBattle sets it to IDLE, and afterwards it
        /// only takes statuses other than NONE and HIT.
        /// </summary>
        PortraitIcons.PortraitIconTypes m_prevStatus;

        IBattlePawn m_owner = null;

        public IBattlePawn Pawn { get { return m_owner; } }

        StatIconsController m_statModifiersController = null;
        Animator m_animator = null;

        private void Awake()
        {
            m_statModifiersController = GetComponent<StatIconsController>();
            m_animator = GetComponent<Animator>();
            // Starts hidden; the owning list switches it on and off.
            gameObject.SetActive(false);
        }


        public void SetBattlePawnForHealthIndicator(ATPlayerPawn.PlayerType playerType, IBattlePawn owner)
        {
            m_playerType = playerType;
            m_owner = owner;
            m_healthIndicator.SetBattlePawn(m_owner);
        }

        public void ChangeCharacterPortrait(PortraitIcons.PortraitIconTypes status)
        {
            // NONE and HIT are not remembered. So IDLE, then HIT, then HIT still returns to IDLE,
            // and a hit during the ultimate returns to ULTIMATE.
            if (m_status != PortraitIcons.PortraitIconTypes.NONE && m_status != PortraitIcons.PortraitIconTypes.HIT)
            {
                m_prevStatus = m_status;
            }
            m_status = status;
            Singleton<InGameUI>.Instance.BattleHUD.SetCharacterPortrait(m_playerType, m_status, m_characterIcon, m_characterIconBG);
        }

        public void StartBattle()
        {
            m_owner.OnHurt += OnHurt;
            m_owner.OnHeal += OnHeal;
            m_owner.info.OnBunkEffectsChanged += UpdateBunkEffects;

            m_healthIndicator.StartBattle();
            m_statModifiersController.StartBattle(m_owner);
            // The status is reset before InitializeUltimateAbility, which may switch it to
            // ULTIMATE; the final call then redraws whatever status resulted.
            m_prevStatus = m_status = PortraitIcons.PortraitIconTypes.IDLE;
            m_ultimateActive = false;
            InitializeUltimateAbility(m_owner.info.superAbilityProgress);

            ChangeCharacterPortrait(m_status);
        }

        public void EndBattle()
        {
            // The null checks let EndBattle run on a portrait that never got a pawn, since the
            // list calls it for every slot.
            if (m_owner != null)
            {
                m_owner.OnHurt -= OnHurt;
                m_owner.OnHeal -= OnHeal;

                if (m_owner.info != null)
                {
                    m_owner.info.OnBunkEffectsChanged -= UpdateBunkEffects;
                }
            }

            m_healthIndicator.EndBattle();
            m_statModifiersController.EndBattle();
        }

        void OnHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            // Health is floored, so 0.6 counts as 0 and a finishing blow shows no hit face.
            int currentHealth = Mathf.FloorToInt(m_owner.info.currentHealth);
            if (currentHealth > 0)
            {
                ChangeCharacterPortrait(PortraitIcons.PortraitIconTypes.HIT);
                // Each hit starts its own revert coroutine.
                StartCoroutine(ReturnToPrevStatusAfterHit());
            }
        }

        void OnHeal(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive)
        {
              
        }

        IEnumerator ReturnToPrevStatusAfterHit()
        {
            yield return new WaitForSeconds(m_hitDuration);
            ChangeCharacterPortrait(m_prevStatus);
        }

        public void UpdateUltimateAbility(float superAbilityProgress)
        {
            // Work happens only when the fill actually changes. Reaching 1 starts the ultimate
            // once. While it is active, only a value of exactly 0 ends it, so a partial drain
            // keeps the ultimate face.
            if (m_ultimateBarImage && !Mathf.Approximately(m_ultimateBarImage.fillAmount, superAbilityProgress))
            {
                m_ultimateBarImage.fillAmount = superAbilityProgress;
                if (superAbilityProgress >= 1.0f && !m_ultimateActive)
                {
                    //start super ability flash
                    ActivateUltimate();
                }

                if (m_ultimateActive && superAbilityProgress == 0.0f)
                {
                    EndUltimate();
                }
            }
        }

        void InitializeUltimateAbility(float superAbilityProgress)
        {
            if (m_ultimateBarImage)
            {
                m_ultimateBarImage.fillAmount = superAbilityProgress;
                if (superAbilityProgress >= 1.0f)
                {
                    //start super ability flash
                    ActivateUltimate();
                }
            }
        }

        /// <summary>
        /// Walks the slots from last to first, and slot ii is shown when the list holds more than
        /// ii effects. With three slots and two effects, slot 2 is hidden and slots 0 and 1 get the
        /// icons of effects 0 and 1.
        /// </summary>
        void UpdateBunkEffects(IBattlePawn pawn, bool add, List<BunkEffectModifier> bunkEffects)
        {
            for (int ii = m_bunkEffectSlots.Length - 1; ii >= 0; ii--)
            {
                if (bunkEffects.Count >= ii + 1)
                {
                    m_bunkEffectSlots[ii].gameObject.SetActive(true);
                    m_bunkEffectSlots[ii].sprite = Singleton<InGameUI>.Instance.BattleHUD.GetBunkEffectIcon(bunkEffects[ii].bunkEffectType);
                    continue;
                }
                m_bunkEffectSlots[ii].gameObject.SetActive(false);
            }
        }

        private void ActivateUltimate()
        {
            // The flag is set before the status change so that later progress updates do not
            // retrigger the activation.
            m_ultimateActive = true;
            ChangeCharacterPortrait(PortraitIcons.PortraitIconTypes.ULTIMATE);
            m_animator.SetTrigger(m_heroUltimateID);
        }

        private void EndUltimate()
        {
            m_ultimateActive = false;
            ChangeCharacterPortrait(PortraitIcons.PortraitIconTypes.IDLE);
            m_animator.SetTrigger(m_heroUltimateExecuteID);
        }
    }
}
