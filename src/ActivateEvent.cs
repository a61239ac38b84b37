/*
 * Applies a ChangeState to the active flag of listed GameObjects, using the serialized state on
 * trigger or any state passed to SetActiveState.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    public class ActivateEvent : TriggerEvent
    {
        [SerializeField]
        private List<GameObject> m_targets;
        [SerializeField]
        private ChangeState m_newState;

        public override void Trigger(Collider collider, GameObject sender)
        {
            this.SetActiveState(m_newState);
        }

        /// <summary>
        /// Null slots are skipped, and the current value given to Utils.GetNewValue is activeSelf,
        /// the object's own flag whatever its parents are.
        /// </summary>
        public void SetActiveState(ChangeState state)
        {
            int count = this.m_targets.Count;
            for (int i = 0; i < count; i++)
            {
                if (this.m_targets[i] != null)
                {
                    var activeState = Utils.GetNewValue(state, this.m_targets[i].activeSelf);
                    this.m_targets[i].SetActive(activeState);
                }
            }
        }
    }
}
