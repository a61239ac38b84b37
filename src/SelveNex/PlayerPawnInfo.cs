/*
 * Supplies a player-controlled pawn's combat numbers from its hero's upgrade data and runs the
 * hero's ultimate charge bar during a battle. RefreshUpgradeInformation pulls the HeroUpgradesInfo
 * from UpgradeManager and the carried HP loss and bar fill from the player progress; it runs on
 * Initialize, ReloadValues and each StartBattle. StartBattle hooks enemy and self events depending
 * on the hero, those handlers add charge through UpdateUltimateAbility, and EndBattle unhooks
 * them, settles experience on a win and saves the health lost. Bar changes and health go back to
 * the player progress so they carry into the next battle.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PlayerPawnInfo : PawnInfo
    {
        /// <summary>
        /// Charge added per qualifying event; at 0.3 the bar goes 0.3, 0.6, 0.9 and then clamps to
        /// 1, so four events fill it.
        /// </summary>
        [SerializeField] float UltimateAbilityIncrease = 0.3f;

        protected HeroUpgradesInfo m_upgradeInfo;


        public ATPlayerPawn.PlayerType playerType;

        float m_superAbilityProgress;
        ExpReward m_lastExpReward;


        public override float defenceStrength
        {
            get
            {
                // Uses the scaled power (unscaled times 0.01), whereas attack, strength and
                // accuracy use the unscaled value.
                return upgradeInfo.defence.currentPower;
            }
        }
        public override float fullBlockChance
        {
            get
            {
                // The defence row's second power column, also scaled by 0.01.
                return upgradeInfo.defence.currentPower2;
            }
        }

        public override float currentStrength
        {
            get { return upgradeInfo.strength.currentPowerUnscaled; }
        }

        public override int accuracy
        {
            // Zero while the Boggled effect is on; otherwise the unscaled power rounded up, so 2.3
            // gives 3.
            get { return CheckBunkEffect(BunkEffectType.Boggled) ? 0 : Mathf.CeilToInt(upgradeInfo.accuracy.currentPowerUnscaled); }
        }
        public override float attackPower
        {
            get { return upgradeInfo.basicAttack.currentPowerUnscaled; }
        }

        /// <summary>
        /// UpdateUltimateAbility clamps progress to 1, so ready means a full bar.
        /// </summary>
        public override bool isSuperAbilityReady { get { return m_superAbilityProgress >= 1; } }
        public override float superAbilityProgress { get { return m_superAbilityProgress; } }

        public ExpReward expReward { get { return m_lastExpReward; } }

        public HeroUpgradesInfo upgradeInfo
        {
            get
            {
                return m_upgradeInfo;
            }
            set
            {
                m_upgradeInfo = value;
            }
        }

        public override void Initialize(IBattlePawn owner)
        {
            base.Initialize(owner);
            RefreshUpgradeInformation();
        }


        public void ReloadValues()
        {
            RefreshUpgradeInformation();
        }

        /// <summary>
        /// m_owner must be an ATPlayerPawn, since its player type selects both the saved state and
        /// the upgrade info.
        /// </summary>
        public void RefreshUpgradeInformation()
        {
            ATPlayerPawn player = m_owner as ATPlayerPawn;

            // Get the values from the progress object so we don't overwrite already dealt damage.
            int currentHP = SelveNexGame.ATInstance.playerProgress.GetPlayerStatsCurrentHPLost(player.playerType);
            m_superAbilityProgress = SelveNexGame.ATInstance.playerProgress.GetPlayerStatsCurrentUltimateBar(player.playerType);

            var constants = Google2u.BattleConstants.Instance;
            var segmentsPerHeartRow = constants.GetRow(Google2u.BattleConstants.rowIds.SegmentsPerHeart);

            // Upgrade info - powers and values for abilities
            m_upgradeInfo = UpgradeManager.Instance.GetUpgradeInfo((m_owner as ATPlayerPawn).playerType);

            // Hearts from the hp stat rounded up, times segments per heart. Example: power 4.2 and
            // 4 segments give maxHealth 20; with m_healthPerHeart 4 that is 5 hearts of 4 each,
            // and 6 HP lost leaves currentHealth 14. Only the loss is stored, so a level-up that
            // raises maxHealth raises currentHealth by the same amount.
            maxHealth = Mathf.CeilToInt(m_upgradeInfo.hp.currentPowerUnscaled) * segmentsPerHeartRow.value;
            m_totalHearts = Mathf.CeilToInt((float)(maxHealth) / (float)m_healthPerHeart);
            m_battleHealthPerHeart = maxHealth / m_totalHearts;
            currentHealth = maxHealth - currentHP;
        }

        public override void StartBattle()
        {
            base.StartBattle();

            // Refresh information in case we've gone back up a level
            RefreshUpgradeInformation();

            // Every enemy's death is hooked whatever the hero, since kills give experience as well
            // as charging Marceline's bar.
            var controller = SelveNexGame.ATInstance.battleController;
            var enemyTeams = controller.enemyTeam;
            for (int i = 0; i < enemyTeams.Count; i++)
                enemyTeams[i].OnDeath += OnEnemyDeath;

            // Hero-specific charge hooks are skipped in tutorials: Finn charges on hitting
            // enemies, Jake on being hurt, and BMO has no hook here. Marceline charges through
            // OnEnemyDeath, which is hooked even in tutorials.
            if (!controller.isTutorial)
            {
                var player = m_owner as ATPlayerPawn;
                switch (player.playerType)
                {
                    case ATPlayerPawn.PlayerType.Finn:
                        for (int i = 0; i < enemyTeams.Count; i++)
                            enemyTeams[i].OnHurt += OnEnemyHurt;
                        break;

                    case ATPlayerPawn.PlayerType.Jake:
                        player.OnHurt += OnPlayerHurt;
                        break;

                    case ATPlayerPawn.PlayerType.BMO:
                        break;

                    case ATPlayerPawn.PlayerType.Marceline:
                        break;
                }
            }
            // The reward collects last-hit and overskronk experience during the battle, so it must
            // be reset before any enemy can die.
            m_lastExpReward.Reset();
            m_owner.battleActions.StartBattle();
        }

        public override void EndBattle(bool victory)
        {
            base.EndBattle(victory);

            var player = m_owner as ATPlayerPawn;

            var enemiesAlive = SelveNexGame.ATInstance.battleController.enemyTeam;
            if (enemiesAlive != null)
            {
                for (int i = 0; i < enemiesAlive.Count; i++)
                {
                    if (enemiesAlive[i] != null)
                    {
                        enemiesAlive[i].OnDeath -= OnEnemyDeath;
                        if (player.playerType == ATPlayerPawn.PlayerType.Finn)
                            enemiesAlive[i].OnHurt -= OnEnemyHurt;
                    }
                }
            }
            if (player.playerType == ATPlayerPawn.PlayerType.Jake)
                player.OnHurt -= OnPlayerHurt;

            // Experience is settled only on a win, and m_lastExpReward.EndBattle is told whether
            // this pawn survived.
            if (victory)
                m_lastExpReward.EndBattle(this.isAlive);

            // Saved whatever the outcome, so damage from this battle is kept in the progress data.
            UpdatePlayerProgressHealth();
        }

        public void ReviveAfterBattle()
        {
            // Heals a share of maxHealth set by reviveAfterBattleHealthPercentage and saves the
            // resulting loss.
            var healthToAdd = maxHealth * reviveAfterBattleHealthPercentage;
            currentHealth += healthToAdd;
            UpdatePlayerProgressHealth();
        }

        public void UpdatePlayerProgressHealth()
        {
            // Saves under this object's own playerType field, while the other methods read the
            // owner's player type.
            SelveNexGame.ATInstance.playerProgress.SavePlayerStatsCurrentHPLost(playerType, lostHealth);
        }

        #region Event delegates

        void OnPlayerHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            var player = m_owner as ATPlayerPawn;
            if (player.playerType == ATPlayerPawn.PlayerType.Jake)
                UpdateUltimateAbility();
        }

        /// <summary>
        /// Counts only hits made by this pawn, and not while its current action is the ultimate, so
        /// the ultimate does not recharge its own bar.
        /// </summary>
        void OnEnemyHurt(IBattlePawn instigator, IBattlePawn pawn, int damage, DamageType damageType)
        {
            var player = m_owner as ATPlayerPawn;
            if (instigator == m_owner && player.playerType == ATPlayerPawn.PlayerType.Finn && m_owner.battleActions.currentAction.actionType != BattleActionType.UltimateAbility)
                UpdateUltimateAbility();
        }

        /// <summary>
        /// Acts only on kills made by this pawn.
        /// </summary>
        void OnEnemyDeath(IBattlePawn instigator, IBattlePawn pawn, bool overskronked)
        {
            if (instigator == m_owner)
            {
                var player = m_owner as ATPlayerPawn;
                if (player.playerType == ATPlayerPawn.PlayerType.Marceline && !usingSuperAbility)
                    UpdateUltimateAbility();

                var enemiesAlive = SelveNexGame.ATInstance.battleController.enemyTeam;
                // Last-hit experience is added when no enemy remains, or the dying pawn is the
                // only one still listed, unless that pawn carries the AntiSkronk item effect.
                if (enemiesAlive.Count == 0 || (enemiesAlive.Count == 1 && enemiesAlive[0] == pawn && !pawn.info.CheckItemEffect(ItemEffectType.AntiSkronk)))
                    m_lastExpReward.AddLastHitExp(pawn.info as AIPawnInfo);

                if (overskronked)
                    m_lastExpReward.AddOverskronkedExp(pawn.info as AIPawnInfo);
            }
        }

        #endregion


        /// <summary>
        /// Adds one increment and clamps to 1, then updates the HUD and saves the fill so
        /// RefreshUpgradeInformation can restore it next battle.
        /// </summary>
        public void UpdateUltimateAbility()
        {
            m_superAbilityProgress += UltimateAbilityIncrease;
            m_superAbilityProgress = Mathf.Min(m_superAbilityProgress, 1);

            var player = m_owner as ATPlayerPawn;
            Singleton<InGameUI>.Instance.BattleHUD.UpdateUltimateAbility(player.playerType, m_superAbilityProgress);
            SelveNexGame.ATInstance.playerProgress.SavePlayerStatsCurrentUltimateBar(player.playerType, m_superAbilityProgress);
        }

        /// <summary>
        /// Empties the bar, then shows and saves 0 the same way.
        /// </summary>
        public void ResetUltimateAbility()
        {
            m_superAbilityProgress = 0;
            var player = m_owner as ATPlayerPawn;
            Singleton<InGameUI>.Instance.BattleHUD.UpdateUltimateAbility(player.playerType, m_superAbilityProgress);
            SelveNexGame.ATInstance.playerProgress.SavePlayerStatsCurrentUltimateBar(player.playerType, m_superAbilityProgress);
        }

        /// <summary>
        /// Hooks enemies that join after StartBattle: death for every hero, hurt only for Finn,
        /// matching what EndBattle unhooks for enemies still in the team.
        /// </summary>
        public void UpdateBattleHandlers(IBattlePawn[] enemies)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                var player = m_owner as ATPlayerPawn;
                if (player.playerType == ATPlayerPawn.PlayerType.Finn)
                    enemies[i].OnHurt += OnEnemyHurt;
                enemies[i].OnDeath += OnEnemyDeath;
            }
        }
    }
}
