// Stand-in for CinemaDirector's CinemachineShotEventArgs: the (empty) details of a Cinemachine shot event.
using System;

namespace CinemaDirector
{
    public class CinemachineShotEventArgs : EventArgs
    {
    }
}
