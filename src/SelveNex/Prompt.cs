/*
 * On-screen prompt showing localized text and, optionally, a button glyph. Start looks up the
 * button-press sound ID, caches the input actions and platform buttons databases, and deactivates
 * the object, so Show depends on Start having run. Show activates the object, resolves the glyph
 * through the action bound to the requested button, sets the animator's Visible bool and listens
 * for changes to its Active parameter; when Active turns false the object deactivates itself.
 * While visible with the Action button, Update plays a sound and raises OnAccept on each frame
 * confirm was pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class Prompt : MonoBehaviour
    {
        public enum Button
        {
            Action,
            Ability,
            None
        } 

        /// <summary>
        /// Inspector entry pairing a prompt button with an input action index; Show finds the entry
        /// for its button to choose which glyph to display.
        /// </summary>
        [Serializable]
        public class PromptButtonAction
        {
            public Button button;

            public InputActionTagIndex actionTagIndex;
        }

        public delegate void PromptAcceptedHandler();

        [SerializeField]
        private Localizable m_text;

        [SerializeField]
        private TMPro.TextMeshProUGUI m_buttonText;

        [SerializeField]
        private List<PromptButtonAction> m_buttonDefinitions;

        [SerializeField]
        private AnimatorWrapper m_animator;

        private Button m_targetButton;

        [SerializeField]
        private string m_buttonPressedAudioEvent = "sfx/gui/battle/gen/inv_itm_sel";

        private int m_buttonPressedAudioEventID;

        /// <summary>
        /// True from Show until Hide; Update reacts to confirm only while this is set.
        /// </summary>
        private bool m_visible;

        private int m_animHashActive = Animator.StringToHash("Active");

        private int m_animVisibleID = Animator.StringToHash("Visible");

        private InputActionsDatabase m_actionsDB;

        private PlatformButtonsDatabase m_buttonsDB;

        public event PromptAcceptedHandler OnAccept;

        protected void Start()
        {
            m_buttonPressedAudioEventID = Fabric.EventManager.GetIDFromEventName(m_buttonPressedAudioEvent);

            InputManager inputManager = SelveNexGame.ATInstance.inputManager;
            m_actionsDB = inputManager.inputActionsDB;
            m_buttonsDB = inputManager.buttonsDB;

            gameObject.SetActive(false);
        }

        public void Show(string text, Button button)
        {
            // enabling this here to ensure our Animator is enabled
            this.gameObject.SetActive(true);

            if (button != Button.None)
            {
                // Takes the first definition whose button matches.
                PromptButtonAction action = m_buttonDefinitions.Find(x => x.button == button);
                if (action == null)
                {
                    Debug.LogError("Button definition for " + button.ToString() + " not found.");
                }

                // The action tag index picks the input action, and that action's button id picks
                // the glyph text from the platform buttons database.
                InputAction inputAction = m_actionsDB.GetActionByIndex((int)action.actionTagIndex);
                ButtonSpriteInfo buttonInfo = m_buttonsDB.GetButtonInfo(inputAction.buttonId);
                m_buttonText.text = m_buttonsDB.GetButtonSpriteText(buttonInfo);
            }
            else
            {
                m_buttonText.text = string.Empty;
            }

            m_targetButton = button;

            m_text.SetID(text);
            m_text.Translate();

            SetVisible(true);

            // add the listener after the prompt is visible
            m_animator.AddParameterListener(m_animHashActive, OnActiveParamChanged);
        }

        /// <summary>
        /// Sets only the visible flag, without touching the animator, so Update reacts to confirm
        /// again.
        /// </summary>
        public void Reset()
        {
            m_visible = true;
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            m_visible = visible;
            m_animator.SetBool(m_animVisibleID, visible);
        }

        /// <summary>
        /// Only the Active parameter matters, and only its change to false deactivates the object.
        /// </summary>
        private void OnActiveParamChanged(int paramHash)
        {
            if (paramHash == m_animHashActive)
            {
                if (!m_animator.GetBool(m_animHashActive))
                {
                    this.gameObject.SetActive(false);
                }
            }
        }

        public void Update()
        {
            // Ability and None prompts never raise OnAccept from here; only Action prompts respond
            // to confirm.
            if (m_visible && m_targetButton == Button.Action)
            {
                if (SelveNexGame.ATInstance.inputManager.confirmWasPressed)
                {
                    Fabric.EventManager.Instance.PostEvent(m_buttonPressedAudioEventID, Fabric.EventAction.PlaySound, this.gameObject);
                    if (OnAccept != null)
                        OnAccept();
                }
            }
        }
    }
}
