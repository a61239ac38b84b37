/*
 * Menu option component that turns EventSystem select and deselect callbacks into
 * onOptionSelectionStateChanged events tagged with MenuIndex, and button input into
 * onOptionActionExecuted events carrying the matched action's menuAction. Either path plays a
 * highlight or select sound through the MenuManager singleton when one exists. Awake caches the
 * Selectable and Animator found on the same GameObject, and the animator later receives the
 * Highlighted and Pressed bools. MenuIndex and OptionActions are assigned from outside, so they
 * need to be set before selection or input reach the option.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Sellaren
{
    /// <summary>
    /// One option of a FrontendMenuOptionsList. Selection comes from the EventSystem and is
    /// reported to the owner by MenuIndex; the option's own actions run before the menu's.
    /// </summary>
    public class FrontendMenuOption : MonoBehaviour, ISelectHandler, IDeselectHandler
    {
        [SerializeField]
        private Localizable m_textLocalizable;

        protected Animator m_animator;

        /// <summary>
        /// The hashes are computed once per instance, so SetHighlighted and SetPressed skip a
        /// string lookup on every call; they only work if the Animator controller has bool
        /// parameters with exactly these names.
        /// </summary>
        private int m_animHashHighlighted = Animator.StringToHash("Highlighted");
        private int m_animHashPressed = Animator.StringToHash("Pressed");

        public FrontendMenuOptionsList Owner { get; set; }
        public MenuOptionIndex MenuIndex { get; set; }
        public List<MenuActionDef> OptionActions { get; set; }
        public Selectable Selectable { get; private set; }

        public event Action<MenuOptionIndex, bool> onOptionSelectionStateChanged;
        public event Action<MenuActionType> onOptionActionExecuted;

        protected virtual void Awake()
        {
            Selectable = GetComponent<Selectable>();
            m_animator = GetComponent<Animator>();
        }

        protected virtual void OnEnable()
        {
        }

        /// <summary>
        /// Shows the translation of a text id.
        /// </summary>
        public virtual void SetText(string text)
        {
            if (m_textLocalizable != null)
            {
                m_textLocalizable.Translate(text);
            }
        }

        /// <summary>
        /// Runs the first active option action mapped to the pressed button, through the owner's
        /// ExecuteMenuAction. Returns false when no action of the option takes the input.
        /// </summary>
        public bool OnInputAction(InputActionEventData inputEvent)
        {
            // With no action list assigned, the option never consumes input, and the caller sees
            // false so it can try other handling.
            if (OptionActions == null)
            {
                return false;
            }

            int actionsCount = OptionActions.Count;
            for (int i = 0; i < actionsCount; ++i)
            {
                // Only the first matching action fires, so later actions mapped to the same button
                // are never reached. The sound plays and true is returned even when nothing is
                // subscribed to the event.
                if (OptionActions[i].IsTriggeredBy(inputEvent.buttonId))
                {
                    PlaySound(MenuSoundType.Select);

                    if (onOptionActionExecuted != null)
                    {
                        onOptionActionExecuted(OptionActions[i].menuAction);
                    }
                    return true;
                }
            }

            return false;
        }

        public void SetSelected()
        {
            // Selecting through the EventSystem makes Unity call OnDeselect on the previously
            // selected object and OnSelect here. As a result, the selection event and the
            // highlight sound follow from this call as well.
            EventSystem.current.SetSelectedGameObject(gameObject);
        }

        public void SetHighlighted(bool highlighted)
        {
            // Both animator setters do nothing when the GameObject has no Animator, so options
            // without animation still work.
            if (m_animator != null)
            {
                m_animator.SetBool(m_animHashHighlighted, highlighted);
            }
        }

        public void SetPressed(bool pressed)
        {
            if (m_animator != null)
            {
                m_animator.SetBool(m_animHashPressed, pressed);
            }
        }

        void ISelectHandler.OnSelect(BaseEventData eventData)
        {
            FireSelectionStateChangedEvent(true);
        }

        void IDeselectHandler.OnDeselect(BaseEventData eventData)
        {
            FireSelectionStateChangedEvent(false);
        }

        protected void FireSelectionStateChangedEvent(bool selected)
        {
            // Only gaining selection plays the highlight sound; losing it is silent but is still
            // reported, with selected false.
            if (selected)
            {
                PlaySound(MenuSoundType.Highlight);
            }

            if (onOptionSelectionStateChanged != null)
            {
                onOptionSelectionStateChanged(MenuIndex, selected);
            }
        }

        private void PlaySound(MenuSoundType soundType)
        {
            if (Singleton<MenuManager>.HasInstance && Singleton<MenuManager>.Instance.MenuAudioManager != null)
            {
                Singleton<MenuManager>.Instance.MenuAudioManager.PlaySound(soundType, gameObject);
            }
        }
    }
}
