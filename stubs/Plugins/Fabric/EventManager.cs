// Stand-in for Fabric's EventManager: gives each event name an id and keeps, per event and target object, whether it plays, its switch and its parameters; plays and stops the Fabric Components whose EventListener listens to the event; no sound.
using System.Collections.Generic;
using UnityEngine;

namespace Fabric
{
    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// What the manager knows of one event on one target (null target: posted without one).
        /// </summary>
        public class EventState
        {
            public string eventName;
            public GameObject target;
            public bool isPlaying;
            public int playCount;
            public string switchName;
            public Dictionary<string, float> parameters = new Dictionary<string, float>();
        }

        private static EventManager s_instance;
        private static Dictionary<string, int> s_idsByName = new Dictionary<string, int>();
        private static Dictionary<int, string> s_namesById = new Dictionary<int, string>();

        /// <summary>
        /// One entry per event and target ever posted to, in the order first posted.
        /// </summary>
        public List<EventState> events = new List<EventState>();

        /// <summary>
        /// The EventManager in the scene; one is made on a new GameObject when there is none.
        /// </summary>
        public static EventManager Instance
        {
            get
            {
                if (s_instance == null)
                {
                    s_instance = UnityEngine.Object.FindObjectOfType<EventManager>();
                    if (s_instance == null)
                    {
                        s_instance = new GameObject("EventManager").AddComponent<EventManager>();
                    }
                }
                return s_instance;
            }
        }

        /// <summary>
        /// The same name always gives the same id, counting up from 1; a null or empty name gives 0.
        /// </summary>
        public static int GetIDFromEventName(string eventName)
        {
            if (string.IsNullOrEmpty(eventName))
            {
                return 0;
            }
            int id;
            if (!s_idsByName.TryGetValue(eventName, out id))
            {
                id = s_idsByName.Count + 1;
                s_idsByName.Add(eventName, id);
                s_namesById.Add(id, eventName);
            }
            return id;
        }

        public void PostEvent(int eventID)
        {
            Post(eventID, EventAction.PlaySound, null, null);
        }

        public void PostEvent(int eventID, GameObject target)
        {
            Post(eventID, EventAction.PlaySound, null, target);
        }

        public void PostEvent(int eventID, EventAction eventAction)
        {
            Post(eventID, eventAction, null, null);
        }

        public void PostEvent(int eventID, EventAction eventAction, GameObject target)
        {
            Post(eventID, eventAction, null, target);
        }

        public void PostEvent(int eventID, EventAction eventAction, object parameter)
        {
            Post(eventID, eventAction, parameter, null);
        }

        public void PostEvent(int eventID, EventAction eventAction, object parameter, GameObject target)
        {
            Post(eventID, eventAction, parameter, target);
        }

        public void PostEvent(string eventName, EventAction eventAction)
        {
            Post(GetIDFromEventName(eventName), eventAction, null, null);
        }

        public void PostEvent(string eventName, EventAction eventAction, object parameter, GameObject target)
        {
            Post(GetIDFromEventName(eventName), eventAction, parameter, target);
        }

        /// <summary>
        /// Posts like PostEvent; a played event is reported finished to notify at once (the
        /// stand-in's sounds have no length), though it stays playing until stopped. A stop reports
        /// nothing.
        /// </summary>
        public void PostEventNotify(string eventName, EventAction eventAction, object parameter, GameObject target, OnEventNotify notify)
        {
            Post(GetIDFromEventName(eventName), eventAction, parameter, target);
            if (eventAction == EventAction.PlaySound && notify != null)
            {
                notify(EventNotificationType.OnFinished, eventName, null, target);
            }
        }

        public void SetParameter(int eventID, string parameterName, float value, GameObject target)
        {
            EventState state = GetOrAddState(eventID, target);
            if (state != null)
            {
                state.parameters[parameterName] = value;
            }
        }

        /// <summary>
        /// The state of an event on a target (null: posted without one), or null if never posted.
        /// </summary>
        public EventState GetEventState(string eventName, GameObject target)
        {
            for (int i = 0; i < events.Count; i++)
            {
                if (events[i].eventName == eventName && ReferenceEquals(events[i].target, target))
                {
                    return events[i];
                }
            }
            return null;
        }

        public bool IsEventActive(string eventName, GameObject target)
        {
            EventState state = GetEventState(eventName, target);
            return state != null && state.isPlaying;
        }

        private EventState GetOrAddState(int eventID, GameObject target)
        {
            string eventName;
            if (!s_namesById.TryGetValue(eventID, out eventName))
            {
                // An id that no name gave is not an event.
                return null;
            }
            EventState state = GetEventState(eventName, target);
            if (state == null)
            {
                state = new EventState();
                state.eventName = eventName;
                state.target = target;
                events.Add(state);
            }
            return state;
        }

        private void Post(int eventID, EventAction eventAction, object parameter, GameObject target)
        {
            EventState state = GetOrAddState(eventID, target);
            if (state == null)
            {
                return;
            }
            switch (eventAction)
            {
            case EventAction.PlaySound:
                state.isPlaying = true;
                state.playCount++;
                break;
            case EventAction.StopSound:
                state.isPlaying = false;
                break;
            case EventAction.SetSwitch:
                state.switchName = parameter as string;
                return;
            }

            EventListener[] listeners = UnityEngine.Object.FindObjectsOfType<EventListener>();
            for (int i = 0; i < listeners.Length; i++)
            {
                if (listeners[i]._eventID != eventID)
                {
                    continue;
                }
                Component component = listeners[i].GetComponent<Component>();
                if (component == null)
                {
                    continue;
                }
                if (eventAction == EventAction.PlaySound)
                {
                    ComponentInstance instance = new ComponentInstance();
                    instance._parentGameObject = target != null ? target : listeners[i].gameObject;
                    component.PlayInternal(instance, 1f, 0f, false);
                }
                else
                {
                    component.StopInternal(false, false, 0f, 0f);
                }
            }
        }
    }
}
