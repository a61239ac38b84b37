/*
 * Shows the icon of a newly unlocked ability tier and animates it in. Awake builds a lookup from
 * player type and upgrade ability to a position in the TrainingAbilities list. Display maps the
 * sub-ability to its parent ability and upgrade interval, picks the Level3, Level5 or Level7 icon
 * at that position and fires the Visible trigger. Available reports whether the base layer is in
 * its HIDDEN state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class ResultAbilityUnlock : BaseObject
    {
        [SerializeField]
        private Image m_image;

        private Animator m_animator;

        /// <summary>
        /// Player type, then upgrade ability, to an index into the TrainingAbilities list.
        /// </summary>
        private Dictionary<ATPlayerPawn.PlayerType, Dictionary<AbilitiesList, int>> m_abilityMapping;

        private int m_animVisibleID = Animator.StringToHash("Visible");

        /// <summary>
        /// A full path hash, so it is compared with fullPathHash of layer 0 rather than the short
        /// state name hash.
        /// </summary>
        private int m_availableID = Animator.StringToHash("Base Layer.HIDDEN");

        protected override void Awake()
        {
            base.Awake();

            m_animator = GetComponent<Animator>();

            MapIcons();
        }

        public bool Available()
        {
            // get the layer ability animator state
            AnimatorStateInfo layerStateInfo = m_animator.GetCurrentAnimatorStateInfo(0);
            if (layerStateInfo.fullPathHash == m_availableID)
            {
                return true;
            }
            return false;
        }

        public void Display(ATPlayerPawn.PlayerType playerType, AbilitiesList ability)
        {
            // The sub-ability yields both the parent ability used as the lookup key and the
            // interval that picks the icon tier; a player or ability missing from the mapping
            // throws KeyNotFoundException.
            AbilitiesList upgradeAbility = UpgradeManager.GetAbilityFromSubAbility(ability);
            UpgradeInterval upgradeInterval = UpgradeManager.GetUpgradeInterval(ability);
            int index = m_abilityMapping[playerType][upgradeAbility];

            m_image.overrideSprite = ExtractIcon(index, upgradeInterval);

            m_animator.SetTrigger(m_animVisibleID);
        }

        private Sprite ExtractIcon(int index, UpgradeInterval interval)
        {
            Sprite image = null;
            // Sub_1 gives Level3Icon, Sub_2 Level5Icon and Sub_3 Level7Icon; any other interval
            // returns null, which clears the override so the Image shows its own sprite.
            switch (interval)
            {
                case UpgradeInterval.Sub_1:
                    image = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[index].Level3Icon;
                    break;
                case UpgradeInterval.Sub_2:
                    image = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[index].Level5Icon;
                    break;
                case UpgradeInterval.Sub_3:
                    image = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[index].Level7Icon;
                    break;
            }

            return image;
        }

        private void MapIcons()
        {
            // Built once per instance; entries with PlayerType None are skipped, and a repeated
            // player and upgrade pair makes Dictionary.Add throw ArgumentException.
            if (m_abilityMapping == null)
            {
                m_abilityMapping = new Dictionary<ATPlayerPawn.PlayerType, Dictionary<AbilitiesList, int>>();
                List<TrainingAbility> trainingAbilities = Singleton<TrainingAbilities>.Instance.TrainingAbilityList;
                for (int i = 0; i < trainingAbilities.Count; i++)
                {
                    TrainingAbility trainingAbility = trainingAbilities[i];
                    if (trainingAbility.PlayerType != ATPlayerPawn.PlayerType.None)
                    {
                        if (m_abilityMapping.ContainsKey(trainingAbility.PlayerType) == false)
                        {
                            m_abilityMapping.Add(trainingAbility.PlayerType, new Dictionary<AbilitiesList, int>());
                        }
                        // Stores the list position i, which ExtractIcon uses to index back into
                        // the same list.
                        m_abilityMapping[trainingAbility.PlayerType].Add(trainingAbility.UpgradeType, i);
                    }
                }
            }
        }
    }
}
