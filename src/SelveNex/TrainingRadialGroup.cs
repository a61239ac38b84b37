/*
 * Drives a radial training menu whose buttons sit on a fixed list of anchors. Init must run first:
 * it hides every anchor, gives each its index and the button prefab, and resolves the sound event
 * names into the IDs every later sound uses. Setup then fills the buttons from the
 * TrainingAbilities singleton's list. It places either one stat per anchor plus a player-type
 * special, or three player-type abilities on even anchors. Select and DeSelect show and hide the
 * name and description panel, OnConfirm upgrades or plays an error sound, and OnEnter and Close
 * fire the animator's show and hide triggers.
 */
namespace Sellaren.SelveNex
{
    using TMPro;
    using UnityEngine;
    using UnityEngine.Events;
    using Fabric;
    using System.Collections.Generic;

    /*! @brief Class responsible for handling all functions related to the training radial group*/
    public class TrainingRadialGroup : BaseObject
    {
        /// <summary>
        /// Anchor order is the button index used by Select, DeSelect and OnConfirm. SetupAbilities
        /// writes to anchors 0, 2 and 4, so that mode needs at least five anchors.
        /// </summary>
        [SerializeField] protected Animator m_menuAnimator;
        [SerializeField] protected List<TrainingButtonAnchor> m_TrainingButtonAnchors;
        [SerializeField] protected TrainingSelectionButton m_centralButton;
        /// <summary>
        /// Trigger hashes are computed once at construction, so the names must match trigger
        /// parameters on m_menuAnimator.
        /// </summary>
        protected int m_animShowActionMenuID = Animator.StringToHash("ShowActionMenu");
        private int m_animHideActionMenuID = Animator.StringToHash("HideActionMenu");

        [SerializeField] protected GameObject m_textRoot;
        [SerializeField] protected GameObject m_abilityDescRoot;
        [SerializeField] protected TextMeshProUGUI m_abilityText;
        [SerializeField] protected TextMeshProUGUI m_abilityDesc;
        /// <summary>
        /// Maps an ability type to a button background colour, read through GetColorFromAbility.
        /// </summary>
        [SerializeField] protected List<BackgroundColor> m_backgroundColors;
        [SerializeField]
        private string m_sndMenuOpenEvent = "sfx/gui/battle/gen/menu_open";
        [SerializeField]
        private string m_sndMenuHLightEvent = "sfx/gui/battle/gen/menu_hlight";
        [SerializeField]
        private string m_sndMenuHLightLockEvent = "sfx/gui/battle/gen/menu_hlight_lock";
        [SerializeField]
        private string m_sndMenuBackEvent = "sfx/gui/battle/gen/menu_back";
        [SerializeField]
        private string m_sndMenuErrorEvent = "sfx/gui/battle/gen/menu_error";
        /// <summary>
        /// Sound IDs filled by Init from the event name strings above. Until Init runs, they hold
        /// whatever was serialized.
        /// </summary>
        [SerializeField, HideInInspector]
        int m_sndMenuOpenEventID;
        [SerializeField, HideInInspector]
        int m_sndMenuHLightEventID;
        [SerializeField, HideInInspector]
        int m_sndMenuHLightLockEventID;
        [SerializeField, HideInInspector]
        int m_sndMenuBackEventID;
        [SerializeField, HideInInspector]
        int m_sndMenuErrorEventID;
        /*! @brief Initialiser for the training menu
        *   @param buttonPrefab training button prefab */
        public void Init(TrainingButton buttonPrefab)
        {
            // Anchors start hidden, and Setup later decides which ones become visible.
            for (int i = 0, iMax = m_TrainingButtonAnchors.Count; i < iMax; i++)
            {
                m_TrainingButtonAnchors[i].gameObject.SetActive(false);
                m_TrainingButtonAnchors[i].Init(i, buttonPrefab);
            }

            m_sndMenuBackEventID = EventManager.GetIDFromEventName(m_sndMenuBackEvent);
            m_sndMenuHLightEventID = EventManager.GetIDFromEventName(m_sndMenuHLightEvent);
            m_sndMenuHLightLockEventID = EventManager.GetIDFromEventName(m_sndMenuHLightLockEvent);
            m_sndMenuOpenEventID = EventManager.GetIDFromEventName(m_sndMenuOpenEvent);
            m_sndMenuErrorEventID = EventManager.GetIDFromEventName(m_sndMenuErrorEvent);
        }

        /*! @brief Function to close the training menu */
        public void Close()
        {
            // The hide trigger and the back sound fire together; the anchors' active states are
            // left unchanged.
            m_menuAnimator.SetTrigger(m_animHideActionMenuID);
            PostFabricEvent(m_sndMenuBackEventID);
        }

