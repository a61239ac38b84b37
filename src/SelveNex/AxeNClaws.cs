/*
 * Variant of SpeedyAbility whose repeat roll also picks the next animation. If the roll beats the
 * chance for the current attack count, the Claw trigger plays. A failed roll, or running out of
 * chances, plays Axe once and stops further repeats until Execute runs again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class AxeNClaws : SpeedyAbility
	{
		#region Member Variables
		private int m_axeID = Animator.StringToHash("Axe");
		private int m_clawID = Animator.StringToHash("Claw");
		private bool m_canRepeatAttack;
		#endregion

		protected override IEnumerator Execute()
		{
			m_canRepeatAttack = true;
			yield return base.Execute();
		}

		protected override void TryRepeatAttack()
		{
			if (m_canRepeatAttack)
			{
				if (m_attackCounter < m_realRepeatChance.Count)
				{
					float chance = Singleton<Game>.Instance.random.value * 100f;
					if (chance < m_realRepeatChance[m_attackCounter++])
					{
						ability.owner.bsm.SetAnimationTrigger(m_clawID);
					}
					else
					{
						m_canRepeatAttack = false;
						ability.owner.bsm.SetAnimationTrigger(m_axeID);
					}
				}
				else
				{
					m_canRepeatAttack = false;
					ability.owner.bsm.SetAnimationTrigger(m_axeID);
				}
			}
		}
	}
}
