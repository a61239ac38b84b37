/*
 * Carries the resolved LipSyncData from LipSyncShot to LipSyncMixer.
 */
using RogoDigital.Lipsync;
using UnityEngine.Playables;

namespace Sellaren.SelveNex.Timeline
{
    internal sealed class LipSyncShotPlayable : PlayableBehaviour
    {
        public LipSyncData lipSyncData;
    }
}
