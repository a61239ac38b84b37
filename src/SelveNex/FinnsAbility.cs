/*
 * Adds a "GrabSword" animation event that runs the owner's weapon switch to m_weapon over
 * m_weaponSwitchDuration; other keys go to the base.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class FinnsAbility : BasicAbility
	{
		[SerializeField]
		protected ATWeapon m_weapon;
		[SerializeField]
		private float m_weaponSwitchDuration = 0.1f;

		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
			case "GrabSword":
				StartCoroutine((m_action.owner.bsm as ATPlayerBattleStateMachine).SwitchWeapon(m_weaponSwitchDuration, m_weapon));
				break;
			default:
				base.HandleAnimationEvent(key);
				break;
			}
		}
	}
}
