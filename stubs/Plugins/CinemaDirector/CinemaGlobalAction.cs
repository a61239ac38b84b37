// Stand-in for CinemaDirector's CinemaGlobalAction: an action with no actor that the cutscene triggers and ends.
namespace CinemaDirector
{
    public abstract class CinemaGlobalAction : TimelineAction
    {
        public abstract void Trigger();

        public abstract void End();
    }
}
