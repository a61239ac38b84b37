/*
 * A Timeline mixer that drives a LipSync component from LipSyncShot clips. Each frame it picks the
 * first input with positive weight, and it calls LipSync.Play with that input's data only when the
 * mixer becomes active or the active input changes.
 */
using RogoDigital.Lipsync;
using UnityEngine;
using UnityEngine.Playables;

namespace Sellaren.SelveNex.Timeline
{
    internal class LipSyncMixer : PlayableBehaviour
    {
        private bool m_isActive = false;
        /// <summary>
        /// Index of the input that was last started, or -1 when none has been started.
        /// </summary>
        private int m_activeInput = -1;

        public LipSyncData lipSyncData { get; set; }

        public static ScriptPlayable<LipSyncMixer> Create(PlayableGraph graph, int inputCount)
        {
            return ScriptPlayable<LipSyncMixer>.Create(graph, inputCount);
        }

        public override void ProcessFrame(Playable playable, FrameData info, object playerData)
        {
            base.ProcessFrame(playable, info, playerData);
            LipSync lipSync = playerData as LipSync;

            bool isActive = false;
            int activeInput = -1;

            if (lipSync != null)
            {
                int inputCount = playable.GetInputCount();
                for (int i = 0; i < inputCount; ++i)
                {
                    LipSyncShotPlayable gesturePlayable = ((ScriptPlayable<LipSyncShotPlayable>)playable.GetInput(i)).GetBehaviour();
                    // Inputs are scanned in order and the first with weight above zero wins, so
                    // during a crossfade the earlier input keeps playing.
                    if (playable.GetInputWeight(i) > 0f)
                    {
                        isActive = true;
                        activeInput = i;
                        lipSyncData = gesturePlayable.lipSyncData;
                        break;
                    }
                }
            }

            if (lipSync != null)
            {
                // Play is only called when the mixer becomes active or the active clip changes, not
                // on every frame, so a clip is not restarted while it plays.
                if (isActive && (!m_isActive || activeInput != m_activeInput))
                {
                    m_isActive = true;
                    m_activeInput = activeInput;
                    lipSync.Play(lipSyncData);
                }
                else if (m_isActive && !isActive)
                {
                    m_isActive = false;
                }
            }
        }
    }
}
