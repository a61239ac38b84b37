/*
 * Routes subtitle events from the UI event bus to a SubtitlesUI. Awake registers the singleton
 * instance for ShowSubtitleEvent and HideSubtitleEvent. HandleEvent switches on the event tag and
 * forwards the text, and OnDestroy unregisters both handlers.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Sellaren.SelveNex
{
    public class EndingUI : Singleton<EndingUI>, IUIEventHandler
    {
        [SerializeField] private SubtitlesUI m_subtitlesUI;

        private UIEventBus m_UIEventBus;

        protected override void Awake()
        {
            base.Awake();

            // Any EndingUI that is not the singleton instance stops here, so only one instance
            // registers with the bus.
            if (Singleton<EndingUI>.Instance != this)
            {
                return;
            }

            m_UIEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_UIEventBus.RegisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.HideSubtitleEvent>(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // m_UIEventBus is set only on the registered instance, so a duplicate never
            // unregisters handlers it did not add. Clearing the field makes a repeated call do
            // nothing.
            if (m_UIEventBus != null)
            {
                m_UIEventBus.UnregisterHandler<ATUIEvent.ShowSubtitleEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.HideSubtitleEvent>(this);
                m_UIEventBus = null;
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            // The cast assumes every event reaching this handler is an ATUIEvent. Only the two
            // subtitle types are registered, and any other tag falls through the switch without
            // action.
            ATUIEvent baseATUIEvent = (ATUIEvent)uiEvent;

            switch (baseATUIEvent.eventType)
            {
                case ATUIEventType.ShowSubtitle:
                    {
                        ATUIEvent.ShowSubtitleEvent showSubtitleEvent = (ATUIEvent.ShowSubtitleEvent)baseATUIEvent;
                        m_subtitlesUI.Show(showSubtitleEvent.text);
                        break;
                    }
                case ATUIEventType.HideSubtitle:
                    {
                        ATUIEvent.HideSubtitleEvent hideSubtitleEvent = (ATUIEvent.HideSubtitleEvent)baseATUIEvent;
                        m_subtitlesUI.Hide(hideSubtitleEvent.text);
                        break;
                    }
            }
        }
    }

}
