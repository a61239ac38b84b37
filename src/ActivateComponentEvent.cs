/*
 * When triggered, sets each listed component's enabled flag to what Utils.GetNewValue returns for
 * the configured ChangeState and that component's current flag, ignoring collider and sender.
 */
using UnityEngine;

namespace Sellaren
{
    [HelpURL("http://wiki.example/Triggers/Events/ActivateComponentEvent")]
    public class ActivateComponentEvent : TriggerEvent
    {
        [SerializeField]
        private MonoBehaviour[] m_targets;
        [SerializeField]
        private ChangeState m_newState;

        public override void Trigger(Collider collider, GameObject sender)
        {
            for (int i = 0; i < m_targets.Length; i++)
            {
                var state = Utils.GetNewValue(m_newState, m_targets[i].enabled);
                m_targets[i].enabled = state;
            }
        }
    }
}
