// Stand-in for CinemaDirector's ActorTrackGroup: a track group bound to an actor, the object its actor items act on.
using UnityEngine;

namespace CinemaDirector
{
    public class ActorTrackGroup : TrackGroup
    {
        [SerializeField]
        private Transform m_actor;

        public Transform Actor
        {
            get { return m_actor; }
            set { m_actor = value; }
        }
    }
}
