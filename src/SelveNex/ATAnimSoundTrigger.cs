/*
 * Adds footstep sounds to the base animation sound trigger. An integer step kind and the pawn's
 * current step surface select an event ID from the footstep sound object, and that ID is posted as
 * a Fabric sound.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class ATAnimSoundTrigger : AnimSoundTrigger
    {
        [SerializeField]
        private FootstepSoundObject m_footstepSounds;
        [SerializeField]
        private ATPlayerPawn m_pawn;
        protected override void Awake()
        {
            base.Awake();

            // Falls back to the pawn on the same object when none is serialized.
            if (m_pawn == null)
                m_pawn = GetComponent<ATPlayerPawn>();

        }

        private void PlayAnimationFStepSndEvent(int sndFstepType)
        {
            if (m_footstepSounds == null)
                return;

            var stepType = m_pawn != null ? m_pawn.CurrentStepSurface : StepSurfacesEnum.None;

            // Without a pawn or a known surface, no step sound plays.
            if (stepType == StepSurfacesEnum.None)
                return;

            var soundType = (FootstepEventType)sndFstepType;
            int soundToPlay = m_footstepSounds.GetFootstepEventID(soundType, stepType);
            
            // The sound comes from m_playFromThisGameObject when set, else from this object.
            Fabric.EventManager.Instance.PostEvent(soundToPlay, Fabric.EventAction.PlaySound, null, (m_playFromThisGameObject==null)? this.gameObject : m_playFromThisGameObject);
        }
    }
}
