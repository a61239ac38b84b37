/*
 * Builds and keeps each hero's HeroUpgradesInfo from the Upgrades table, the hero's level and its
 * saved HeroStatsUpgrades, and handles experience, level-ups and ability unlocks. Start waits for
 * the player progress to load, then Load builds all four heroes and fires OnLoadingComplete once.
 * AwardExp adds XP and saves it, then, while the threshold is met, raises the saved level and
 * rebuilds that hero. A single OnLevelUp event then runs OnPlayerLevelUp, which unlocks abilities
 * whose table level is reached and adds an ultimate upgrade. Unlocking cascades from a top-level
 * ability to its sub-abilities and raises OnAbilityUnlocked on a first unlock.
 */
using Google2u;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class UpgradeManager : Singleton<UpgradeManager>
    {
        /// <summary>
        /// Set by Load; OnLoadingComplete is cleared after it fires, so code arriving later should
        /// check this flag instead of subscribing.
        /// </summary>
        public bool isLoadingComplete;

        public delegate void LoadCompleteHandler();
        public event LoadCompleteHandler OnLoadingComplete;

        public delegate void LevlUpHandler(ATPlayerPawn.PlayerType playerType);
        public event LevlUpHandler OnLevelUp;

        public delegate void OnAbilityUnlockedHandler(ATPlayerPawn.PlayerType playerType, AbilitiesList ability);
        public event OnAbilityUnlockedHandler OnAbilityUnlocked;

        /// <summary>
        /// One instance per hero, created once and refilled in place by SetUpUpgradesInfo, so a
        /// reference from GetUpgradeInfo sees rebuilt values.
        /// </summary>
        HeroUpgradesInfo m_finnUpgradesInfo = new HeroUpgradesInfo();
        HeroUpgradesInfo m_jakeUpgradesInfo = new HeroUpgradesInfo();
        HeroUpgradesInfo m_bmoUpgradesInfo = new HeroUpgradesInfo();
        HeroUpgradesInfo m_marcelineUpgradesInfo = new HeroUpgradesInfo();

        /// <summary>
        /// Lazily created cache for EnumToString.
        /// </summary>
        Dictionary<Enum, string> m_enumMapping;

        PlayerProgress m_playerProgress;

        /// <summary>
        /// Returns null for a player type not listed.
        /// </summary>
        public HeroUpgradesInfo GetUpgradeInfo(ATPlayerPawn.PlayerType playerType)
        {
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    return m_finnUpgradesInfo;

                case ATPlayerPawn.PlayerType.Jake:
                    return m_jakeUpgradesInfo;

                case ATPlayerPawn.PlayerType.BMO:
                    return m_bmoUpgradesInfo;

                case ATPlayerPawn.PlayerType.Marceline:
                    return m_marcelineUpgradesInfo;
            }

            return null;
        }

        /// <summary>
        /// Loads at once if the progress is already loaded, otherwise waits for its load event.
        /// OnLevelUp is wired to OnPlayerLevelUp here, so level-up unlocks only happen after Start
        /// has run.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            m_playerProgress = SelveNexGame.ATInstance.playerProgress;
            if (m_playerProgress.isLoaded)
                Load();
            else
                m_playerProgress.OnLoadComplete += OnLoadComplete;

            OnLevelUp += OnPlayerLevelUp;
        }

        /// <summary>
        /// Unsubscribes after loading so this handler runs only once.
        /// </summary>
        void OnLoadComplete()
        {
            Load();
            m_playerProgress.OnLoadComplete -= OnLoadComplete;
        }

        public void Load()
        {
            SetUpUpgradesInfo(m_finnUpgradesInfo, m_playerProgress.finnLevel, "HERO_Finn_", m_playerProgress.finnStats);
            SetUpUpgradesInfo(m_jakeUpgradesInfo, m_playerProgress.jakeLevel, "HERO_Jake_", m_playerProgress.jakeStats);
            SetUpUpgradesInfo(m_bmoUpgradesInfo, m_playerProgress.bmoLevel, "HERO_BMO_", m_playerProgress.bmoStats);
            SetUpUpgradesInfo(m_marcelineUpgradesInfo, m_playerProgress.marcelineLevel, "HERO_Marceline_", m_playerProgress.marcelineStats);

            isLoadingComplete = true;
            // Listeners are called once and then dropped.
            if (OnLoadingComplete != null)
            {
                OnLoadingComplete();
                OnLoadingComplete = null;
            }
        }

        /// <summary>
        /// Looks up rows named by the id plus a stat suffix, e.g. "HERO_Finn_" + "HP", and turns
        /// each into a HeroStat. Saved upgrade counts drive most stats; Ultimate and Strength pass
        /// heroLevel - 1 instead, so they grow with level alone. The XP window is built from the
        /// saved currentXP. A missing Ability1 row leaves ability1 as it was.
        /// </summary>
        void SetUpUpgradesInfo(HeroUpgradesInfo upgradesInfo, int heroLevel, string id, HeroStatsUpgrades heroStats)
        {
            Upgrades data = Upgrades.Instance;

            UpgradesRow upgradesRow = data.GetRow(id + "Level");
            upgradesInfo.expInfo = GetExpInfo(heroLevel, upgradesRow, heroStats.currentXP);

            upgradesRow = data.GetRow(id + "BasicAttack");
            upgradesInfo.basicAttack = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.basicAttack);

            upgradesRow = data.GetRow(id + "Defence");
            upgradesInfo.defence = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.defence);

            upgradesRow = data.GetRow(id + "Ability1");
            if (upgradesRow != null)
            {
                upgradesInfo.ability1 = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.ability1);
            }

            upgradesRow = data.GetRow(id + "Ability2");
            upgradesInfo.ability2 = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.ability2);

            upgradesRow = data.GetRow(id + "Ability3");
            upgradesInfo.ability3 = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.ability3);

            upgradesRow = data.GetRow(id + "Ultimate");
            upgradesInfo.abilityUltimate = GetUpgradeInfo(heroLevel, upgradesRow, heroLevel - 1);

            upgradesRow = data.GetRow(id + "Accuracy");
            upgradesInfo.accuracy = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.accuracy);

            upgradesRow = data.GetRow(id + "Dodge");
            upgradesInfo.dodge = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.dodge);

            upgradesRow = data.GetRow(id + "HP");
            upgradesInfo.hp = GetUpgradeInfo(heroLevel, upgradesRow, heroStats.hp);

            upgradesRow = data.GetRow(id + "Strength");
            upgradesInfo.strength = GetUpgradeInfo(heroLevel, upgradesRow, heroLevel - 1);
        }

        /// <summary>
        /// Step i of currentUpgrade uses increment index i / UpgradesPerLevel, so each table entry
        /// covers that many upgrades, and a list too short for the index adds nothing. Example:
        /// StartingValue 10, UpgradesPerLevel 3, ValueIncrement [2, 5], currentUpgrade 4 gives
        /// currentValue 10+2+2+2+5 = 21; a PowerIncrement of [1.5] adds only 4.5, since index 1 is
        /// past its end.
        /// </summary>
        HeroStat GetUpgradeInfo(int heroLevel, UpgradesRow dataRow, int currentUpgrade)
        {
            var startingValue = dataRow.StartingValue;
            var numberOfUpgradesPerLevel = dataRow.UpgradesPerLevel;

            var maximumValue = startingValue;
            var currentValue = startingValue;
            var nextValue = startingValue;

            var currentPowerUnscaled = (float)dataRow.StartingPower;

            var currentPowerUnscaled2 = (float)dataRow.StartingPower2;

            var currentPowerUnscaled3 = (float)dataRow.StartingPower3;

            List<Int32> valueIncrement = dataRow.ValueIncrement;
            List<float> powerIncrement = dataRow.PowerIncrement;
            List<float> powerIncrement2 = dataRow.PowerIncrement2;
            List<float> powerIncrement3 = dataRow.PowerIncrement3;

            for (int i = 0; i < currentUpgrade; i++)
            {
                int index = i / numberOfUpgradesPerLevel;

                if (valueIncrement.Count > index)
                {
                    currentValue += valueIncrement[index];
                }
                if (powerIncrement.Count > index)
                {
                    currentPowerUnscaled += powerIncrement[index];
                }
                if (powerIncrement2.Count > index)
                {
                    currentPowerUnscaled2 += powerIncrement2[index];
                }
                if (powerIncrement3.Count > index)
                {
                    currentPowerUnscaled3 += powerIncrement3[index];
                }
            }

            // Zero-based stat level, floor(4/3) = 1 in the example; it is also the DoshCost index.
            int currentLevel = (Int32)System.Math.Floor((float)currentUpgrade / (float)numberOfUpgradesPerLevel);

            // Repeats the value walk for one step more, giving the value after the next upgrade; i
            // never exceeds currentUpgrade, so index stays at or below currentLevel. In the
            // example this is 21 + 5 = 26.
            for (int i = 0; i < currentUpgrade + 1; i++)
            {
                int index = i / numberOfUpgradesPerLevel;

                if (valueIncrement.Count > index)
                {
                    if (index <= currentLevel && index < valueIncrement.Count)
                    {
                        nextValue += valueIncrement[index];
                    }
                }
            }

            // Cap reachable at this hero level: each level after the first allows UpgradesPerLevel
            // upgrades at that level's increment. In the example at heroLevel 3 the cap is 10 +
            // 3*2 + 3*5 = 31.
            for (int i = 1; i < heroLevel; i++)
            {
                int index = i - 1;
                if (index < valueIncrement.Count)
                {
                    maximumValue += numberOfUpgradesPerLevel * valueIncrement[i - 1];
                }
            }
            HeroStat heroStat = new HeroStat();
            // One-based level, 2 in the example.
            heroStat.level = currentLevel + 1;
            heroStat.currentValue = currentValue;
            heroStat.nextValue = nextValue;
            heroStat.startingValue = startingValue;
            heroStat.maxValue = maximumValue;
            // When currentLevel is past the end of DoshCost, doshCost keeps its default.
            if (dataRow.DoshCost.Count > currentLevel && dataRow.DoshCost.Count > currentLevel)
            {
                heroStat.doshCost = dataRow.DoshCost[currentLevel];
            }

            heroStat.currentPowerUnscaled = currentPowerUnscaled;
            heroStat.currentPowerUnscaled2 = currentPowerUnscaled2;
            heroStat.currentPowerUnscaled3 = currentPowerUnscaled3;

            // Scaled powers are the unscaled ones times 0.01, so 25 becomes 0.25; PlayerPawnInfo
            // reads defence this way and other stats unscaled.
            heroStat.currentPower = currentPowerUnscaled * 0.01f;
            heroStat.currentPower2 = currentPowerUnscaled2 * 0.01f;
            heroStat.currentPower3 = currentPowerUnscaled3 * 0.01f;

            return heroStat;
        }

        /// <summary>
        /// Sums the increments of all earlier levels into startingValue and takes this level's
        /// increment as maxValue. With [100, 150, 200] at level 3, startingValue is 250 and
        /// maxValue 200. Saved XP below the window start is raised to it, so progress never shows
        /// below the level.
        /// </summary>
        HeroExp GetExpInfo(int heroLevel, UpgradesRow dataRow, int currentExp)
        {
            List<Int32> valueIncrement = dataRow.ValueIncrement;

            HeroExp heroExp = new HeroExp();
            heroExp.currentValue = currentExp;
            heroExp.startingValue = 0;

            for (int i = 0; i < heroLevel - 1; i++)
            {
                heroExp.startingValue += valueIncrement[i];
            }

            heroExp.maxValue = valueIncrement[(heroLevel - 1)];
            if (heroExp.currentValue < heroExp.startingValue)
            {
                heroExp.currentValue = heroExp.startingValue;
            }
            return heroExp;
        }

        /// <summary>
        /// Returns true if the hero gained at least one level.
        /// </summary>
        public bool AwardExp(ATPlayerPawn.PlayerType playerType, int exp)
        {
            HeroUpgradesInfo upgradeInfo = GetUpgradeInfo(playerType);
            // expInfo is a field of a class instance, so this call changes the stored struct
            // rather than a copy.
            bool didLevelUp = upgradeInfo.expInfo.AddExp(exp);
            // The new total is saved before the loop because SetUpUpgradesInfo rebuilds expInfo
            // from the saved currentXP.
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    m_playerProgress.finnStats.currentXP = upgradeInfo.expInfo.currentValue;
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    m_playerProgress.jakeStats.currentXP = upgradeInfo.expInfo.currentValue;
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    m_playerProgress.marcelineStats.currentXP = upgradeInfo.expInfo.currentValue;
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    m_playerProgress.bmoStats.currentXP = upgradeInfo.expInfo.currentValue;
                    break;
            }
            // Each pass raises the saved level and rebuilds the hero, which moves the window up,
            // until the XP falls short or a level's increment is 0. Example with [100, 150, 200]:
            // 300 XP at level 2 passes 250 and reaches level 3, whose threshold of 450 stops the
            // loop.
            while (upgradeInfo.expInfo.maxValue != 0 && upgradeInfo.expInfo.currentValue >= upgradeInfo.expInfo.GetNextLevelTotalValue())
            {
                didLevelUp = true;
                switch (playerType)
                {
                    case ATPlayerPawn.PlayerType.Finn:
                        m_playerProgress.finnLevel++;
                        SetUpUpgradesInfo(m_finnUpgradesInfo, m_playerProgress.finnLevel, "HERO_Finn_", m_playerProgress.finnStats);
                        break;
                    case ATPlayerPawn.PlayerType.Jake:
                        m_playerProgress.jakeLevel++;
                        SetUpUpgradesInfo(m_jakeUpgradesInfo, m_playerProgress.jakeLevel, "HERO_Jake_", m_playerProgress.jakeStats);
                        break;
                    case ATPlayerPawn.PlayerType.Marceline:
                        m_playerProgress.marcelineLevel++;
                        SetUpUpgradesInfo(m_marcelineUpgradesInfo, m_playerProgress.marcelineLevel, "HERO_Marceline_", m_playerProgress.marcelineStats);
                        break;
                    case ATPlayerPawn.PlayerType.BMO:
                        m_playerProgress.bmoLevel++;
                        SetUpUpgradesInfo(m_bmoUpgradesInfo, m_playerProgress.bmoLevel, "HERO_BMO_", m_playerProgress.bmoStats);
                        break;
                }
            }
            // Fires once per call, even when several levels were gained.
            if (didLevelUp && OnLevelUp != null)
            {
                OnLevelUp(playerType);
            }
            return didLevelUp;
        }

        /// <summary>
        /// Runs once per OnLevelUp, so a multi-level jump unlocks everything up to the new level
        /// but adds only one ultimate upgrade.
        /// </summary>
        void OnPlayerLevelUp(ATPlayerPawn.PlayerType playerType)
        {
            AbilityType abilityUltimate = AbilityType.AbilityType_FinnAbilityUltimate;
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    ProcessPotentialUnlocks(playerType, m_playerProgress.finnLevel, m_playerProgress.finnStats);
                    abilityUltimate = AbilityType.AbilityType_FinnAbilityUltimate;
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    ProcessPotentialUnlocks(playerType, m_playerProgress.jakeLevel, m_playerProgress.jakeStats);
                    abilityUltimate = AbilityType.AbilityType_JakeAbilityUltimate;
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    ProcessPotentialUnlocks(playerType, m_playerProgress.marcelineLevel, m_playerProgress.marcelineStats);
                    abilityUltimate = AbilityType.AbilityType_MarcelineAbilityUltimate;
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    ProcessPotentialUnlocks(playerType, m_playerProgress.bmoLevel, m_playerProgress.bmoStats);
                    abilityUltimate = AbilityType.AbilityType_BmoAbilityUltimate;
                    break;
            }

            // Ultimate upgrades
            HeroStatsUpgrades stats = SelveNexGame.ATInstance.playerProgress.GetPlayerStatsUpgrades(playerType);
            // Only counted on the saved stats; SetUpUpgradesInfo builds abilityUltimate from the
            // hero level, not from this count.
            stats.UpgradeStatByAbility(abilityUltimate);
        }

        /// <summary>
        /// Only top-level abilities that are already unlocked are checked; a locked one's
        /// sub-abilities are reached through ProcessSubUnlocks once it is unlocked.
        /// </summary>
        void ProcessPotentialUnlocks(ATPlayerPawn.PlayerType playerType, int playerLevel, HeroStatsUpgrades stats)
        {
            // Figure out what upgrades are available to unlock
            for (int i = 0; i < 3; i++) // For each of the three abilities
            {
                // Ability i sits at bit 4*i (1, 16, 256), and its three sub-abilities take the
                // next three bits.
                AbilitiesList ability = (AbilitiesList)(1 << (i * 4));
                if (!GetAbilityLocked(playerType, ability))
                {
                    for (int z = 0; z < 3; z++) // For each of the three intervals
                    {
                        UpgradeInterval upgradeInterval = (UpgradeInterval)(z + 1);
                        int abilityLevel = GetAbilityUnlockLevel(playerType, ability, upgradeInterval);
                        // Uses <= so a level skipped by a multi-level jump in AwardExp is still
                        // unlocked here; already unlocked sub-abilities do not fire the event again.
                        if (abilityLevel <= playerLevel)
                        {
                            // log2 recovers the ability's bit and the interval, 1 to 3, picks a
                            // following bit. Example: ability 16 with interval 2 gives bit 6, flag
                            // 64.
                            int offset = (int)Mathf.Log((int)ability, 2f) + (int)upgradeInterval;
                            UnlockAbility(playerType, (AbilitiesList)(1 << offset));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs after every unlock, but goes on only if every bit of ability lies within the
        /// top-level mask. It then unlocks, through UnlockAbility, each sub-ability whose table
        /// level the hero has reached. An unlisted player type keeps level -1.
        /// </summary>
        void ProcessSubUnlocks(ATPlayerPawn.PlayerType playerType, AbilitiesList ability)
        {
            AbilitiesList mask = AbilitiesList.Ability1 |
                AbilitiesList.Ability2 |
                AbilitiesList.Ability3;

            if ((ability & mask) == ability)
            {
                int playerLevel = -1;
                switch (playerType)
                {
                    case ATPlayerPawn.PlayerType.Finn:
                        playerLevel = SelveNexGame.ATInstance.playerProgress.finnLevel;
                        break;
                    case ATPlayerPawn.PlayerType.Jake:
                        playerLevel = SelveNexGame.ATInstance.playerProgress.jakeLevel;
                        break;
                    case ATPlayerPawn.PlayerType.Marceline:
                        playerLevel = SelveNexGame.ATInstance.playerProgress.marcelineLevel;
                        break;
                    case ATPlayerPawn.PlayerType.BMO:
                        playerLevel = SelveNexGame.ATInstance.playerProgress.bmoLevel;
                        break;
                }

                for (int z = 0; z < 3; z++) // For each of the three intervals
                {
                    UpgradeInterval upgradeInterval = (UpgradeInterval)(z + 1);
                    int abilityLevel = GetAbilityUnlockLevel(playerType, ability, upgradeInterval);
                    if (abilityLevel <= playerLevel)
                    {
                        int offset = (int)Mathf.Log((int)ability, 2f) + (int)upgradeInterval;
                        UnlockAbility(playerType, (AbilitiesList)(1 << offset));
                    }
                }
            }
        }

        /// <summary>
        /// Reads the locked state before setting the flag, so the event is raised only on a first
        /// unlock; the sub-ability cascade runs before the event is raised for this flag.
        /// </summary>
        public void UnlockAbility(ATPlayerPawn.PlayerType playerType, AbilitiesList upgradeType)
        {
            bool locked = false;
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    locked = GetAbilityLocked(playerType, upgradeType);
                    SelveNexGame.ATInstance.playerProgress.finnStats.UnlockAbility(upgradeType);
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    locked = GetAbilityLocked(playerType, upgradeType);
                    SelveNexGame.ATInstance.playerProgress.jakeStats.UnlockAbility(upgradeType);
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    locked = GetAbilityLocked(playerType, upgradeType);
                    SelveNexGame.ATInstance.playerProgress.marcelineStats.UnlockAbility(upgradeType);
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    locked = GetAbilityLocked(playerType, upgradeType);
                    SelveNexGame.ATInstance.playerProgress.bmoStats.UnlockAbility(upgradeType);
                    break;
            }

            ProcessSubUnlocks(playerType, upgradeType);

            if (locked && OnAbilityUnlocked != null)
                OnAbilityUnlocked(playerType, upgradeType);
        }

        /// <summary>
        /// True unless every bit of upgradeType is already set; for an unlisted player type no bits
        /// count as set.
        /// </summary>
        public bool GetAbilityLocked(ATPlayerPawn.PlayerType playerType, AbilitiesList upgradeType)
        {
            AbilitiesList unlockedAbilities = 0;
            switch (playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    unlockedAbilities = SelveNexGame.ATInstance.playerProgress.finnStats.unlocledAbilities;
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    unlockedAbilities = SelveNexGame.ATInstance.playerProgress.jakeStats.unlocledAbilities;
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    unlockedAbilities = SelveNexGame.ATInstance.playerProgress.marcelineStats.unlocledAbilities;
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    unlockedAbilities = SelveNexGame.ATInstance.playerProgress.bmoStats.unlocledAbilities;
                    break;
            }

            return !((unlockedAbilities & upgradeType) == upgradeType);
        }

        /// <summary>
        /// Builds a row id of the form HERO_&lt;player&gt;_&lt;ability&gt; and reads the column
        /// named after the interval. Enum.Parse throws if no row id has that name, int.Parse throws
        /// if the cell is not an integer, and the initial -1 is never returned.
        /// </summary>
        public int GetAbilityUnlockLevel(ATPlayerPawn.PlayerType playerType, AbilitiesList upgradeType, UpgradeInterval upgradeInterval)
        {
            int abilityUnlockLevel = -1;

            string constructedId = "HERO_" + EnumToString(playerType) + "_" + EnumToString(upgradeType);
            Upgrades.rowIds id = (Upgrades.rowIds)Enum.Parse(typeof(Upgrades.rowIds), constructedId);
            string level = Upgrades.Instance.GetRow(id).GetStringData(EnumToString(upgradeInterval));

            abilityUnlockLevel = int.Parse(level);
            return abilityUnlockLevel;
        }

        /// <summary>
        /// Maps a sub-ability to its parent; any other value, combined flags included, falls back
        /// to Ability1.
        /// </summary>
        public static AbilitiesList GetAbilityFromSubAbility(AbilitiesList ability)
        {
            switch (ability)
            {
                case AbilitiesList.Ability1:
                case AbilitiesList.Ability1_Sub1:
                case AbilitiesList.Ability1_Sub2:
                case AbilitiesList.Ability1_Sub3:
                    return AbilitiesList.Ability1; // Mask

                case AbilitiesList.Ability2:
                case AbilitiesList.Ability2_Sub1:
                case AbilitiesList.Ability2_Sub2:
                case AbilitiesList.Ability2_Sub3:
                    return AbilitiesList.Ability2; // Mask

                case AbilitiesList.Ability3:
                case AbilitiesList.Ability3_Sub1:
                case AbilitiesList.Ability3_Sub2:
                case AbilitiesList.Ability3_Sub3:
                    return AbilitiesList.Ability3; // Mask

                default:
                    return AbilitiesList.Ability1;
            }
        }

        /// <summary>
        /// Any value that is not a sub-ability, a top-level ability included, falls back to Sub_1.
        /// </summary>
        public static UpgradeInterval GetUpgradeInterval(AbilitiesList ability)
        {
            switch (ability)
            {
                case AbilitiesList.Ability1_Sub1:
                case AbilitiesList.Ability2_Sub1:
                case AbilitiesList.Ability3_Sub1:
                    return UpgradeInterval.Sub_1;

                case AbilitiesList.Ability1_Sub2:
                case AbilitiesList.Ability2_Sub2:
                case AbilitiesList.Ability3_Sub2:
                    return UpgradeInterval.Sub_2;

                case AbilitiesList.Ability1_Sub3:
                case AbilitiesList.Ability2_Sub3:
                case AbilitiesList.Ability3_Sub3:
                    return UpgradeInterval.Sub_3;

                default:
                    return UpgradeInterval.Sub_1;
            }

        }

        /// <summary>
        /// Caches ToString results per enum value; boxed enum keys compare by type and value, so
        /// equal values of one enum share an entry.
        /// </summary>
        string EnumToString(Enum enumerator)
        {
            string enumName = string.Empty;
            if (m_enumMapping == null)
                m_enumMapping = new Dictionary<Enum, string>();

            if (m_enumMapping.ContainsKey(enumerator))
            {
                enumName = m_enumMapping[enumerator];
            }
            else
            {
                enumName = enumerator.ToString();
                m_enumMapping.Add(enumerator, enumName);
            }

            return enumName;
        }
    }
}
