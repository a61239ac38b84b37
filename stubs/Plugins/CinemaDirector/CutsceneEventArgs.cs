// Stand-in for CinemaDirector's CutsceneEventArgs: the (empty) details of a cutscene event.
using System;

namespace CinemaDirector
{
    public class CutsceneEventArgs : EventArgs
    {
    }
}
