/*
 * Fills a battle tooltip with the title, description and bunk effect line for the highlighted
 * battle action, or with the flee confirmation. BattleHUD supplies the attack-type colors, icons
 * and bunk effect icons, and TextUtils supplies the localized strings. Both public methods are
 * coroutines. Each switches the needed objects on, yields one frame so the layouts can resize,
 * then writes the content. They share the title and description widgets, so whichever ran last
 * decides what is shown.
 */
using UnityEngine;
using TMPro;
using System.Collections;
using UnityEngine.UI;


namespace Sellaren.SelveNex
{

    public class BattleAttackSelectionText : MonoBehaviour
    {
        [SerializeField]
        TextMeshProUGUI m_titleText = null;
        [SerializeField]
        Localizable m_descriptionText = null;
        [SerializeField]
        Localizable m_bunkEffectText = null;
        [SerializeField]
        Image m_attackTypeIcon = null;
        [SerializeField]
        Image m_bunkEffectIcon = null;
        [SerializeField]
        Image m_titleBackground = null;
        [SerializeField]
        Image m_descriptionBackground = null;
        [SerializeField]
        Color m_fleeBackgeoundColor;
        [SerializeField]
        Color m_originalBgColor;

        /// <summary>
        /// The description text as it reads right after the first translation in Awake.
        /// SetFleeConfirmationText puts it back after SetSelectionText has overwritten the same
        /// widget.
        /// </summary>
        string m_fleeCombatConfirmationText;

        private void Awake()
        {
            // Translating and caching here, before any selection text is written, is what keeps
            // the confirmation wording; reading it later would capture an ability description
            // instead.
            m_descriptionText.Translate();
            m_fleeCombatConfirmationText = m_descriptionText.Text.text;
        }

        /// <summary>
        /// A null action changes nothing. Only ability actions of the seven types tested below that
        /// have a non-empty description get the full box. Every other action falls through to the
        /// plain title with the description and bunk widgets hidden.
        /// </summary>
        public IEnumerator SetSelectionText(BattleAction action)
        {
            if (action != null)
            {
                // A locked action shows "???" as its title and, further down, the unlock-level
                // text instead of its description.
                m_titleText.text = action.isUnlocked ? action.name : "???";

                if (action is AbilityAction)
                {
                    AbilityAction abilityAction = (AbilityAction)action;
                    if (abilityAction.type == AttackType.Electro || abilityAction.type == AttackType.Flames || abilityAction.type == AttackType.Ice || abilityAction.type == AttackType.Jinx || abilityAction.type == AttackType.Righteousness || abilityAction.type == AttackType.Speedy || abilityAction.type == AttackType.Support)
                    {
                        if (abilityAction.description != string.Empty)
                        {
                            string descriptionOverride = string.Empty;
                            // The locked path casts the owner's info to PlayerPawnInfo and the
                            // action to SpecialAbilityAction, so a locked ability is expected to
                            // be a special ability of a player pawn.
                            if (!abilityAction.isUnlocked)
                            {
                                // Description Text Override
                                ATPlayerPawn.PlayerType pType = ((PlayerPawnInfo)action.owner.info).playerType;
                                AbilitiesList aType = ((SpecialAbilityAction)action).specialAbilityType;
                                descriptionOverride = GetAbilityLockedText(pType, aType);
                            }

                            // The value All counts as no bunk effect. Any other value gets the
                            // icon and the chance line, but only when the action is unlocked.
                            bool hasBunkEffect = abilityAction.bunkEffect != BunkEffectType.All;


                            EnableDescription(true, hasBunkEffect && action.isUnlocked);
                            // wait a frame to give the layouts time to update with the new text box size.
                            yield return null;

                            Color bgColor = Color.black, textColor = Color.black;
                            Sprite attackTypeIcon = null;
                            Singleton<InGameUI>.Instance.BattleHUD.GetAttackTypeInfo(action.type, ref bgColor, ref textColor, ref attackTypeIcon);
                            m_titleBackground.color = bgColor;
                            m_titleText.color = textColor;
                            m_attackTypeIcon.sprite = attackTypeIcon;

                            m_descriptionText.Text.text = action.isUnlocked ? action.description : descriptionOverride;

                            if (hasBunkEffect && action.isUnlocked)
                            {
                                m_bunkEffectIcon.sprite = Singleton<InGameUI>.Instance.BattleHUD.GetBunkEffectIcon(abilityAction.bunkEffect);

                                // The translation key is built from the enum name, so an effect
                                // value named X gives the key "TID_BattleText_ChanceToX".
                                string text = TextUtils.Translate("TID_BattleText_ChanceTo" + abilityAction.bunkEffect.ToString(), LocalizationType.Combat);
                                m_bunkEffectText.Translate(text);
                            }

                            // Ending here skips the fallback below, which would otherwise hide the
                            // description that was just filled.
                            yield break;
                        }
                    }
                }

                // Fallback for non-ability actions, other attack types and empty descriptions: the
                // title background returns to the serialized default and the title text to black.
                EnableDescription(false, false);
                m_titleBackground.color = m_originalBgColor;
                m_titleText.color = Color.black;
            }
        }

        /// <summary>
        /// Uses the flee background color and the action's own icon instead of the attack-type
        /// lookup. The description text is written only after the one-frame wait, in the same order
        /// as in SetSelectionText.
        /// </summary>
        public IEnumerator SetFleeConfirmationText(BattleAction action)
        {
            m_titleText.text = action.name;
            m_descriptionBackground.gameObject.SetActive(true);
            m_titleBackground.color = m_fleeBackgeoundColor;

            yield return null;

            m_descriptionText.Text.text = m_fleeCombatConfirmationText;
            m_attackTypeIcon.gameObject.SetActive(true);
            m_attackTypeIcon.sprite = action.icon;
        }

        /// <summary>
        /// The attack-type icon follows the description box, while the bunk effect icon and text
        /// follow their own flag.
        /// </summary>
        void EnableDescription(bool enable, bool hasBunkEffect)
        {
            m_descriptionBackground.gameObject.SetActive(enable);
            m_attackTypeIcon.gameObject.SetActive(enable);
            m_bunkEffectIcon.gameObject.SetActive(hasBunkEffect);
            m_bunkEffectText.gameObject.SetActive(hasBunkEffect);
        }
        /// <summary>
        /// Builds the locked text from the level at which the main ability behind this sub-ability
        /// unlocks. The upgrade interval is looked up from the sub-ability itself.
        /// </summary>
        string GetAbilityLockedText(ATPlayerPawn.PlayerType playerType, AbilitiesList ability)
        {
            AbilitiesList mainAbilityType = UpgradeManager.GetAbilityFromSubAbility(ability);
            UpgradeInterval interval = UpgradeManager.GetUpgradeInterval(ability);
            int unlockLevel = Singleton<UpgradeManager>.Instance.GetAbilityUnlockLevel(playerType, mainAbilityType, interval);

            string TID = "TID_Combat_Ability_Locked";
            // Every "{n}" in the translated string becomes the level, so an unlock level of 5
            // turns "{n}" into "5".
            return TextUtils.Translate(TID, LocalizationType.Combat).Replace("{n}", unlockLevel.ToString());
        }
    }
}
