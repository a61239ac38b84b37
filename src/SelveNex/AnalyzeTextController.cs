/*
 * Builds localized analyze-panel strings by composing text IDs from fixed prefixes and translating
 * them through TextUtils in the Combat table. Embarrassing facts come from a numbered group: the
 * count configured for the fact ID in a GroupFactAssociation sets how many variants exist, and a
 * seed chooses one.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    //Class only for association between the Group ID & The number of facts that the group has
    [System.Serializable]
    public class GroupFactAssociation
    {
        //Data
        [SerializeField]
        private int m_factCount = 0;
        /// <summary>
        /// Fact ID matched against the one passed to GetLocalizedFact; its count gives how many
        /// numbered variants exist.
        /// </summary>
        [SerializeField]
        private string m_factTextID;

        //Properties
        public int FactCount { get { return m_factCount; } }
        public string FactTextID { get { return m_factTextID; } }
    }

    //This class store the data for the localization numbers for embarassing facts, embarassing facts etc
    public class AnalyzeTextController : BaseObject
    {
        #region DATA
        //Group Fact Association
        [SerializeField]
        private GroupFactAssociation[] m_groupFactAssociations;

        //Prefix
        private const string m_prefixEmbarrassingFact = "TID_Analyze_Embarassing_";
        private const string m_prefixImmunity = "TID_Analyze_Immune_";
        private const string m_prefixProne = "TID_Analyze_Prone_";

        //Bunk Effect
        private const string m_prefixBunkEffectTitle = "TID_BattleText_StatusEffect_";
        /// <summary>
        /// Appended after the effect name, so a description key is the title key plus _Desc.
        /// </summary>
        private const string m_postfixBunkEffectDesc = "_Desc";
        #endregion

        //Random For Randomize the embarassing facts
        Random m_random;

        public string GetPawnName(string pawnID)
        {
            return this.Localize(pawnID);
        }

        public string GetLocalizedFact(string factID, int seed)
        {
            //RANDOM
            m_random = new Random(seed);

            int l_factCount = this.GetFactCount(factID);
            
            // A fact ID with no configured group, or a count of 0, yields an empty string.
            if (l_factCount > 0)
            {
                // The drawn value is floored and shifted by one so suffixes start at 1; with count
                // 3 a draw of 1.7 gives key TID_Analyze_Embarassing_<factID>_2.
                int l_factIndex = Mathf.FloorToInt(m_random.Range(new MinMax(0, l_factCount)))+1;
                return this.Localize(m_prefixEmbarrassingFact + factID + "_" + l_factIndex);
            }

            return string.Empty;
        }

        //Gameplay tip
        public string GetGameplayTip(string tipID)
        {
            return this.Localize(tipID);
        }

        //Bunk effect data
        public string GetBunkEffectTitle(BunkEffectType bunkEffect)
        {
            return Localize(m_prefixBunkEffectTitle + bunkEffect.ToString());
        }

        public string GetBunkEffectDescription(BunkEffectType bunkEffect)
        {
            return Localize(m_prefixBunkEffectTitle + bunkEffect.ToString() + m_postfixBunkEffectDesc);
        }

        /// <summary>
        /// Picks the immune or prone prefix by flag, then appends the enum name to form the key.
        /// </summary>
        public string GetImmunity(BunkEffectType bunkEffect, bool immune)
        {
            string immunity = immune ? m_prefixImmunity : m_prefixProne;
            return TextUtils.Translate(immunity + bunkEffect.ToString(), LocalizationType.Combat);
        }

        //HELPER
        private string Localize(string TID)
        {
            return TextUtils.Translate(TID, LocalizationType.Combat);
        }

        private int GetFactCount(string factID)
        {
            // Linear search; the first matching entry wins if an ID appears twice, and an unknown
            // ID gives 0.
            for (int i = 0; i < m_groupFactAssociations.Length; i++)
            {
                if (m_groupFactAssociations[i].FactTextID==factID)
                {
                    return m_groupFactAssociations[i].FactCount;
                }
            }

            return 0;
        }

    }
}
