/*
 * Starts a conversation between two voiced characters in a habitat. StartConversation stores the
 * speaker and listener, finds each one's ATAIStateMachine, forces both idle and raises a flag.
 * DoUpdate checks that flag every frame. While it is set, UpdateConversation turns each
 * participant toward the other at its state machine's angular speed until both are within 90
 * degrees of facing. It then releases them, plays the speaker's meeting line and resets both voice
 * timers. CanPlayVoice is false only during that turning phase, and SetupVoice gives this habitat
 * to any pawn that carries an ATVoiceHandler.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class ATHabitat : Habitat
    {
        private const string VOComponentName = "Audio Manager|vo|vo_filter";

        public bool CanPlayVoice
        {
            get
            {
                if(m_startingConversation)
                {
                    return false;
                }
                return true;
            }
        }

        // Conversation Vars:
        private bool m_startingConversation = false;
        /// <summary>
        /// Speaker and listener are assigned together by StartConversation and are read only while
        /// m_startingConversation is true; they keep their values after the turn completes.
        /// </summary>
        private ATVoiceHandler m_conversationSpeaker = null;
        private ATVoiceHandler m_conversationListener = null;
        /// <summary>
        /// Taken from the same GameObjects as the voice handlers; they supply the turning speed and
        /// hold the force-idle flag for the length of the turn.
        /// </summary>
        private ATAIStateMachine m_conversationSpeakerSM = null;
        private ATAIStateMachine m_conversationListenerSM = null;

        protected override void SetupVoice(Pawn pawn)
        {
            ATVoiceHandler resuableVoice = pawn.GetComponent<ATVoiceHandler>();
            if (resuableVoice != null)
            {
                resuableVoice.SetHabitat(this);
            }
        }

        public override void DoUpdate()
        {
            base.DoUpdate();

            UpdateConversation();
        }

        private void UpdateConversation()
        {
            if(!m_startingConversation)
            {
                return;
            }

            // Points from the listener to the speaker, so the listener turns toward +toListener
            // and the speaker toward -toListener.
            Vector3 toListener = m_conversationSpeaker.transform.position - m_conversationListener.transform.position;
            
            // Stays true only if neither participant needed more turning on this frame.
            bool turnFinished = true;

            // Turning stops once a participant is within 90 degrees of the other, not when exactly
            // facing; one 120 degrees off keeps rotating, one 80 degrees off is left as it is.
            if (Vector3.Angle(m_conversationListener.transform.forward, toListener) > 90f)
            {
                Quaternion targetLookRotation = Quaternion.LookRotation(toListener);
                // RotateTowards caps the step in degrees, e.g. AngularSpeed 180 with a deltaTime
                // of 0.02 turns at most 3.6 degrees this frame.
                m_conversationListener.transform.rotation = Quaternion.RotateTowards(m_conversationListener.transform.rotation, targetLookRotation, m_conversationListenerSM.AngularSpeed * UpdateManager.deltaTime);
                turnFinished = false;
            }

            if (Vector3.Angle(m_conversationSpeaker.transform.forward, -toListener) > 90f)
            {
                Quaternion targetLookRotation = Quaternion.LookRotation(-toListener);
                m_conversationSpeaker.transform.rotation = Quaternion.RotateTowards(m_conversationSpeaker.transform.rotation, targetLookRotation, m_conversationSpeakerSM.AngularSpeed * UpdateManager.deltaTime);
                turnFinished = false;
            }

            // Runs only on a frame where both checks passed; clearing the flag first stops further
            // turning and makes CanPlayVoice true again before the meeting line plays.
            if (turnFinished)
            {
                m_startingConversation = false;

                m_conversationSpeakerSM.SetForceIdleFlag(false);
                m_conversationListenerSM.SetForceIdleFlag(false);

                m_conversationSpeaker.PlayMeetNPCVoice();

                m_conversationSpeaker.ResetVoiceTimers(5f, 10f);
                m_conversationListener.ResetVoiceTimers(5f, 10f);
            }
        }

        /// <summary>
        /// A second call before the turn finishes replaces the stored pair, and only the new pair
        /// is released when turning completes.
        /// </summary>
        public void StartConversation(ATVoiceHandler speaker, ATVoiceHandler listener)
        {
            m_conversationSpeaker = speaker;
            m_conversationListener = listener;

            m_conversationSpeakerSM = m_conversationSpeaker.GetComponent<ATAIStateMachine>();
            m_conversationListenerSM = m_conversationListener.GetComponent<ATAIStateMachine>();

            m_conversationSpeakerSM.SetForceIdleFlag(true);
            m_conversationListenerSM.SetForceIdleFlag(true);

            // Set last, so UpdateConversation only starts once all four references are assigned.
            m_startingConversation = true;
        }
    }
}
