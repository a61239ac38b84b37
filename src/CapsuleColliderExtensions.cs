using UnityEngine;

namespace Sellaren
{
    public static class CapsuleColliderExtensions
    {
        /// <summary>
        /// Fills results with the colliders in layerMask that the capsule overlaps where it stands,
        /// upright along its transform, and returns how many; the buffer's size caps the count.
        /// </summary>
        public static int OverlapCapsuleNonAlloc(this CapsuleCollider capsule, Collider[] results, int layerMask)
        {
            Transform transform = capsule.transform;
            Vector3 scale = transform.lossyScale;
            float radius = capsule.radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
            float halfSegment = Mathf.Max(capsule.height * Mathf.Abs(scale.y) * 0.5f - radius, 0f);
            Vector3 center = transform.TransformPoint(capsule.center);
            return Physics.OverlapCapsuleNonAlloc(center + transform.up * halfSegment, center - transform.up * halfSegment, radius, results, layerMask);
        }
    }
}
