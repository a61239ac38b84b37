/*
 * Shows or hides one of three pause menu page animators when a PauseMenuPageVisibilityEvent
 * arrives on the UI event bus. The bus is cached in Awake, and the handler is registered in
 * OnEnable and removed in OnDisable, so pages only react while this component is enabled. The
 * event's page type selects the animator, and its visible flag is written to that animator's
 * Visible bool.
 */
using System;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PauseSubMenuPage : UnscaledUpdateObject, IUIEventHandler
    {
        [SerializeField]
        private AnimatorWrapper m_animPageLeft;

        [SerializeField]
        private AnimatorWrapper m_animPageRight;

        [SerializeField]
        private AnimatorWrapper m_animPageDouble;

        private UIEventBus m_uiEventBus;

        /// <summary>
        /// Hashed once per instance; all three animators share the same Visible parameter.
        /// </summary>
        private int m_animHashVisible = Animator.StringToHash("Visible");

        protected override void Awake()
        {
            base.Awake();

            // Cached here because OnEnable and OnDisable both use it, and Unity runs Awake before
            // the first OnEnable.
            m_uiEventBus = SelveNexGame.ATInstance.uiEventBus;
        }

        protected override void OnEnable()
        {
            base.OnEnable();

            m_uiEventBus.RegisterHandler<ATUIEvent.PauseMenuPageVisibilityEvent>(this);
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            m_uiEventBus.UnregisterHandler<ATUIEvent.PauseMenuPageVisibilityEvent>(this);
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            // The cast expects an ATUIEvent; only PauseMenuPageVisibility events are registered
            // here, and any other type falls through the switch untouched.
            ATUIEvent evt = (ATUIEvent)uiEvent;
            ATUIEventType eventType = evt.eventType;
            switch (eventType)
            {
                case ATUIEventType.PauseMenuPageVisibility:
                    ATUIEvent.PauseMenuPageVisibilityEvent pageVisibilityEvent = (ATUIEvent.PauseMenuPageVisibilityEvent)evt;
                    SetPageVisibility(pageVisibilityEvent.pageType, pageVisibilityEvent.visible);
                    break;
            }
        }

        /// <summary>
        /// A page type whose animator is unassigned is skipped silently, and an unlisted page type
        /// does nothing.
        /// </summary>
        private void SetPageVisibility(PauseMenuPageType pageType, bool visible)
        {
            switch (pageType)
            {
                case PauseMenuPageType.Left:
                    if (m_animPageLeft != null)
                    {
                        m_animPageLeft.SetBool(m_animHashVisible, visible);
                    }
                    break;
                case PauseMenuPageType.Right:
                    if (m_animPageRight != null)
                    {
                        m_animPageRight.SetBool(m_animHashVisible, visible);
                    }
                    break;
                case PauseMenuPageType.Double:
                    if (m_animPageDouble != null)
                    {
                        m_animPageDouble.SetBool(m_animHashVisible, visible);
                    }
                    break;
            }
        }
    }
}
