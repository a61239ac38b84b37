/*
 * Drives one UI button for a trainable ability. Setup binds the button to a player pawn and an
 * ability, decides whether it is locked, and fills in the cost, level and progress bar from the
 * hero stat. ConfigureIcon then sets up the three sub-level nodes. The selection callbacks set
 * Animator parameters and a highlight bar that previews the next value. OnConfirm spends the dosh
 * cost, raises the stat by one, reloads the UpgradeManager and refreshes the display. Awake and
 * then Setup must run before IsUpgradable, OnSelected or OnConfirm, because those read m_animator,
 * m_player and m_ability.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class TrainingButton : MonoBehaviour
    {
        [SerializeField] Animator m_buttonAnimator;
        [SerializeField] Image m_backgroundImage;
        [SerializeField] Image m_iconImage;
        [SerializeField] TextMeshProUGUI m_cost = null;
        [SerializeField] TextMeshProUGUI m_progression = null;
        [SerializeField] TextMeshProUGUI m_abilityLevelText;
        [SerializeField] Image m_abilityLevelFillImage;
        [SerializeField] Image m_abilityLevelFillImageHL;
        [SerializeField] GameObject m_inputIcon;
        [SerializeField] GameObject m_doshRoot;
        [SerializeField] GameObject m_progressRoot;
        [SerializeField] TrainingButtonLevel m_level3;
        [SerializeField] TrainingButtonLevel m_level5;
        [SerializeField] TrainingButtonLevel m_level7;
        [SerializeField] Color m_progressBarColorFull;
        [SerializeField] Color m_progressBarColorNotFull;
        [SerializeField] List<AnimatorOverrideController> m_positionalAnimators;

        /// <summary>
        /// Fetched from this GameObject in Awake and used for the selection and confirm parameters;
        /// m_buttonAnimator is the serialized one whose controller InitButtonData swaps and SetIcon
        /// rebinds.
        /// </summary>
        Animator m_animator;
        TrainingAbility m_ability;
        ATPlayerPawn m_player;
        /// <summary>
        /// Set only by UpdateButton, so on the locked path it keeps whatever value it had before;
        /// IsUpgradable still returns false there because m_upgradeable is false.
        /// </summary>
        bool m_currentMaxReached;
        bool m_upgradeable;
        bool m_locked;

        /// <summary>
        /// The parameter names are hashed once per instance, so the SetBool and SetTrigger calls
        /// skip string lookups.
        /// </summary>
        int m_animIsSelectedID = Animator.StringToHash("IsSelected");
        int m_animIsMaxReachedID = Animator.StringToHash("IsMaxReached");
        int m_animPointsAddedID = Animator.StringToHash("pointsAdded");

        public TrainingAbility Ability { get { return m_ability; } set { m_ability = value; } }

        public bool Locked { get { return m_locked; } }

        public bool IsUpgradable()
        {
            // Ability wasn't maxed and you have enough money
            if (!m_upgradeable || m_currentMaxReached)
            {
                return false;
            }
            // Only a cost strictly above the current money blocks the upgrade, so a cost of 100
            // with exactly 100 money still returns true.
            if ((m_player.info as PlayerPawnInfo).upgradeInfo.GetHeroStatForAbility(m_ability.Type).doshCost > SelveNexGame.ATInstance.playerProgress.money)
            {
                return false;
            }
            return true;
        }

        protected void Awake()
        {
            m_animator = GetComponent<Animator>(); 
        }

        public void InitButtonData(int index)
        {
            // An index past the end of the list leaves the current controller in place; with three
            // overrides, an index of 3 changes nothing.
            if (m_positionalAnimators.Count > index)
            {
                m_buttonAnimator.runtimeAnimatorController = m_positionalAnimators[index];
            }
        } 

        public void Setup(ATPlayerPawn player, TrainingAbility ability, Color backgroundColor)
        {
            m_player = player;
            m_ability = ability;

            // A null ability hides the button and returns before any lock or stat work, though
            // m_player has already been stored.
            if (m_ability == null)
            {
                gameObject.SetActive(false);
                return;
            }
            else
            {
                gameObject.SetActive(true);
            }

            bool heroLocked = Singleton<UpgradeManager>.Instance.GetAbilityLocked(player.playerType, ability.UpgradeType);
            // A button is locked only when the ability is conditional and the UpgradeManager
            // reports it locked for this player type, so a non-conditional ability is never locked
            // here.
            bool isLocked = ability.ConditionalUnlock && heroLocked;

            m_locked = isLocked;
            m_upgradeable = !isLocked;

            m_level3.gameObject.SetActive(m_upgradeable);
            m_level5.gameObject.SetActive(m_upgradeable);
            m_level7.gameObject.SetActive(m_upgradeable);
            m_progressRoot.SetActive(m_upgradeable);

            if (isLocked)
            {
                // On the locked path UpdateButton is skipped, so the cost, level and progress
                // texts keep their previous values; hiding the cost root and the progress root
                // keeps them out of view.
                m_iconImage.overrideSprite = null;
                m_backgroundImage.color = Color.gray;
                m_doshRoot.SetActive(false);
                
            }
            else
            {
                m_iconImage.overrideSprite = ability.Icon;
                m_backgroundImage.color = backgroundColor;
                UpdateButton();
            }

            // This runs for locked and unlocked buttons alike, because the locked parent state
            // decides whether each node gets hidden or gets its own lock check.
            ConfigureIcon(player.playerType, UpgradeInterval.Sub_1, ability, m_level3, isLocked);
            ConfigureIcon(player.playerType, UpgradeInterval.Sub_2, ability, m_level5, isLocked);
            ConfigureIcon(player.playerType, UpgradeInterval.Sub_3, ability, m_level7, isLocked);
        }

        private void UpdateButton()
        {
            var heroStat = (m_player.info as PlayerPawnInfo).upgradeInfo.GetHeroStatForAbility(m_ability.Type);
            m_abilityLevelFillImage.fillAmount = (float)heroStat.currentValue / (float)heroStat.maxValue;
            m_cost.text = heroStat.doshCost.ToString();
            m_abilityLevelText.text = heroStat.level.ToString();
            m_abilityLevelFillImage.color = m_progressBarColorNotFull;
            m_progression.text = heroStat.currentValue.ToString() + "/" + heroStat.maxValue.ToString();
            m_currentMaxReached = heroStat.currentValue == heroStat.maxValue;

            if (m_currentMaxReached)
            {
                m_abilityLevelFillImage.fillAmount = 1;
                m_abilityLevelFillImage.color = m_progressBarColorFull;
            }
            m_inputIcon.SetActive(!m_currentMaxReached);
            m_doshRoot.SetActive(!m_currentMaxReached);
        }

        private void ConfigureIcon(ATPlayerPawn.PlayerType playerType, UpgradeInterval level, TrainingAbility ability, TrainingButtonLevel button, bool parentLocked)
        {
            bool nodeExists = false;
            switch (level)
            {
                case UpgradeInterval.Sub_1:
                    nodeExists = ability.Level3Icon != null;
                    break;
                case UpgradeInterval.Sub_2:
                    nodeExists = ability.Level5Icon != null;
                    break;
                case UpgradeInterval.Sub_3:
                    nodeExists = ability.Level7Icon != null;
                    break;
            }

            if (nodeExists)
            {
                button.ResetAnimator();
                int levelUnlock = Singleton<UpgradeManager>.Instance.GetAbilityUnlockLevel(playerType, ability.UpgradeType, level);
                if (!parentLocked)
                {
                    button.IconImage.overrideSprite = ability.LevelIcon(level);
                    button.BackgroundColor = m_backgroundImage.color;

                    // The bit index is log2 of the ability's flag plus the interval's numeric
                    // value. For example, a flag of 8 gives 3, and an interval value of 1 makes
                    // bit 4, so the node checked is flag 16.
                    int bit = (int)Mathf.Log((int)ability.UpgradeType, 2) + (int)level;
                    bool nodeLocked = Singleton<UpgradeManager>.Instance.GetAbilityLocked(playerType, (AbilitiesList)(1 << bit));
                    button.SetLocked(nodeLocked);
                }
                else
                {
                    // Under a locked parent the node gets no lock check of its own; SetHidden
                    // receives true once the player's level is at or above the node's unlock
                    // level.
                    var level2 = SelveNexGame.ATInstance.playerProgress.GetPlayerLevel(playerType);
                    button.SetHidden(level2 >= levelUnlock);
                }
                // The unlock-level label is written in both branches.
                button.Text = "Lvl " + levelUnlock;
            }
            else
            {
                button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Shows a plain icon and colour without reading any hero stat, after rebinding the button
        /// animator so its state resets.
        /// </summary>
        public void SetIcon(Sprite sprite, Color color)
        {
            gameObject.SetActive(true);
            m_buttonAnimator.Rebind();
            m_iconImage.overrideSprite = sprite;
            m_backgroundImage.color = color;
        }

        public void OnSelected()
        {
            m_animator.SetBool(m_animIsSelectedID, true);
            if (m_currentMaxReached)
            {
                m_animator.SetTrigger(m_animIsMaxReachedID);
            }

            var heroStat = (m_player.info as PlayerPawnInfo).upgradeInfo.GetHeroStatForAbility(m_ability.Type);
            // The highlight bar previews the value after one more upgrade; a next value of 4 with
            // a max of 6 gives about 0.667.
            m_abilityLevelFillImageHL.fillAmount = (float)heroStat.nextValue / (float)heroStat.maxValue;
        }

        public void OnDeselected()
        {
            m_animator.SetBool(m_animIsSelectedID, false);
            m_abilityLevelFillImageHL.fillAmount = 0;
        }

        public void OnConfirm()
        {
            // The stat is read before the upgrade, so the money deducted is the price of this
            // step.
            HeroStat stat = (m_player.info as PlayerPawnInfo).upgradeInfo.GetHeroStatForAbility(m_ability.Type);
            SelveNexGame.ATInstance.playerProgress.money -= stat.doshCost;
            HeroStatsUpgrades playerUpgrades = SelveNexGame.ATInstance.playerProgress.GetPlayerStatsUpgrades(m_player.playerType);
            playerUpgrades.UpgradeStatByAbility(m_ability.Type, 1);
            // The manager reloads after the stat change and before UpdateButton reads the hero
            // stat again.
            Singleton<UpgradeManager>.Instance.Load();
            m_animator.SetTrigger(m_animPointsAddedID);
            UpdateButton();
            if (m_currentMaxReached)
            {
                m_animator.SetTrigger(m_animIsMaxReachedID);
            }

            m_level3.Highlight();
            m_level5.Highlight();
            m_level7.Highlight();

            // At max the highlight fill is left unchanged rather than set from nextValue.
            if (!m_currentMaxReached)
            {
                m_abilityLevelFillImageHL.fillAmount = (float)stat.nextValue / (float)stat.maxValue;
            }
        }
    }
}
