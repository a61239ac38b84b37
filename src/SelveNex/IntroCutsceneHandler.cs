/*
 * Listens for a request to show a cutscene of its own type and, when one arrives, activates
 * itself, fires its trigger events and, for the intro, moves the boat aside. The object
 * deactivates itself in Start but stays registered on the UI event bus, so HandleEvent is still
 * reached while it is inactive. Registration lasts until the matching event or destruction,
 * whichever comes first.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    public class IntroCutsceneHandler : BaseObject, IUIEventHandler
    {
        [SerializeField]
        private List<TriggerEvent> m_triggerEvents;

        [SerializeField]
        private CutsceneType m_cutsceneType;

        private UIEventBus m_UIEventBus;

        private bool m_hasTriggered;

        protected override void Start()
        {
            base.Start();

            m_hasTriggered = false;

            m_UIEventBus = Singleton<Game>.Instance.uiEventBus;
            m_UIEventBus.RegisterHandler<ATUIEvent.ShowCutsceneEvent>(this);

            gameObject.SetActive(false);
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atUIEvent = (ATUIEvent)uiEvent;

            switch (atUIEvent.eventType)
            {
                case ATUIEventType.ShowCutscene:
                {
                    ATUIEvent.ShowCutsceneEvent showCutsceneEvent = (ATUIEvent.ShowCutsceneEvent)atUIEvent;

                    // Events for other cutscene types are ignored and the handler stays registered
                    // for later ones.
                    if(showCutsceneEvent.cutsceneType == m_cutsceneType)
                    {
                        m_UIEventBus.UnregisterHandler<ATUIEvent.ShowCutsceneEvent>(this);

                        m_hasTriggered = true;

                        TriggerCutsceneEvents();

                        // Runs after the trigger events, so they fire while the boat is still
                        // active.
                        OnCutsceneStarted(showCutsceneEvent.cutsceneType);
                    }
                }
                break;
            }
        }

        private void OnCutsceneStarted(CutsceneType cutsceneType)
        {
            switch(cutsceneType)
            {
                case CutsceneType.Intro:
                {
                    Boat boat = SelveNexGame.ATInstance.boat;
                    
                    // Disembarks at this object's position and rotation and hides the boat;
                    // IntroCutscene activates it again when the intro ends.
                    boat.DoDisembark(this.transform.position, this.transform.rotation, boat.transform, false);
                    boat.SetActive(false);
                }
                break;
            }
            
        }

        private void TriggerCutsceneEvents()
        {
            gameObject.SetActive(true);

            int triggerEventCount = m_triggerEvents.Count;

            for(int i = 0; i < triggerEventCount; ++i)
            {
                m_triggerEvents[i].Trigger(null, this.gameObject);
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if(m_hasTriggered == false && m_UIEventBus != null)
            {
                m_UIEventBus.UnregisterHandler<ATUIEvent.ShowCutsceneEvent>(this);
            }
        }
    }
}
