// Stand-in for CinemaDirector's CinemaGlobalEvent: a one-shot event with no actor that the cutscene triggers.
namespace CinemaDirector
{
    public abstract class CinemaGlobalEvent : TimelineItem
    {
        public abstract void Trigger();
    }
}
