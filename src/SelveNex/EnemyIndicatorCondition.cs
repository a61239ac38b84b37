/*
 * A serializable rule that compares an enemy's level with the highest hero level held by
 * EnemyLevelIndicatorController. It also carries the sprite and the level-display flag to use when
 * the rule matches, and Test can be handed out as a ConditionTestHandler delegate.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    [System.Serializable]
    public class EnemyIndicatorCondition {
        public enum ConditionType {
            HeroNOrMoreLevelsLessThan,
            HeroNLevelsLessThan,
            HeroNLevelsHigherThan,
            HeroNOrMoreLevelsHigherThan
        }
        public delegate bool ConditionTestHandler(int enemyLevel);

        [SerializeField]
        ConditionType m_conditionType;
        [SerializeField]
        int m_value;
        [SerializeField]
        Sprite m_sprite = null;
        [SerializeField]
        bool m_displayEnemyLevel;

        /// <summary>
        /// Example with m_value 2 and enemy level 10: HeroNOrMoreLevelsLessThan passes for hero
        /// level 8 or lower, HeroNLevelsLessThan only at 8, HeroNLevelsHigherThan only at 12, and
        /// HeroNOrMoreLevelsHigherThan at 12 or higher.
        /// </summary>
        public bool Test(int enemyLevel) {
            int heroHighestLevel = EnemyLevelIndicatorController.Instance.HighestHeroLevel;
            bool isTestPassed = false;

            switch (m_conditionType) {
                case ConditionType.HeroNOrMoreLevelsLessThan:
                    isTestPassed = heroHighestLevel <= enemyLevel - m_value;
                    break;
                case ConditionType.HeroNLevelsLessThan:
                    isTestPassed = heroHighestLevel == enemyLevel - m_value;
                    break;
                case ConditionType.HeroNLevelsHigherThan:
                    isTestPassed = heroHighestLevel == enemyLevel + m_value;
                    break;
                case ConditionType.HeroNOrMoreLevelsHigherThan:
                    isTestPassed = heroHighestLevel >= enemyLevel + m_value;
                    break;
            }

            return isTestPassed;
        }
        /// <summary>
        /// The delegate is bound to this instance, so each call reads this condition's fields and
        /// the current highest hero level.
        /// </summary>
        public ConditionTestHandler GetDelegate() {
            return Test;
        }
        public Sprite GetSprite() {
            return m_sprite;
        }
        public bool GetDisplayEnemyLevel() {
            return m_displayEnemyLevel;
        }
    }
}
