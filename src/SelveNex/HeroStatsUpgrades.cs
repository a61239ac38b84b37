/*
 * Holds one hero's saved upgrade progress: how many upgrades each stat has taken, the running XP
 * total, carried battle state and a bit set of unlocked abilities. UpgradeManager reads the
 * counters and currentXP when it rebuilds a hero's derived stats, writes currentXP as experience
 * is awarded, and on level-up calls UpgradeStatByAbility and UnlockAbility on it. The class itself
 * only adds to these values; it never derives stat values from them.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    [Serializable]
    public class HeroStatsUpgrades
    {
        public int experience;

        /// <summary>
        /// The int counters from here on are upgrade counts, not stat values: UpgradeManager walks
        /// that many steps of a table row to turn a count into a value and power.
        /// </summary>
        public int basicAttack;
        public int defence;

        public int ability1;
        public int ability2;
        public int ability3;
        public int hp;
        public int accuracy;
        public int dodge;
        public float strength;
        public int ultimate;
        public int currentHPLost;
        public float currentUltimateBarFill;
        public int currentXP;

        /// <summary>
        /// Bit flags for abilities and their sub-abilities; this class only ever adds bits, through
        /// UnlockAbility.
        /// </summary>
        [EnumFlags] public AbilitiesList unlocledAbilities;

        /// <summary>
        /// Starts every counter, the XP and the carried HP loss and bar fill at zero; the caller
        /// chooses which abilities are open from the start.
        /// </summary>
        public HeroStatsUpgrades(AbilitiesList availableAbilities)
        {
            experience = 0;

            basicAttack = 0;
            defence = 0;

            ability1 = 0;
            ability2 = 0;
            ability3 = 0;
            hp = 0;
            accuracy = 0;
            dodge = 0;
            ultimate = 0;

            unlocledAbilities = availableAbilities;

            currentHPLost = 0;
            currentUltimateBarFill = 0;

            currentXP = 0;
        }

        /// <summary>
        /// Adds upgradeAmount to the counter the ability type feeds. Blocking, PowerUp and
        /// HealthRegen all share defence, and each hero's ability N type shares the one abilityN
        /// counter, so a counter means ability N of whichever hero owns this object. Types not
        /// listed change nothing. UpgradeManager calls this with an ultimate type and the default
        /// amount of 1 once per level-up event.
        /// </summary>
        public void UpgradeStatByAbility(AbilityType abilityType, int upgradeAmount = 1)
        {
            switch (abilityType)
            {
                case AbilityType.AbilityType_Heart:
                    hp += upgradeAmount;
                    break;

                case AbilityType.AbilityType_Dodge:
                    dodge += upgradeAmount;
                    break;
                case AbilityType.AbilityType_Accuracy:
                    accuracy += upgradeAmount;
                    break;

                case AbilityType.AbilityType_Attack:
                    basicAttack += upgradeAmount;
                    break;

                case AbilityType.AbilityType_Blocking:
                case AbilityType.AbilityType_PowerUp:
                case AbilityType.AbilityType_HealthRegen:
                    defence += upgradeAmount;
                    break;

                case AbilityType.AbilityType_FinnAbility1:
                case AbilityType.AbilityType_JakeAbility1:
                case AbilityType.AbilityType_BmoAbility1:
                case AbilityType.AbilityType_MarcelineAbility1:
                    ability1 += upgradeAmount;
                    break;

                case AbilityType.AbilityType_FinnAbility2:
                case AbilityType.AbilityType_JakeAbility2:
                case AbilityType.AbilityType_BmoAbility2:
                case AbilityType.AbilityType_MarcelineAbility2:
                    ability2 += upgradeAmount;
                    break;

                case AbilityType.AbilityType_FinnAbility3:
                case AbilityType.AbilityType_JakeAbility3:
                case AbilityType.AbilityType_BmoAbility3:
                case AbilityType.AbilityType_MarcelineAbility3:
                    ability3 += upgradeAmount;
                    break;

                case AbilityType.AbilityType_FinnAbilityUltimate:
                case AbilityType.AbilityType_JakeAbilityUltimate:
                case AbilityType.AbilityType_BmoAbilityUltimate:
                case AbilityType.AbilityType_MarcelineAbilityUltimate:
                    ultimate += upgradeAmount;
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A bitwise OR, so setting a flag that is already set changes nothing;
        /// UpgradeManager.UnlockAbility reads the locked state before calling this so it can tell a
        /// first unlock apart.
        /// </summary>
        public void UnlockAbility(AbilitiesList ability)
        {
            unlocledAbilities |= ability;
        }
    }
}
