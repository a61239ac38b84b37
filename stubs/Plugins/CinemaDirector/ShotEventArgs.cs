// Stand-in for CinemaDirector's ShotEventArgs: the (empty) details of a shot event.
using System;

namespace CinemaDirector
{
    public class ShotEventArgs : EventArgs
    {
    }
}
