/*
 * A Timeline clip asset for lip sync. Its duration is the length of the default LipSyncData and
 * falls back to the base duration when none is set. CreatePlayable resolves the exposed reference
 * through the graph's resolver and stores the result in a LipSyncShotPlayable, which LipSyncMixer
 * reads.
 */
using RogoDigital.Lipsync;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Timeline;

namespace Sellaren.SelveNex.Timeline
{
    public sealed class LipSyncShot : PlayableAsset, IPropertyPreview
    {
        public ExposedReference<LipSyncData> lipSyncData;

        public override double duration
        {
            get
            {
                LipSyncData data = lipSyncData.defaultValue as LipSyncData;
                return data != null ? data.length : base.duration;
            }
        }

        public override Playable CreatePlayable(PlayableGraph graph, GameObject owner)
        {
            ScriptPlayable<LipSyncShotPlayable> playable = ScriptPlayable<LipSyncShotPlayable>.Create(graph, 0);
            playable.GetBehaviour().lipSyncData = lipSyncData.Resolve(graph.GetResolver());
            return playable;
        }

        public void GatherProperties(PlayableDirector director, IPropertyCollector driver)
        {
        }
    }
}
