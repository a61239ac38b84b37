// Stand-in for CinemaDirector's CutsceneState: whether a cutscene is playing.
namespace CinemaDirector
{
    public enum CutsceneState
    {
        Inactive,
        Playing
    }
}
