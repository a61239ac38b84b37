/*
 * Fills a stat-change combat pop-up. It picks the text for one of six StatPopUpType levels, writes
 * it to both text fields, picks a sound event and returns the matching animation clip. The very
 * and extra positive levels use a randomly numbered localization key, the very and extra negative
 * levels use fixed keys, and plain Positive and Negative show the value string as given. SetIcon
 * sets the pop-up's icon separately.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex {
    public class StatsCombatPopUp : CombatPopUp {

        public enum StatPopUpType {
            ExtraPositive,
            VeryPositive,
            Positive,
            Negative,
            VeryNegative,
            ExtraNegative
        }

        [SerializeField]
        private string m_sndStatsUpId;
        [SerializeField]
        private string m_sndStatsDownId;
        [SerializeField]
        private string m_sndWeakId;
        [SerializeField]
        private string m_sndGoodAttackId;
        [SerializeField]
        private string m_sndGreatAttackId;

        /// <summary>
        /// No code here turns the name fields above into these IDs; they hold their serialized
        /// values.
        /// </summary>
        [SerializeField]
        private int m_sndStatsUp;
        [SerializeField]
        private int m_sndStatsDown;
        [SerializeField]
        private int m_sndWeak;
        [SerializeField]
        private int m_sndGoodAttack;
        [SerializeField]
        private int m_sndGreatAttack;

        [SerializeField]
        private Image m_icon = null;

        /// <summary>
        /// Base localization keys. The two positive keys get a number appended in SetValues.
        /// </summary>
        private string m_veryPositiveId = "TID_BattleText_Attack_Good_";
        private string m_extraPositiveId = "TID_BattleText_Attack_Great_";
        private string m_veryNegativeId = "TID_BattleText_Weak";
        private string m_extraNegativeId = "TID_BattleText_VeryWeak";

        public void SetIcon(Sprite icon) {
            m_icon.sprite = icon;
        }

        protected override AnimationClip SetValues(int type, string value)
        {
            StatsCombatPopUp.StatPopUpType statPopUpType = (StatsCombatPopUp.StatPopUpType)type;
            string newString = value;
            switch (statPopUpType)
            {
                case StatsCombatPopUp.StatPopUpType.ExtraPositive:
                    // The suffix comes from the game's random generator called with bounds 1 and 6
                    // and is appended to the key, giving a key such as
                    // TID_BattleText_Attack_Great_3.
                    int extraID = SelveNexGame.ATInstance.random.Range(1, 6);
                    newString = TextUtils.Translate(m_extraPositiveId + extraID, LocalizationType.Combat);
                    break;
                case StatsCombatPopUp.StatPopUpType.VeryPositive:
                    int veryID = SelveNexGame.ATInstance.random.Range(1, 6);
                    newString = TextUtils.Translate(m_veryPositiveId + veryID, LocalizationType.Combat);
                    break;
                case StatsCombatPopUp.StatPopUpType.VeryNegative:
                    newString = TextUtils.Translate(m_veryNegativeId, LocalizationType.Combat);
                    break;
                case StatsCombatPopUp.StatPopUpType.ExtraNegative:
                    newString = TextUtils.Translate(m_extraNegativeId, LocalizationType.Combat);
                    break;
            }

            // The main and additional text fields receive the same string.
            m_hitText.Text.text = newString;
            m_aditionalText.Text.text = newString;

            switch (statPopUpType)
            {
                case StatPopUpType.Negative:
                    m_soundEvent = m_sndStatsDown;
                    break;
                case StatPopUpType.VeryNegative:
                case StatPopUpType.ExtraNegative:
                    m_soundEvent = m_sndWeak;
                    break;
                case StatPopUpType.Positive:
                    m_soundEvent = m_sndStatsUp;
                    break;
                case StatPopUpType.VeryPositive:
                    m_soundEvent = m_sndGoodAttack;
                    break;
                case StatPopUpType.ExtraPositive:
                    m_soundEvent = m_sndGreatAttack;
                    break;
            }


            // The clip index equals the enum value, from ExtraPositive at 0 to ExtraNegative at 5.
            return animations[(int)statPopUpType];
        }
    }
}
