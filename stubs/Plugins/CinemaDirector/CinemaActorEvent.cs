// Stand-in for CinemaDirector's CinemaActorEvent: a one-shot event on its track group's actor that the cutscene triggers.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class CinemaActorEvent : TimelineItem
    {
        public abstract void Trigger(GameObject Actor);

        public virtual void Reverse(GameObject Actor)
        {
        }
    }
}
