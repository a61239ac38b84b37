/*
 * Sets the stretchy punch blend from the distance to the target and sends "Dodge" and "Hurt"
 * events to the first target.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakesPunch : JakesAbility
	{
		[SerializeField]
		private float m_radius = 1f;
		[SerializeField]
		private float m_minDistance = 6.839f;
		[SerializeField]
		private float m_maxDistance = 10.066f;

		private int m_punchID = Animator.StringToHash("StretchyPunch");

		protected override IEnumerator Execute()
		{
			yield return base.Execute();
			// Distance 10, minus radius 1 and width 0.5, gives 8.5; the ratio is then
			// (8.5-6.839)/3.227 ≈ 0.51, clamped to the range 0.01 to 0.99.
			var distanceToEnenly = Vector3.Distance(ability.targetPosition, transform.parent.position) - m_radius - currentTargets[0].info.width;
			var ratio = (distanceToEnenly - m_minDistance) / (m_maxDistance - m_minDistance);
			ratio = Mathf.Clamp(ratio, 0.01f, 0.99f);
			ability.owner.bsm.animator.SetFloat(m_punchID, ratio);
		}

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "Dodge":
				Dodge(currentTargets[0]);
				break;
			case "Hurt":
				Hurt(currentTargets[0]);
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}
	}
}
