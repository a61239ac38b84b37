/*
 * Fires its handlers only when every registered trigger has triggered it within m_timeRequired
 * seconds of each other, timed by UpdateManager.time. The first trigger opens a window; if it
 * outlasts m_timeRequired before all arrive, DoUpdate clears the recorded times and fires the
 * timeout handlers.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    public class TimedGateEvent : EventTriggerBase
    {
        [HideInInspector]
        [SerializeField]
        public List<TriggerEvent> m_timeOutHandlers = new List<TriggerEvent>();
        [Tooltip("Maximum amount of time allowed to activate handlers")]
        [SerializeField]
        private float m_timeRequired;

        private bool m_running;
        private float m_startTime;
        private List<GameObject> m_listeners = new List<GameObject>();
        /// <summary>
        /// Latest trigger time per sender; a sender that triggers again overwrites its time.
        /// </summary>
        private Dictionary<GameObject, float> m_timings = new Dictionary<GameObject, float>();

        protected override void Start()
        {
            base.Start();

            // Null timeout handlers are removed, but only the main handlers decide whether the
            // object is destroyed and only they are registered with.
            m_timeOutHandlers.RemoveAll((item) => { return item == null; });

            if (this.handlers.Count == 0)
            {
                Object.Destroy(this.gameObject);
                return;
            }

            for (int i = 0; i < this.handlers.Count; i++)
			{
				this.handlers[i].RegisterEventTrigger(this.gameObject);
			}
		}

        public override void DoUpdate()
        {
            if (m_running)
            {
                if (UpdateManager.time - m_startTime > m_timeRequired)
                {
                    m_running = false;
                    this.ResetTimings();
                    // Timeout handlers run with no delay and a null collider, and the next trigger
                    // opens a fresh window.
                    this.CallTriggers(0, m_timeOutHandlers, null);
                }
            }
        }

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (CanTrigger(collider))
            {
                if (!m_timings.ContainsKey(sender))
                {
                    m_timings.Add(sender, UpdateManager.time);

                    if (m_timings.Count == 1)
                    {
                        m_running = true;
                        m_startTime = UpdateManager.time;
                    }
                }
                else
                {
                    m_timings[sender] = UpdateManager.time;
                }
                float minTime = float.MaxValue;
                float maxTime = float.MinValue;

                // Senders are expected to be the registered listeners, so an equal count means
                // each has a time. Example: m_timeRequired 2, A at 10 and B at 11.5 give a spread
                // of 1.5 and fire; if B has not come just after 12, DoUpdate times out and B at
                // 12.5 opens a new window.
                if (m_timings.Count == m_listeners.Count)
                {
                    for (int i = 0; i < m_listeners.Count; i++)
                    {
                        float timing = m_timings[m_listeners[i]];
                        minTime = Mathf.Min(minTime, timing);
                        maxTime = Mathf.Max(maxTime, timing);
                    }

                    if (maxTime - minTime <= m_timeRequired)
                    {
                        this.CallTriggers(this.m_handlersCallDelay, this.handlers, null);
                        ResetTimings();
                        m_running = false;
                    }
                }
            }
        }

        private void ResetTimings()
        {
            m_timings.Clear();
        }

        public override void RegisterEventTrigger(GameObject eventTrigger)
        {
            m_listeners.Add(eventTrigger);
        }
    }
}
