/*
 * Base for events that fire follow-up triggers at the stages of a screen transition. Trigger
 * subscribes to the transition controller's begin and end events and registers a prioritised
 * callback for the idle stage. Each handler removes its own subscription before firing its list,
 * so each list fires once per Trigger call. Subclasses call base.Trigger before starting the
 * transition, so the handlers are already in place when it begins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class StartTransitionEvent : TriggerEvent
    {
        /// <summary>
        /// Selects which of the three lists ExecuteTriggers fires.
        /// </summary>
        protected enum TriggerType
        {
            OnTransitionEnter,
            OnTransitionIdle,
            OnTransitionExit
        }

        [SerializeField, HideInInspector]
        public List<TriggerEvent> m_onTransitionEnter = new List<TriggerEvent>();
        [SerializeField, HideInInspector]
        public List<TriggerEvent> m_onTransitionIdle = new List<TriggerEvent>();
        [SerializeField, HideInInspector]
        public List<TriggerEvent> m_onTransitionExit = new List<TriggerEvent>();

        public override void Trigger(Collider collider, GameObject sender)
        {
            Singleton<TransitionController>.Instance.OnTransitionBegin += OnTransitionEnter;
            Singleton<TransitionController>.Instance.OnTransitionEnd += OnTransitionExit;
            // The idle stage is a prioritised callback rather than an event, so OnTransitionIdle
            // removes it with DeregisterPrioritisedCallback.
            Singleton<TransitionController>.Instance.RegisterPrioritisedCallback(0, OnTransitionIdle, true);
        }

        /// <summary>
        /// Each list goes to the event manager with zero delay, no collider and this object as the
        /// sender.
        /// </summary>
        protected void ExecuteTriggers(TriggerType triggerType)
        {
            switch (triggerType)
            {
                case TriggerType.OnTransitionEnter:
                    Singleton<EventManager>.Instance.CallTriggers(0f, m_onTransitionEnter, null, gameObject);
                    break;
                case TriggerType.OnTransitionIdle:
                    Singleton<EventManager>.Instance.CallTriggers(0f, m_onTransitionIdle, null, gameObject);
                    break;
                case TriggerType.OnTransitionExit:
                    Singleton<EventManager>.Instance.CallTriggers(0f, m_onTransitionExit, null, gameObject);
                    break;
            }
        }

        /// <summary>
        /// Overrides must keep the unsubscribe, or the handler stays attached and fires again on
        /// later transitions.
        /// </summary>
        protected virtual void OnTransitionEnter(TransitionConfiguration configuration)
        {
            Singleton<TransitionController>.Instance.OnTransitionBegin -= OnTransitionEnter;
            ExecuteTriggers(TriggerType.OnTransitionEnter);
        }

        protected virtual void OnTransitionIdle()
        {
            Singleton<TransitionController>.Instance.DeregisterPrioritisedCallback(OnTransitionIdle);
            ExecuteTriggers(TriggerType.OnTransitionIdle);
        }

        protected virtual void OnTransitionExit(TransitionController.TransitionType type)
        {
            Singleton<TransitionController>.Instance.OnTransitionEnd -= OnTransitionExit;
            ExecuteTriggers(TriggerType.OnTransitionExit);
        }
    }
}
