/*
 * Pans the camera back to the party leader over m_time seconds with the chosen easing. When the
 * pan completes it optionally ends the cutscene UI and pops the leader's control state, then fires
 * the follow-up event with the original collider and sender.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class PlayerCameraEvent : TriggerEvent
    {
        [SerializeField]
        private float m_time;

        [SerializeField]
        private TinyTweenUtils.ScaleFunc m_animationScaleFunc = TinyTweenUtils.ScaleFunc.QuadraticEaseInOut;

        [SerializeField]
        private TriggerEvent m_onAnimationCompleteTriggerEvent;

        [SerializeField, Tooltip("Discard the current control state and restores the previous one on the stack of control states.")]
        private bool m_restorePlayerControlState;

        public override void Trigger(Collider collider, GameObject sender)
        {
            ATCameraController.ATInstance.StartAnimationToPlayer(SelveNexGame.ATInstance.party.leader, m_time, TinyTweenUtils.GetScaleFunc(m_animationScaleFunc), delegate
            {
                // The cutscene UI is stopped before the control state is popped, and both happen
                // before the follow-up event runs.
                if(m_restorePlayerControlState)
                {
                    Singleton<InGameUI>.Instance.OnCutsceneStopped();
                    SelveNexGame.ATInstance.party.leader.GetController().PopControlState();
                }

                if(m_onAnimationCompleteTriggerEvent != null)
                {
                    m_onAnimationCompleteTriggerEvent.Trigger(collider, sender);
                }
            });
        }
    }
}
