/*
 * Dispatches UI events to handlers registered per exact event class. Registration takes the event
 * class as a generic argument, while FireEvent looks handlers up by the event object's runtime
 * type, so handlers registered for a base class do not receive subclass events. Handlers run in
 * registration order.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren
{
    public abstract class UIEventBase
    {
        public UIEventType eventType;

        public UIEventBase(UIEventType eventType)
        {
            this.eventType = eventType;
        }
    }

    public class UIEventBus
    {
        /// <summary>
        /// Maps each event class to its handlers. A list can be left empty after unregistering.
        /// </summary>
        private Dictionary<System.Type, List<IUIEventHandler>> m_eventHandlers;

        public UIEventBus()
        {
            m_eventHandlers = new Dictionary<System.Type, List<IUIEventHandler>>();
        }

        public void RegisterHandler<EventType>(IUIEventHandler handler)
        {
            System.Type eventType = typeof(EventType);

            // A handler already registered for this event class is rejected with an error and not
            // added twice.
            if (!m_eventHandlers.ContainsKey(eventType))
            {
                m_eventHandlers[eventType] = new List<IUIEventHandler>();
            }
            else if (m_eventHandlers[eventType].Contains(handler))
            {
                Debug.LogError("UIEventBus.AddListener error: handler " + handler.GetType() + " to " + eventType + " already registered!");
                return;
            }

            m_eventHandlers[eventType].Add(handler);
        }

        public void UnregisterHandler<EventType>(IUIEventHandler handler)
        {
            System.Type eventType = typeof(EventType);

            // Unregistering something not registered only logs an error.
            if (!m_eventHandlers.ContainsKey(eventType) || !m_eventHandlers[eventType].Contains(handler))
            {
                Debug.LogError("UIEventBus.RemoveListener error: handler " + handler.GetType() + " to " + eventType + " not registered!");
                return;
            }

            m_eventHandlers[eventType].Remove(handler);
        }

        public void FireEvent(UIEventBase uiEvent)
        {
            List<IUIEventHandler> handlers = null;

            if (m_eventHandlers.TryGetValue(uiEvent.GetType(), out handlers))
            {
                // Count is read on every pass, so handlers added during dispatch are also called
                // in the same FireEvent.
                for (int index = 0; index < handlers.Count; ++index)
                {
                    handlers[index].HandleEvent(uiEvent);
                }
            }
        }

        public bool ContainsEvent<EventType>()
        {
            System.Type eventType = typeof(EventType);

            if (!m_eventHandlers.ContainsKey(eventType))
            {
                return false;
            }

            // An event class whose handlers were all unregistered counts as absent.
            return m_eventHandlers[eventType].Count > 0;
        }

        public void ClearEvents()
        {
            // Removes every registration for every event class.
            m_eventHandlers.Clear();
        }
    }
}

namespace Sellaren.UIEvent
{
    /// <summary>
    /// Carries the requested input-bar visibility.
    /// </summary>
    public class InputBarVisibilityEvent : UIEventBase
    {
        public bool visible;

        public InputBarVisibilityEvent(bool visible) : base(UIEventType.SetInputBarVisibility)
        {
            this.visible = visible;
        }
    }

    /// <summary>
    /// Carries the input action tags currently available, such as the list built by
    /// GetAvailableInputActions.
    /// </summary>
    public class NotifyCurrentInputActionsEvent : UIEventBase
    {
        public List<InputActionTagIndex> buttonTags;

        public NotifyCurrentInputActionsEvent(List<InputActionTagIndex> buttonTags) : base(UIEventType.NotifyCurrentInputActions)
        {
            this.buttonTags = buttonTags;
        }
    }
}
