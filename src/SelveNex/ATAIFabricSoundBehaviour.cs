/*
 * Plays the base class's enter and exit sounds for AI characters. It resolves each event ID from
 * the pawn's VoiceIdentifier prefixed to the configured name, so one animator state can play a
 * different variant per voice. The lookup happens before control passes to the base, which plays
 * the sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class ATAIFabricSoundBehaviour : FabricSoundBehavior
    {
        protected override void Awake()
        {
            m_hasEnterAudioEvent = !string.IsNullOrEmpty(m_sfxEnterEvent);
            m_hasExitAudioEvent = !string.IsNullOrEmpty(m_sfxExitEvent);
        }

        public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            // Zero means unresolved, so the lookup repeats on each entry until it gives a nonzero
            // ID, which is then reused.
            if (m_hasEnterAudioEvent && m_sfxEnterEventID== 0)
            {
                AIPawn ai = animator.GetComponent<AIPawn>();

                if (ai == null)
                {
                    Debug.LogError(animator.name + " is trying to play a sound meant for AI characters, but has no AIPawn attached.");
                    // Returning here also skips the base call, so nothing plays.
                    return;
                }

                // For example, identifier "Orc_" and event "Die" give the event name "Orc_Die".
                string voiceEvent = ai.VoiceIdentifier + m_sfxEnterEvent;
                m_sfxEnterEventID = Fabric.EventManager.GetIDFromEventName(voiceEvent);
            }

            base.OnStateEnter(animator, stateInfo, layerIndex);
        }

        public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
        {
            if (m_hasExitAudioEvent && m_sfxExitEventID==0)
            {
                AIPawn ai = animator.GetComponent<AIPawn>();

                if (ai == null)
                {
                    Debug.LogError(animator.name + " is trying to play a sound meant for AI characters, but has no AIPawn attached.");
                    return;
                }

                string voiceEvent = ai.VoiceIdentifier + m_sfxExitEvent;
                m_sfxExitEventID = Fabric.EventManager.GetIDFromEventName(voiceEvent);
            }
            base.OnStateExit(animator, stateInfo, layerIndex);
        }
    }
}