        /*! @brief Function to setup the training menu with the player data
        *   @param player player whose data needs to be used
        *   @param trainingType type of training menu, stats or abilities */
        public void Setup(ATPlayerPawn player, TrainingType trainingType)
        {
            // Any training type other than Stats or Abilities changes nothing.
            switch (trainingType)
            {
                case TrainingType.Stats:
                    SetupStats(player);
                    break;
                case TrainingType.Abilities:
                    SetupAbilities(player);
                    break;
            }
        }

        /// <summary>
        /// Linear search: the first entry with the same ability wins, and an ability with no entry
        /// falls back to white.
        /// </summary>
        private Color GetColorFromAbility(AbilityType ability)
        {
            for (int i = 0, iMax = m_backgroundColors.Count; i < iMax; i++)
            {
                if (ability == m_backgroundColors[i].Ability) return m_backgroundColors[i].Color;
            }

            return Color.white;
        }

        private void SetupStats(ATPlayerPawn player)
        {
            // Every anchor is shown. Anchors 0 to count-2 take the list entry with the same index,
            // and the last anchor is kept for the special chosen below. For example, with 5
            // anchors, anchors 0-3 get list entries 0-3 and anchor 4 gets the special. This needs
            // at least one anchor and at least count-1 list entries.
            int buttonCount = m_TrainingButtonAnchors.Count;

            for (int i = 0; i < buttonCount; i++)
            {
                m_TrainingButtonAnchors[i].gameObject.SetActive(true);

                if (i < buttonCount - 1)
                {
                    var trainingAbility = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[i];
                    m_TrainingButtonAnchors[i].Button.Setup(player, trainingAbility, GetColorFromAbility(trainingAbility.Type));
                }
            }

            // Player types with no case here keep a freshly constructed TrainingAbility. Two
            // player types share list entry 4, and the other two use entries 5 and 6.
            TrainingAbility specialAbility = new TrainingAbility();
            switch (player.playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                case ATPlayerPawn.PlayerType.Jake:
                    specialAbility = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[4];
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    specialAbility = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[5];
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    specialAbility = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[6];
                    break;
                default:
                    break;
            }    
            m_TrainingButtonAnchors[buttonCount - 1].Button.Setup(player, specialAbility, GetColorFromAbility(specialAbility.Type));
        }

        private void SetupAbilities(ATPlayerPawn player)
        {
            for (int i = 0, iMax = m_TrainingButtonAnchors.Count; i < iMax; i++)
            {
                // Only even-indexed anchors are shown; with five or six anchors those are 0, 2 and
                // 4, exactly the three filled below.
                m_TrainingButtonAnchors[i].gameObject.SetActive(i % 2 == 0);
            }

            // Each player type takes three consecutive list entries: 7-9, 10-12, 16-18 and 13-15
            // in case order. Unlisted types get no Button.Setup call, so the visible buttons keep
            // whatever they held before.
            switch (player.playerType)
            {
                case ATPlayerPawn.PlayerType.Finn:
                    var finnAbility0 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[7];
                    var finnAbility1 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[8];
                    var finnAbility2 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[9];

                    m_TrainingButtonAnchors[0].Button.Setup(player, finnAbility0, GetColorFromAbility(finnAbility0.Type));
                    m_TrainingButtonAnchors[2].Button.Setup(player, finnAbility1, GetColorFromAbility(finnAbility1.Type));
                    m_TrainingButtonAnchors[4].Button.Setup(player, finnAbility2, GetColorFromAbility(finnAbility2.Type));
                    break;
                case ATPlayerPawn.PlayerType.Jake:
                    var jakeAbility0 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[10];
                    var jakeAbility1 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[11];
                    var jakeAbility2 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[12];

                    m_TrainingButtonAnchors[0].Button.Setup(player, jakeAbility0, GetColorFromAbility(jakeAbility0.Type));
                    m_TrainingButtonAnchors[2].Button.Setup(player, jakeAbility1, GetColorFromAbility(jakeAbility1.Type));
                    m_TrainingButtonAnchors[4].Button.Setup(player, jakeAbility2, GetColorFromAbility(jakeAbility2.Type));
                    break;
                case ATPlayerPawn.PlayerType.Marceline:
                    var marcAbility0 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[16];
                    var marcAbility1 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[17];
                    var marcAbility2 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[18];

                    m_TrainingButtonAnchors[0].Button.Setup(player, marcAbility0, GetColorFromAbility(marcAbility0.Type));
                    m_TrainingButtonAnchors[2].Button.Setup(player, marcAbility1, GetColorFromAbility(marcAbility1.Type));
                    m_TrainingButtonAnchors[4].Button.Setup(player, marcAbility2, GetColorFromAbility(marcAbility2.Type));
                    break;
                case ATPlayerPawn.PlayerType.BMO:
                    var bmoAbility0 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[13];
                    var bmoAbility1 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[14];
                    var bmoAbility2 = Singleton<TrainingAbilities>.Instance.TrainingAbilityList[15];

                    m_TrainingButtonAnchors[0].Button.Setup(player, bmoAbility0, GetColorFromAbility(bmoAbility0.Type));
                    m_TrainingButtonAnchors[2].Button.Setup(player, bmoAbility1, GetColorFromAbility(bmoAbility1.Type));
                    m_TrainingButtonAnchors[4].Button.Setup(player, bmoAbility2, GetColorFromAbility(bmoAbility2.Type));
                    break;
                default:
                    break;
            }
        }

