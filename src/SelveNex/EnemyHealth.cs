/*
 * Floating health bar for one battle pawn. StartBattle detaches the bar from its parent, reads max
 * health and the current health fraction, and subscribes to hurt, heal, bunk effect, battle state
 * and target selection events. Each DoUpdate places the bar above the pawn facing the camera and
 * eases the displayed fraction toward the target set by OnHurt or OnHeal. When a hit leaves the
 * pawn dead without AntiSkronk, DisableHealthBar unsubscribes and asks BattleHUD to remove the bar
 * one second later. Once the result screen is entered, DoUpdate does nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Sellaren.SelveNex
{
    public class EnemyHealth : BaseObject
    {
        [SerializeField]
        private Image m_bar;
        [SerializeField]
        private TextMeshProUGUI m_healthText;
        [SerializeField]
        private TextMeshProUGUI m_levelText;
        [SerializeField]
        private Image[] m_bunkEffectSlots;
        [SerializeField]
        private StatIconsController m_statModifiersController;
        [SerializeField]
        private Animator m_animator;
        [SerializeField]
        private Color[] m_levelColors;
        [SerializeField]
        private Image m_levelImage;

        /// <summary>
        /// Set by StartBattle, and nearly every other member reads it, so StartBattle must run
        /// first.
        /// </summary>
        private IBattlePawn m_owner;
        private Transform m_camera;
        /// <summary>
        /// Displayed and target health as fractions of max health, on the same 0 to 1 scale as the
        /// bar's fillAmount.
        /// </summary>
        private float m_currentHealth;
        private float m_targetHealth;
        /// <summary>
        /// Only one of these drives DoUpdate at a time, and the hit branch is checked first.
        /// </summary>
        private bool m_heal;
        private bool m_hit;
        private int m_maxHealth;
        private BattleController m_battleController;
        private bool m_enteredResultScreen;

        private int m_healID = Animator.StringToHash("Heal");
        private int m_hitID = Animator.StringToHash("Hit");
        private int m_knockedOutID = Animator.StringToHash("KnockedOut");
        private int m_highlightedID = Animator.StringToHash("Highlighted");
        /// <summary>
        /// Rate in fraction per second, set to the full gap on each change, so a drain or fill
        /// takes about one second whatever its size.
        /// </summary>
        private float m_updateSpeed = 1f;

        public IBattlePawn owner { get { return m_owner; } }

        #region MonoBehaviour
        protected override void Awake()
        {
            base.Awake();
            m_camera = Singleton<CameraController>.Instance.transform;
        }
        #endregion

        #region Public
        public void StartBattle(IBattlePawn owner)
        {
            gameObject.SetActive(true);
            m_owner = owner;
            m_owner.OnHurt += OnHurt;
            m_owner.OnHeal += OnHeal;
            m_owner.info.OnBunkEffectsChanged += UpdateBunkEffects;

            // Detaching with worldPositionStays false keeps these local values as world values,
            // and DoUpdate then positions the bar in world space.
            transform.localScale = new Vector3(m_owner.info.healthBarSize, m_owner.info.healthBarSize, 1.0f);
            transform.SetParent(null, false);

            // Whole max health for the right side of the text; the left side is computed from the
            // unrounded maxHealth.
            m_maxHealth = Mathf.FloorToInt(m_owner.info.maxHealth);

            m_currentHealth = m_targetHealth = m_owner.info.currentHealthPrcnt;
            m_hit = m_heal = false;
            m_levelText.text = m_owner.info.level.ToString();

            m_statModifiersController.StartBattle(m_owner);

            m_battleController = SelveNexGame.ATInstance.battleController;
            m_battleController.OnBattleStateChanged += HandleBattleStateChanged;
            m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;
            m_battleController.playerBattleDirector.OnPlayerTargetSelectionChanged += UpdateHighliting;

            // The enemy level gives a difficulty index into m_levelColors, so the array needs an
            // entry for every index the controller can return.
            m_levelImage.color = m_levelColors[Singleton<EnemyLevelIndicatorController>.Instance.GetEnemyDificultyType(m_owner.info.level)];
            m_enteredResultScreen = false;
            UpdateHealthBar();
        }

        public void EndBattle()
        {
            m_statModifiersController.EndBattle();

            m_owner.info.OnBunkEffectsChanged -= UpdateBunkEffects;

            m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            m_battleController.playerBattleDirector.OnPlayerTargetSelectionChanged -= UpdateHighliting;
        }
        #endregion

        #region Private
        private void HandleBattleStateChanged(BattleController.States newState, BattleController.States lastState, IBattlePawn currentPawn)
        {
            if (newState == BattleController.States.ResultScreen)
            {
                m_enteredResultScreen = true;
            }
        }

        private void UpdateHighliting(System.Collections.Generic.List<IBattlePawn> newTargets)
        {
            // Highlighted only while this bar's pawn is among the current targets.
            m_animator.SetBool(m_highlightedID, newTargets.Contains(m_owner));
        }

        private void OnActionSelectionStateChanged (PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn)
        {
            // Leaving target selection clears the highlight, whatever the new state is.
            if (gameObject != null && gameObject.activeSelf && lastState == PlayerBattleDirector.States.SelectTarget)
            {
                m_animator.SetBool(m_highlightedID, false);
            }
        }

        private void OnHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            m_targetHealth = m_owner.info.currentHealthPrcnt;
            // Example: going from 0.8 down to 0.5 sets the speed to 0.3, so the bar drops 0.3 per
            // second and lands on the target after one second.
            m_updateSpeed = m_currentHealth - m_targetHealth;
            m_animator.SetBool(m_hitID, true);
            m_hit = true;
        }

        private void OnHeal(IBattlePawn instigator, IBattlePawn pawn, int value, bool revive)
        {
            // Healing clears the knocked-out state, so a revive restores the normal look.
            m_animator.SetBool(m_knockedOutID, false);

            m_targetHealth = m_owner.info.currentHealthPrcnt;
            m_updateSpeed = m_targetHealth - m_currentHealth;

            m_animator.SetBool(m_healID, true);

            m_heal = true;
        }

        public override void DoUpdate()
        {
            if (m_enteredResultScreen)
            {
                return;
            }
            // Copies the camera's facing so the bar stays parallel to the screen.
            if (transform.forward != m_camera.forward)
            {
                transform.forward = m_camera.forward;
            }

            // Horizontal direction from the pawn toward the camera. healthBarOffset.x pushes the
            // bar that way, and offset y plus the pawn height lifts it.
            Vector3 dir = m_camera.position - m_owner.go.transform.position;
            dir.y = 0;
            dir = dir.normalized;

            transform.position = m_owner.pos + Vector3.up * (m_owner.info.height + m_owner.info.healthBarOffset.y) + dir * m_owner.info.healthBarOffset.x;

            if (m_hit)
            {
                m_currentHealth -= UpdateManager.deltaTime * m_updateSpeed;

                // Overshoot is clamped to the target. A zero-size hit ends on the first frame,
                // because the speed is zero and the fraction already equals the target.
                if (m_currentHealth <= m_targetHealth)
                {
                    m_hit = false;
                    m_currentHealth = m_targetHealth;

                    m_animator.SetBool(m_hitID, false);

                    // The knockout shows only after the drain finishes; with AntiSkronk the bar
                    // stays up in the knocked-out state.
                    if (!m_owner.info.isAlive)
                    {
                        m_animator.SetBool(m_knockedOutID, true);

                        if (!m_owner.info.CheckItemEffect(ItemEffectType.AntiSkronk))
                        {
                            StartCoroutine(DisableHealthBar());
                        }
                    }
                }
                UpdateHealthBar();
            }
            else if (m_heal)
            {
                m_currentHealth += UpdateManager.deltaTime * m_updateSpeed;

                if (m_currentHealth >= m_targetHealth)
                {
                    m_heal = false;
                    m_currentHealth = m_targetHealth;

                    m_animator.SetBool(m_healID, false);
                }
                UpdateHealthBar();
            }
        }
        private void UpdateHealthBar()
        {
            m_bar.fillAmount = m_currentHealth;
            // Example: a fraction of 0.333 with max health 200 gives ceil(66.6) = 67, so the text
            // reads 67/200.
            string healthText = Mathf.CeilToInt(m_currentHealth * m_owner.info.maxHealth) + "/" + m_maxHealth;
            m_healthText.text = healthText;
        }

        private void UpdateBunkEffects(IBattlePawn pawn, bool add, System.Collections.Generic.List<BunkEffectModifier> bunkEffects)
        {
            // Slot i is shown when the list has more than i entries. Example: five slots and two
            // effects show slots 0 and 1 with their icons and hide slots 2 to 4; effects past the
            // slot count are not shown.
            for (int i = m_bunkEffectSlots.Length - 1; i >= 0; --i)
            {
                if (bunkEffects.Count < i + 1)
                {
                    m_bunkEffectSlots[i].gameObject.SetActive(false);
                }
                else
                {
                    m_bunkEffectSlots[i].gameObject.SetActive(true);
                    m_bunkEffectSlots[i].sprite = Singleton<InGameUI>.Instance.BattleHUD.GetBunkEffectIcon(bunkEffects[i].bunkEffectType);
                }
            }
        }

        /// <summary>
        /// Unsubscribes right away, then keeps the bar in its knocked-out state for one second
        /// before BattleHUD removes it.
        /// </summary>
        private IEnumerator DisableHealthBar()
        {
            EndBattle();
            m_battleController = SelveNexGame.ATInstance.battleController;
            m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;
            m_battleController.playerBattleDirector.OnPlayerTargetSelectionChanged -= UpdateHighliting;

            yield return new WaitForSeconds(1f);

            Singleton<InGameUI>.Instance.BattleHUD.RemoveHealthBar(this);
        }
        #endregion
    }
}
