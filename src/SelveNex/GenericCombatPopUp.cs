/*
 * Turns a generic combat pop-up type and a value into the main text, the secondary text and the
 * sound event of a CombatPopUp, and picks the animation clip to play. Awake resolves the inspector
 * sound event names into Fabric event IDs once. SetValues then runs three switches over the type:
 * main text first, then additional text, then sound. Fixed outcomes show a translated label, while
 * hits, blocked hits, overskronked and free text show the value string as given. The Text type is
 * rewritten to NoEffect after its text is set, so its remaining steps follow NoEffect.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class GenericCombatPopUp : CombatPopUp {

        /// <summary>
        /// Fabric event names entered in the inspector; Awake turns several of them into the IDs
        /// stored in the hidden int fields below.
        /// </summary>
        [SerializeField]
        private string m_sndBlockedId;
        [SerializeField]
        private string m_sndBlockedHitId;
        [SerializeField]
        private string m_sndHitId;
        [SerializeField]
        private string m_sndImmuneId;
        [SerializeField]
        private string m_sndMissedId;
        [SerializeField]
        private string m_sndWeakId;
        [SerializeField]
        private string m_sndGoodAttackId;
        [SerializeField]
        private string m_sndGreatAttackId;
        [SerializeField]
        private string m_sndOverskronkedId;
        [SerializeField]
        private string m_sndTextPopUPId;
        [SerializeField]
        private string m_sndNoEffectId;

        /// <summary>
        /// Hidden serialized IDs that Awake overwrites on every wake from the event names above.
        /// </summary>
        [SerializeField,HideInInspector]
        private int m_sndBlocked;
        [SerializeField,HideInInspector]
        private int m_sndBlockedHit;
        [SerializeField,HideInInspector]
        private int m_sndHit;
        [SerializeField,HideInInspector]
        private int m_sndImmune;
        [SerializeField,HideInInspector]
        private int m_sndMissed;
        [SerializeField,HideInInspector]
        private int m_sndOverskronked;
        [SerializeField,HideInInspector]
        private int m_sndNoEffect;

        /// <summary>
        /// Localization keys that SetValues passes to Translate on the main and secondary text
        /// fields.
        /// </summary>
        private string m_blockedId = "TID_BattleText_Blocked";
        private string m_immuneId = "TID_BattleText_Immune";
        private string m_missedId = "TID_BattleText_Missed";
        private string m_noEffectId = "TID_BattleText_NoEffect";
        private string m_chargingId = "TID_BattleText_Charging";
        private string m_blockingId = "TID_BattleText_Blocking";
        private string m_overskronkedId = "TID_BattleText_Attack_Overkill";

        protected override void Awake()
        {
            base.Awake();

            // Each name is looked up once here, so SetValues only assigns stored ints.
            m_sndBlocked = Fabric.EventManager.GetIDFromEventName(m_sndBlockedId);
            m_sndBlockedHit = Fabric.EventManager.GetIDFromEventName(m_sndBlockedHitId);
            m_sndHit = Fabric.EventManager.GetIDFromEventName(m_sndHitId);
            m_sndImmune = Fabric.EventManager.GetIDFromEventName(m_sndImmuneId);
            m_sndMissed = Fabric.EventManager.GetIDFromEventName(m_sndMissedId);
            m_sndOverskronked = Fabric.EventManager.GetIDFromEventName(m_sndOverskronkedId);
            m_sndNoEffect = Fabric.EventManager.GetIDFromEventName(m_sndNoEffectId);
        }

        /// <summary>
        /// The int type is cast to GenericPopUpType. The value string is used only for BlockedHit,
        /// StandartHit, Overskronked and Text.
        /// </summary>
        protected override AnimationClip SetValues(int type, string value) {
            GenericPopUpType popUpType = (GenericPopUpType)type;

            switch (popUpType) {
                case GenericPopUpType.Blocked:
                    m_hitText.Translate(m_blockedId);
                    break;
                case GenericPopUpType.BlockedHit:
                    m_hitText.Text.text = value;
                    break;
                case GenericPopUpType.ImmuneBoggled:
                case GenericPopUpType.ImmuneFlipOut:
                case GenericPopUpType.ImmuneFlumped:
                case GenericPopUpType.ImmuneFreeze:
                case GenericPopUpType.ImmuneOverheat:
                case GenericPopUpType.ImmunePooBrain:
                case GenericPopUpType.ImmuneShocked:
                case GenericPopUpType.ImmuneSleepy:
                    m_hitText.Translate(m_immuneId);
                    break;
                case GenericPopUpType.Miss:
                case GenericPopUpType.MissEnemy:
                    m_hitText.Translate(m_missedId);
                    break;
                case GenericPopUpType.NoEffect:
                    m_hitText.Translate(m_noEffectId);
                    break;
                case GenericPopUpType.StandartHit:
                    m_hitText.Text.text = value;
                    break;
                case GenericPopUpType.Charging:
                    m_hitText.Translate(m_chargingId);
                    break;
                case GenericPopUpType.Blocking:
                    m_hitText.Translate(m_blockingId);
                    break;
                case GenericPopUpType.Overskronked:
                    m_hitText.Text.text = value;
                    break;
                case GenericPopUpType.Text:
                    m_hitText.Text.text = value;
                    // From here on, Text is handled as NoEffect: the additional text is cleared,
                    // the NoEffect sound is set and the NoEffect clip is returned. The Text cases
                    // in the later switches are therefore not reached.
                    popUpType = GenericPopUpType.NoEffect;
                    break;
            }

            // Only Overskronked gets a translated secondary label; every other listed type empties
            // the secondary text.
            switch (popUpType) {
                case GenericPopUpType.Blocked:
                case GenericPopUpType.BlockedHit:
                case GenericPopUpType.Miss:
                case GenericPopUpType.MissEnemy:
                case GenericPopUpType.NoEffect:
                case GenericPopUpType.StandartHit:
                case GenericPopUpType.Charging:
                case GenericPopUpType.Blocking:
                case GenericPopUpType.Text:
                case GenericPopUpType.ImmuneBoggled:
                case GenericPopUpType.ImmuneFlipOut:
                case GenericPopUpType.ImmuneFlumped:
                case GenericPopUpType.ImmuneFreeze:
                case GenericPopUpType.ImmuneOverheat:
                case GenericPopUpType.ImmunePooBrain:
                case GenericPopUpType.ImmuneShocked:
                case GenericPopUpType.ImmuneSleepy:
                    m_aditionalText.Text.text = string.Empty;
                    break;
                case GenericPopUpType.Overskronked:
                    m_aditionalText.Translate(m_overskronkedId);
                    break;
            }

            // Charging and Blocking set the sound event to 0 rather than to a resolved ID.
            switch (popUpType) {
                case GenericPopUpType.Blocked:
                    m_soundEvent = m_sndBlocked;
                    break;
                case GenericPopUpType.BlockedHit:
                    m_soundEvent = m_sndBlockedHit;
                    break;
                case GenericPopUpType.StandartHit:
                    m_soundEvent = m_sndHit;
                    break;
                case GenericPopUpType.Overskronked:
                    m_soundEvent = m_sndOverskronked;
                    break;
                case GenericPopUpType.ImmuneBoggled:
                case GenericPopUpType.ImmuneFlipOut:
                case GenericPopUpType.ImmuneFlumped:
                case GenericPopUpType.ImmuneFreeze:
                case GenericPopUpType.ImmuneOverheat:
                case GenericPopUpType.ImmunePooBrain:
                case GenericPopUpType.ImmuneShocked:
                case GenericPopUpType.ImmuneSleepy:
                    m_soundEvent = m_sndImmune;
                    break;
                case GenericPopUpType.Miss:
                case GenericPopUpType.MissEnemy:
                    m_soundEvent = m_sndMissed;
                    break;
                case GenericPopUpType.NoEffect:
                    m_soundEvent = m_sndNoEffect;
                    break;
                case GenericPopUpType.Charging:
                case GenericPopUpType.Blocking:
                case GenericPopUpType.Text:
                    m_soundEvent = 0;
                    break;
            }

            // The clip index is the enum's numeric value, so the animations array must follow
            // GenericPopUpType order. For Text, this returns the NoEffect clip.
            return animations[(int)popUpType];
        }
    }
}
