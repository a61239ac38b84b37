// Stand-in for CinemaDirector's TrackGroup: a group of a cutscene's tracks; the items under it belong to it.
using UnityEngine;

namespace CinemaDirector
{
    public class TrackGroup : MonoBehaviour
    {
    }
}
