/*
 * Assigns one mesh to every listed MeshFilter through its mesh property when triggered, ignoring
 * collider and sender.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren
{
    public class SwapMeshEvent : TriggerEvent
    {
        [SerializeField]
        private Mesh m_newMesh;
        [SerializeField]
        private List<MeshFilter> m_targets = new List<MeshFilter>();

        public override void Trigger(Collider collider, GameObject sender)
        {
            for (int i = 0; i < m_targets.Count; i++)
            {
                m_targets[i].mesh = m_newMesh;
            }
        }
    }
}
