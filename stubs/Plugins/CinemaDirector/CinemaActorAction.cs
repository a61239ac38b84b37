// Stand-in for CinemaDirector's CinemaActorAction: an action on its track group's actor that the cutscene triggers, updates and ends.
using UnityEngine;

namespace CinemaDirector
{
    public abstract class CinemaActorAction : TimelineAction
    {
        public abstract void Trigger(GameObject Actor);

        public virtual void UpdateTime(GameObject Actor, float runningTime, float deltaTime)
        {
        }

        public abstract void End(GameObject Actor);

        public virtual void ReverseTrigger(GameObject Actor)
        {
        }

        public virtual void ReverseEnd(GameObject Actor)
        {
        }
    }
}
