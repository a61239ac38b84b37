/*
 * Tags a collider with an objective and a completion flag; Unity's Reset callback makes its
 * required Rigidbody kinematic with all motion frozen.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    [RequireComponent(typeof(Collider))]
    [RequireComponent(typeof(Rigidbody))]
    public class QuestObjectiveContainer : MonoBehaviour
    {
        public Objective objective;

        public bool isCompleted = false;

        private void Reset()
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.isKinematic = true;
            rb.constraints = RigidbodyConstraints.FreezeAll;
        }
    }
}
