/*
 * Shows and hides a letterbox overlay in response to UI bus events by driving the animator's
 * "Visible" bool. Start registers for the two letterbox event types and then deactivates the
 * object. A visible event reactivates the object, subscribes to the animator's "Active" parameter
 * and sets Visible. An invisible event only clears Visible, and the object is deactivated later,
 * once the animator reports Active as false.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class LetterBox : MonoBehaviour, IUIEventHandler
    {
        static int s_visibleStateHash = Animator.StringToHash("Visible");
        static int s_animHashActive = Animator.StringToHash("Active");

        AnimatorWrapper m_animator;
        UIEventBus m_uiEventBus;

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atEvent = (ATUIEvent)uiEvent;
            switch (atEvent.eventType)
            {
                case ATUIEventType.LetterBoxVisible:
                    gameObject.SetActive(true);
                    // The listener is removed in OnActiveParamChanged once Active turns false, so
                    // it is attached only while the letterbox is showing or hiding.
                    m_animator.AddParameterListener(s_animHashActive, this.OnActiveParamChanged);
                    m_animator.SetBool(s_visibleStateHash, true);
                    break;
                case ATUIEventType.LetterBoxInvisible:
                    // Hiding only clears the bool, so the hide animation can play before
                    // OnActiveParamChanged deactivates the object.
                    m_animator.SetBool(s_visibleStateHash, false);
                    break;
            }
        }

        // Use this for initialization
        private void Start()
        {
            m_animator = GetComponent<AnimatorWrapper>();
            m_uiEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_uiEventBus.RegisterHandler<ATUIEvent.LetterBoxVisibileEvent>(this);
            m_uiEventBus.RegisterHandler<ATUIEvent.LetterBoxInvisibileEvent>(this);

            gameObject.SetActive(false);
        }

        private void OnActiveParamChanged(int paramHash)
        {
            // Other parameter changes, and Active turning true, are ignored.
            if (paramHash == s_animHashActive && !m_animator.GetBool(s_animHashActive))
            {
                m_animator.RemoveParameterListener(s_animHashActive, this.OnActiveParamChanged);

                gameObject.SetActive(false);
            }
        }

        private void OnDestroy()
        {
            // The bus is null if Start never ran, and then there is nothing to unregister.
            if (m_uiEventBus != null)
            {
                m_uiEventBus.UnregisterHandler<ATUIEvent.LetterBoxVisibileEvent>(this);
                m_uiEventBus.UnregisterHandler<ATUIEvent.LetterBoxInvisibileEvent>(this);
                m_uiEventBus = null;
            }
        }
    }
}
