/*
 * Plays the on-screen part of a transition started by TransitionController. Awake decides whether
 * the background is overridden, caches components, maps each transition type to an animator
 * trigger, and subscribes to the controller's begin and end events. On begin it applies the
 * configuration's material, texture and translated text, then fires that type's trigger. Animation
 * event values then raise OnTransitionIdle or re-enable input. On end it waits the configuration's
 * delay, fires the return trigger and drops the configuration, so an end must follow a begin.
 */
namespace Sellaren.SelveNex
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using TMPro;
    using UnityEngine;
    using UnityEngine.UI;

    /*! @brief Class responsible for handling animations and text displayed in a transition */
    public class TransitionHUD : BaseObject
    {
        // Delegates

        /*! @brief Delegate for when a transition should go into an idle state */
        public delegate void OnTransitionHudEventHandler();

        /*! @brief Enum to hold the different platforms */
        [Flags]
        private enum Platform
        {
            /// <summary>
            /// Bit flags, so several platforms can be combined in m_overridePlatforms.
            /// </summary>
            PC = 1 << 0,
            PS4 = 1 << 1,
            XB1 = 1 << 2,
            Switch = 1 << 3,
        }

        // The actual event
        public OnTransitionHudEventHandler OnTransitionIdle;

        // Animation control

        [SerializeField] private Image m_background;
        [SerializeField] private RawImage m_overrideBackground;
        [SerializeField] private Image m_image;
        [SerializeField] private TextMeshProUGUI m_text;

        [SerializeField, EnumFlags] private Platform m_overridePlatforms;
        private Platform m_currentPlatform;
        [SerializeField] private Animator m_animator;
        private int m_animCombatStandardID = Animator.StringToHash("CombatStandard");
        private int m_animCombatAmbushID = Animator.StringToHash("CombatAmbush");
        private int m_animCombatSneakID = Animator.StringToHash("CombatSneak");
        private int m_animInterrogationID = Animator.StringToHash("Interrogation");
        private int m_animReturnID = Animator.StringToHash("Return");
        private int m_animOverrideID = Animator.StringToHash("Override");

        private TransitionController m_controller;
        private Dictionary<TransitionController.TransitionType, int> m_transitionLookup;
        private TransitionConfiguration m_currentConfig;
        private ShaderPropertyAnimator m_shaderPropAnimator;

        private bool m_overrideBG;

        protected override void Awake()
        {
            m_currentPlatform = Platform.PC;
            // The current platform is always PC here, so this is true exactly when the PC bit is
            // set in the mask. For example, PC|Switch (1001b) & PC (0001b) equals PC, giving true.
            m_overrideBG = (m_overridePlatforms & m_currentPlatform) == m_currentPlatform;
            // Replaces any serialized animator reference with the Animator on this GameObject.
            m_animator = GetComponent<Animator>();
            // The controller singleton must be reachable in this Awake, because both events are
            // subscribed on it.
            m_controller = Singleton<TransitionController>.Instance;
            m_shaderPropAnimator = m_background.gameObject.GetComponent<ShaderPropertyAnimator>();

            InitializeLookup();
            SubscribeEvents();
        }

        /*! @brief Function to initialise an animation lookup table */
        private void InitializeLookup()
        {
            // Every TransitionType gets an entry, so the lookup in OnTransitionBegin finds each
            // type; a new type must be added here as well.
            m_transitionLookup = new Dictionary<TransitionController.TransitionType, int>();
            m_transitionLookup.Add(TransitionController.TransitionType.CombatStandard, m_animCombatStandardID);
            m_transitionLookup.Add(TransitionController.TransitionType.CombatAmbush, m_animCombatAmbushID);
            m_transitionLookup.Add(TransitionController.TransitionType.CombatSneak, m_animCombatSneakID);
            m_transitionLookup.Add(TransitionController.TransitionType.Interrogation, m_animInterrogationID);
        }

        /*! @brief Function to subscribe to controller events*/
        private void SubscribeEvents()
        {
            m_controller.OnTransitionBegin += OnTransitionBegin;
            m_controller.OnTransitionEnd += OnTransitionEnd;
        }

        /*! @brief Function to handle animation events for a transition*/
        private void HandleAnimationEvent(string value)
        {
            // Values other than Idle and EnableControls are ignored. The controller's
            // TransitionBegin disables input, and the EnableControls case is what turns it back
            // on.
            switch (value)
            {
                case "Idle":
                    if (OnTransitionIdle != null) OnTransitionIdle();
                    break;
                case "EnableControls":
                    SelveNexGame.ATInstance.inputManager.EnableInput();
                    break;
            }
        }

        /*! @brief Function fired when a transition begins*/
        private void OnTransitionBegin(TransitionConfiguration configuration)
        {
            // The texture is only swapped when overriding; otherwise the override image keeps its
            // earlier texture.
            if (m_overrideBG)
            {
                m_overrideBackground.texture = configuration.sprite;
            }

            m_currentConfig = configuration;
            m_background.material = configuration.transitionMaterial;
            m_shaderPropAnimator.RefreshMaterial();

            m_image.enabled = true;
            m_text.enabled = true;

            m_text.text = TextUtils.Translate(configuration.text, LocalizationType.Generic);

            // Both animator parameters are refreshed on every begin, so the Override flag always
            // follows m_overrideBG.
            m_animator.SetBool(m_animOverrideID, m_overrideBG);
            m_animator.SetTrigger(m_transitionLookup[configuration.transitionType]);
        }

        private void OnTransitionEnd(TransitionController.TransitionType transitionType)
       {
            // Requires a preceding begin, since the delay comes from the configuration stored at
            // that point.
            StartCoroutine(StageTransitionEnd(m_currentConfig.delay));
       }

        private IEnumerator StageTransitionEnd(float delay)
        {
            yield return new WaitForSeconds(delay);
            m_animator.SetTrigger(m_animReturnID);
            // Cleared only after the return trigger fires, so the next begin starts with no
            // leftover configuration.
            m_currentConfig = null;
        }
    }
}
