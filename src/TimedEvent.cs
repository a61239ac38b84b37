/*
 * Fires its handlers when triggered, then fires each timed trigger whose time has been crossed
 * since the previous update. Subclasses may feed their own clock into UpdateHandlers; the base
 * DoUpdate uses UpdateManager.deltaTime.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    public class TimedEvent : EventTriggerBase
    {
        [Serializable]
        public struct TimedTrigger
        {
            public float time;
            public TriggerEvent handler;
        }        
        [HideInInspector]
        [SerializeField]
        public List<TimedTrigger> timedTriggers = new List<TimedTrigger>();

        protected float m_previousDeltaTime;
        protected bool m_running;
        protected float m_runningTime;

        public override void Trigger(Collider collider, GameObject sender)
        {
            if (CanTrigger(collider))
            {
                // Handlers get a null collider; the clock restarts at 0 with the previous time at
                // -1 so triggers at time 0 can fire.
                CallTriggers(m_handlersCallDelay, this.handlers, null);
                m_running = true;
                m_runningTime = 0f;
                m_previousDeltaTime = -1f;
            }
        }

        public override void DoUpdate()
        {
            m_runningTime = m_runningTime + UpdateManager.deltaTime;
            UpdateHandlers(m_runningTime);
        }

        public void UpdateHandlers(float runningTime)
        {
            if (m_running)
            {
                for (int i = 0; i < timedTriggers.Count; i++)
                {
                    // A trigger fires when its time lies strictly between the previous and current
                    // running time: with previous 0.4 and current 0.6, one at 0.5 fires and one at
                    // 0.7 waits.
                    if (m_previousDeltaTime < timedTriggers[i].time)
                    {
                        if (runningTime > timedTriggers[i].time)
                        {
                            if (timedTriggers[i].handler != null)
                            {
                                timedTriggers[i].handler.Trigger(null, gameObject);
                            }
                        }
                    }
                }
                m_previousDeltaTime = runningTime;
            }
        }
    }
}
