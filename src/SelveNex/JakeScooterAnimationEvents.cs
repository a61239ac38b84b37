/*
 * Forwards animation callbacks to the inherited scooter ability and, after each frame's animation,
 * zeroes the root transform's local z so animation cannot shift it forward.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class JakeScooterAnimationEvents : JakeAbilityAnimationEvents
    {
        [SerializeField] private Transform m_rootTransform = null;

        private void FinishScooterMorphing()
        {
            m_scooterAbility.FinishScooterMorphing();
        }

        private void MorphIntoNormal()
        {
            m_scooterAbility.MorphIntoNormal();
        }

        private void LateUpdate()
        {
            if ( m_rootTransform == null )    return;

			Vector3 localPos = m_rootTransform.localPosition;
			localPos.z = 0.0f;
			m_rootTransform.localPosition = localPos;
        }
    }
}
