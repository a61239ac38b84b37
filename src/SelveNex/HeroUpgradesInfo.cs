/*
 * Holds the values UpgradeManager derives from table data for one hero: an XP window for the
 * current level and a HeroStat per upgradeable stat. HeroExp does the level arithmetic on
 * cumulative XP, and GetHeroStatForAbility maps an ability type to the stat it draws on, grouping
 * types the same way HeroStatsUpgrades.UpgradeStatByAbility does.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// XP is cumulative: startingValue is the total needed to reach the current level and maxValue
    /// is the width of this level. With increments [100, 150] at level 2, startingValue is 100 and
    /// maxValue 150, the next level comes at 250, and currentValue 180 gives a fill of 80/150 with
    /// 70 still needed.
    /// </summary>
    public struct HeroExp
    {
        public int currentValue;
        public int startingValue;
        public int maxValue;
        public int GetNextLevelMinValue()
        {
            return GetNextLevelTotalValue() - currentValue;
        }
        public int GetNextLevelTotalValue()
        {
            return maxValue + startingValue;
        }
        public float GetFillValue()
        {
            return (float)(currentValue - startingValue) / (float)(maxValue);
        }
        /// <summary>
        /// Adds to the running total and reports whether the next-level threshold is reached; it
        /// does not move the window, so UpgradeManager.AwardExp rebuilds expInfo for the new level
        /// after a level is gained.
        /// </summary>
        public bool AddExp(int exp)
        {
            currentValue += exp;
            return currentValue >= GetNextLevelTotalValue();
        }
    }

    /// <summary>
    /// UpgradeManager keeps one instance per hero and refills its fields in place on load and on
    /// level-up.
    /// </summary>
    public class HeroUpgradesInfo
    {
        public HeroExp expInfo;

        public HeroStat basicAttack;
        public HeroStat defence;

        public HeroStat ability1;
        public HeroStat ability2;
        public HeroStat ability3;
        public HeroStat abilityUltimate;
        public HeroStat hp;
        public HeroStat accuracy;
        public HeroStat dodge;
        public HeroStat strength;

        /// <summary>
        /// Types outside the listed cases get default(HeroStat).
        /// </summary>
        public HeroStat GetHeroStatForAbility(AbilityType abilityType)
        {
            switch (abilityType)
            {
                case AbilityType.AbilityType_Heart:
                    return hp;

                case AbilityType.AbilityType_Dodge:
                    return dodge;


                case AbilityType.AbilityType_Accuracy:
                    return accuracy;

                case AbilityType.AbilityType_Attack:
                    return basicAttack;

                case AbilityType.AbilityType_Blocking:
                case AbilityType.AbilityType_PowerUp:
                case AbilityType.AbilityType_HealthRegen:
                    return defence;

                case AbilityType.AbilityType_FinnAbility1:
                case AbilityType.AbilityType_JakeAbility1:
                case AbilityType.AbilityType_BmoAbility1:
                case AbilityType.AbilityType_MarcelineAbility1:
                    return ability1;

                case AbilityType.AbilityType_FinnAbility2:
                case AbilityType.AbilityType_JakeAbility2:
                case AbilityType.AbilityType_BmoAbility2:
                case AbilityType.AbilityType_MarcelineAbility2:
                    return ability2;

                case AbilityType.AbilityType_FinnAbility3:
                case AbilityType.AbilityType_JakeAbility3:
                case AbilityType.AbilityType_BmoAbility3:
                case AbilityType.AbilityType_MarcelineAbility3:
                    return ability3;

                case AbilityType.AbilityType_FinnAbilityUltimate:
                case AbilityType.AbilityType_JakeAbilityUltimate:
                case AbilityType.AbilityType_BmoAbilityUltimate:
                case AbilityType.AbilityType_MarcelineAbilityUltimate:
                    return abilityUltimate;
            }

            return default(HeroStat);
        }

    }
}
