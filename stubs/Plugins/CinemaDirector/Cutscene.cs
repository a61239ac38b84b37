// Stand-in for CinemaDirector's Cutscene: plays the timeline items under it over its duration in the frame loop, then raises CutsceneFinished.
using System.Collections.Generic;
using UnityEngine;

namespace CinemaDirector
{
    public class Cutscene : MonoBehaviour
    {
        [SerializeField]
        private float m_duration = 30f;

        private float m_runningTime = 0f;
        private CutsceneState m_state = CutsceneState.Inactive;

        // The items gathered when play starts, and which of them have fired and ended.
        private List<TimelineItem> m_items;
        private List<bool> m_triggered;
        private List<bool> m_ended;

        public event CutsceneHandler CutsceneFinished;

        /// <summary>
        /// Length of the cutscene in seconds.
        /// </summary>
        public float Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }

        /// <summary>
        /// Seconds played since Play.
        /// </summary>
        public float RunningTime
        {
            get { return m_runningTime; }
        }

        public CutsceneState State
        {
            get { return m_state; }
        }

        /// <summary>
        /// Starts from the beginning; the items under the cutscene are gathered now, so actors
        /// bound to track groups before this call are the ones the items act on. Items firing at
        /// 0 fire at once; the end is reached in a later frame.
        /// </summary>
        public void Play()
        {
            if (m_state == CutsceneState.Playing)
            {
                return;
            }

            m_items = new List<TimelineItem>(GetComponentsInChildren<TimelineItem>());
            m_triggered = new List<bool>();
            m_ended = new List<bool>();
            for (int i = 0; i < m_items.Count; i++)
            {
                m_triggered.Add(false);
                m_ended.Add(false);
            }

            m_runningTime = 0f;
            m_state = CutsceneState.Playing;
            UpdateItems(0f);
        }

        /// <summary>
        /// Ends the actions still running and rewinds; CutsceneFinished is not raised.
        /// </summary>
        public void Stop()
        {
            if (m_state == CutsceneState.Playing)
            {
                m_state = CutsceneState.Inactive;
                EndRunningActions();
            }

            m_runningTime = 0f;
            m_items = null;
        }

        private void Update()
        {
            if (m_state != CutsceneState.Playing)
            {
                return;
            }

            float deltaTime = Time.deltaTime;
            m_runningTime = System.Math.Min(m_runningTime + deltaTime, m_duration);
            UpdateItems(deltaTime);

            if (m_state == CutsceneState.Playing && m_runningTime >= m_duration)
            {
                m_state = CutsceneState.Inactive;
                EndRunningActions();
                m_items = null;

                if (CutsceneFinished != null)
                {
                    CutsceneFinished(this, new CutsceneEventArgs());
                }
            }
        }

        private void UpdateItems(float deltaTime)
        {
            List<TimelineItem> items = m_items;
            for (int i = 0; i < items.Count; i++)
            {
                TimelineItem item = items[i];
                if (item == null || m_ended[i])
                {
                    continue;
                }

                TimelineAction action = item as TimelineAction;
                if (!m_triggered[i])
                {
                    if (m_runningTime < item.Firetime)
                    {
                        continue;
                    }

                    m_triggered[i] = true;
                    if (action == null)
                    {
                        m_ended[i] = true;
                    }
                    TriggerItem(item);
                }
                else if (m_runningTime < action.Firetime + action.Duration)
                {
                    UpdateItem(item, deltaTime);
                }

                // A call into an item may have stopped or restarted the cutscene.
                if (m_items != items || m_state != CutsceneState.Playing)
                {
                    return;
                }

                if (action != null && m_runningTime >= action.Firetime + action.Duration)
                {
                    m_ended[i] = true;
                    EndItem(item);
                    if (m_items != items || m_state != CutsceneState.Playing)
                    {
                        return;
                    }
                }
            }
        }

        private void EndRunningActions()
        {
            List<TimelineItem> items = m_items;
            if (items == null)
            {
                return;
            }

            for (int i = 0; i < items.Count; i++)
            {
                if (items[i] != null && m_triggered[i] && !m_ended[i])
                {
                    m_ended[i] = true;
                    EndItem(items[i]);
                }
            }
        }

        private static GameObject ActorOf(TimelineItem item)
        {
            ActorTrackGroup group = item.GetComponentInParent<ActorTrackGroup>();
            if (group == null || group.Actor == null)
            {
                return null;
            }
            return group.Actor.gameObject;
        }

        private static void TriggerItem(TimelineItem item)
        {
            if (item is CinemaActorAction)
            {
                ((CinemaActorAction)item).Trigger(ActorOf(item));
            }
            else if (item is CinemaGlobalAction)
            {
                ((CinemaGlobalAction)item).Trigger();
            }
            else if (item is CinemaActorEvent)
            {
                ((CinemaActorEvent)item).Trigger(ActorOf(item));
            }
            else if (item is CinemaGlobalEvent)
            {
                ((CinemaGlobalEvent)item).Trigger();
            }
        }

        private void UpdateItem(TimelineItem item, float deltaTime)
        {
            if (item is CinemaActorAction)
            {
                ((CinemaActorAction)item).UpdateTime(ActorOf(item), m_runningTime - item.Firetime, deltaTime);
            }
        }

        private static void EndItem(TimelineItem item)
        {
            if (item is CinemaActorAction)
            {
                ((CinemaActorAction)item).End(ActorOf(item));
            }
            else if (item is CinemaGlobalAction)
            {
                ((CinemaGlobalAction)item).End();
            }
        }
    }
}
