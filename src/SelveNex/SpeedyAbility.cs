/*
 * Multi-hit melee attack. Execute copies the configured repeat chances into a fresh list and
 * resets the counter, and ExecuteAttack then waits until the "EndAttack" event. Each "Hurt" that
 * does damage rolls for one more swing against the chance for the current hit count. "Dodge" makes
 * every target dodge only once at least m_noDodge repeat rolls have been made.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class SpeedyAbility : BasicAbility
	{
		#region Serialized Variables
		[SerializeField]
		protected float[] m_repeatChance;

		[SerializeField]
		protected int m_noDodge = 3;
		#endregion

		#region Member Variables
		protected List<float> m_realRepeatChance;
		protected bool m_keepOnAttacking;
		protected int m_attackCounter;
		#endregion

		protected override IEnumerator Execute()
		{
			m_keepOnAttacking = true;
			m_attackCounter = 0;
			m_realRepeatChance = new List<float>(m_repeatChance.Length);
			for (int i = 0; i < m_repeatChance.Length; ++i)
			{
				m_realRepeatChance.Add(m_repeatChance[i]);
			}

			yield return base.Execute();
		}

		protected override IEnumerator ExecuteAttack()
		{
			while (m_keepOnAttacking)
			{
				yield return null;
			}
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "Hurt":
					if (Hurt(currentTargets[0]))
					{
						TryRepeatAttack();
					}
					break;
				case "Dodge":
					if (m_attackCounter >= m_noDodge)
					{
						for (int i = 0; i < currentTargets.Count; ++i)
						{
							Dodge(currentTargets[i]);
						}
					}
					break;
				case "EndAttack":
					m_keepOnAttacking = false;
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion

		protected virtual void TryRepeatAttack()
		{
			if (m_attackCounter < m_realRepeatChance.Count)
			{
				// Chances are percentages: a roll of 42 against an entry of 50 repeats. The
				// counter advances on every roll, so the list length caps the number of repeats.
				float chance = Singleton<Game>.Instance.random.value * 100f;
				if (chance < m_realRepeatChance[m_attackCounter++])
				{
					ability.owner.bsm.RepeatAttack();
				}
			}
		}
	}
}
