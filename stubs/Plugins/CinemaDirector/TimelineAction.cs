// Stand-in for CinemaDirector's TimelineAction: a cutscene item that lasts a duration after it fires.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TimelineAction : TimelineItem
    {
        [SerializeField]
        private float m_duration = 0f;

        public float Duration
        {
            get { return m_duration; }
            set { m_duration = value; }
        }
    }
}
