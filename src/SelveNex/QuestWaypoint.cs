/*
 * A waypoint whose required sphere collider is made a trigger on Awake; its trigger-enter handler
 * has an empty body.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(SphereCollider))]
    public class QuestWaypoint : Waypoint
    {
        private SphereCollider m_collider;

        public void Awake()
        {
            m_collider = GetComponent<SphereCollider>();
            m_collider.isTrigger = true;
        }

        private void OnTriggerEnter(Collider collider)
        {
        }
    }
}
