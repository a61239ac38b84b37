/*
 * Waits for the end of the intro cutscene, then activates the boat, boards it for the first time,
 * fires the boat tutorial and switches itself off. It registers with the UI event bus in Awake and
 * unregisters either when that event arrives or, if it never came, on destroy.
 */
using UnityEngine;
using UnityEngine.Timeline;

namespace Sellaren.SelveNex
{
    public class IntroCutscene : BaseObject, IUIEventHandler
    {
        [SerializeField]
        private TutorialEvent m_boatTutorial;

        private bool m_hasTriggered;

        protected override void Awake()
        {
            base.Awake();

            m_hasTriggered = false;

            SelveNexGame.ATInstance.uiEventBus.RegisterHandler<ATUIEvent.IntroCutsceneEndedEvent>(this);
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atUIEvent = (ATUIEvent)uiEvent;

            if(atUIEvent.eventType == ATUIEventType.IntroCutsceneEnd)
            {
                SelveNexGame game = SelveNexGame.ATInstance;

                // Unregistering first stops a repeated end event from running this sequence twice.
                game.uiEventBus.UnregisterHandler<ATUIEvent.IntroCutsceneEndedEvent>(this);

                m_hasTriggered = true;

                game.boat.SetActive(true);
                game.BoardBoatForTheFirstTime();

                m_boatTutorial.Trigger(null, null);

                gameObject.SetActive(false);
            }
        }
        
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Only unregisters while still registered and while the game singleton is alive.
            if(m_hasTriggered == false && Singleton<Game>.HasInstance)
            {
                SelveNexGame.ATInstance.uiEventBus.UnregisterHandler<ATUIEvent.IntroCutsceneEndedEvent>(this);
            }
        }
    }
}
