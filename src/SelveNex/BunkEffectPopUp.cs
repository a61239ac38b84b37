/*
 * Combat pop-up for a status effect: it shows the translated effect name in both text fields, sets
 * the configured sound, and picks its animation clip by effect value.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class BunkEffectPopUp : CombatPopUp
    {
        [SerializeField]
        private string m_sndId;

        [SerializeField, HideInInspector]
        private int m_sndEvent;

        string m_bunkEfftctId = "TID_BattleText_StatusEffect_";
        protected override void Awake()
        {
            base.Awake();
            m_sndEvent = Fabric.EventManager.GetIDFromEventName(m_sndId);
        }
        protected override AnimationClip SetValues(int type, string value)
        {
            BunkEffectType bunkType = (BunkEffectType)type;
            string localizedText = TextUtils.Translate(m_bunkEfftctId + bunkType.ToString(), LocalizationType.Combat);
            m_hitText.Text.text = localizedText;
            m_aditionalText.Text.text = localizedText;
            m_soundEvent = m_sndEvent;
            // The index is log base 2 of the effect value, so an effect valued 8 uses
            // animations[3].
            return animations[(int)Mathf.Log((int)bunkType, 2)];
        }
    }
}
