// Stand-in for CinemaDirector's TimelineItem: an item of a cutscene with the time it fires at.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class TimelineItem : MonoBehaviour
    {
        [SerializeField]
        private float m_firetime = 0f;

        /// <summary>
        /// Seconds from the start of the cutscene to when the item fires.
        /// </summary>
        public float Firetime
        {
            get { return m_firetime; }
            set { m_firetime = value; }
        }
    }
}