        /*! @brief Function to select a training button
       *   @param buttonIndex Index of the button */
        public void Select(int buttonIndex)
        {
            // A negative index means nothing is highlighted and is the only bound checked before
            // indexing; a hidden anchor is handled the same way. In both cases the texts are
            // cleared, but the panels keep their current visibility.
            if (buttonIndex >= 0 && m_TrainingButtonAnchors[buttonIndex].gameObject.activeSelf)
            {
                m_TrainingButtonAnchors[buttonIndex].Button.OnSelected();

                m_textRoot.SetActive(true);
                m_abilityDescRoot.SetActive(true);
                // A locked button shows a placeholder name and its location description, assigned
                // without translation, instead of the translated name and description.
                if (!m_TrainingButtonAnchors[buttonIndex].Button.Locked)
                {
                    m_abilityText.text = TextUtils.Translate(m_TrainingButtonAnchors[buttonIndex].Button.Ability.NameID, LocalizationType.Combat);
                    m_abilityDesc.text = TextUtils.Translate(m_TrainingButtonAnchors[buttonIndex].Button.Ability.DescID, LocalizationType.Combat);
                }
                else
                {
                    m_abilityText.text = "???";
                    m_abilityDesc.text = m_TrainingButtonAnchors[buttonIndex].Button.Ability.locationDesc;
                }
                PostFabricEvent(m_sndMenuHLightEventID);
            }
            else
            {
                m_abilityText.text = string.Empty;
                m_abilityDesc.text = string.Empty;
            }
        }

        /*! @brief Function to deselect a training button
        *   @param ButtonIndex Index of the button */
        public void DeSelect(int ButtonIndex)
        {
            // For any non-negative index the panels are hidden, even when the anchor is hidden.
            // The button itself only receives OnDeselected if its anchor is active.
            if (ButtonIndex >= 0)
            {
                m_textRoot.SetActive(false);
                m_abilityDescRoot.SetActive(false);

                if (m_TrainingButtonAnchors[ButtonIndex].gameObject.activeSelf)
                {
                    m_TrainingButtonAnchors[ButtonIndex].Button.OnDeselected();
                }
            }
        }

        /*! @brief Function to set direction of training arrow
        *   @param direction Direction in Vector2 */
        public void SetArrowDirection(Vector2 direction)
        {
            m_centralButton.SetArrowDirection(direction);
        }

        /*! @brief Function to set no direction of training arrow */
        public void SetArrowNone()
        {
            m_centralButton.SetArrowNone();
        }

        /*! @brief Function to confirm the selection of a particular training button
        *   @param ButtonIndex Index of the particular button */
        public void OnConfirm(int ButtonIndex)
        {
            // No bound or visibility check happens here, so callers must pass a valid anchor
            // index. IsUpgradable decides between confirming with the lock sound and playing the
            // error sound.
            if (m_TrainingButtonAnchors[ButtonIndex].Button.IsUpgradable())
            {
                m_TrainingButtonAnchors[ButtonIndex].Button.OnConfirm();
                PostFabricEvent(m_sndMenuHLightLockEventID);
            }
            else
            {
                PostFabricEvent(m_sndMenuErrorEventID);
            }       
        }

        /*! @brief Function to enter the training  menu */
        public void OnEnter()
        {
            m_menuAnimator.SetTrigger(m_animShowActionMenuID);
        }

        /*! @brief Function to post a fabric event
        *  @param eventID unique event */
        private void PostFabricEvent(int eventID)
        {
            // Every menu sound is posted through the EventManager singleton with this menu's
            // GameObject as the emitter.
            EventManager.Instance.PostEvent(eventID, EventAction.PlaySound, gameObject);
        }

        /*! @brief Function to make the menu open sound */
        private void PlayOpenSound()
        {
            PostFabricEvent(m_sndMenuOpenEventID);
        }

        private void SetMenuReadyForInteraction()
        {
        }

        private void ResetButtons()
        {
        }
    }

    /// <summary>
    /// Inspector-edited pair of ability type and colour, exposed read-only through its two
    /// properties.
    /// </summary>
    [System.Serializable]
    public class BackgroundColor
    {
        [SerializeField] private AbilityType m_ability;
        [SerializeField] private Color m_color;
        public AbilityType Ability { get { return m_ability; } }
        public Color Color { get { return m_color; } }
    }
}
