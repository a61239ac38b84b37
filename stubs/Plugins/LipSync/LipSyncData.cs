// Stand-in for RogoDigital's LipSyncData: a lip-sync asset with its length in seconds; holds no phoneme markers.
using UnityEngine;

namespace RogoDigital.Lipsync
{
    public class LipSyncData : ScriptableObject
    {
        public float length;
    }
}
