/*
 * Healing action driven by animation events. Each "Heal" event heals the owner by 10, passing true
 * as the last argument only while the counter is zero, and the first such event spawns the pooled
 * effect with ID 19 at the owner's head height. "End" drops the effect reference so the next use
 * spawns a fresh one, then ends the action.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
	public class HealthRegen : ActionExecutor
	{
		#region Member Variables
		private int m_counter;
		private ATVFXObject m_vfx;

		private int m_vfxID = 19;
		#endregion

		protected override IEnumerator Execute()
		{
			yield return base.Execute();

			m_counter = 0;
		}
		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "Heal":
					m_action.owner.info.TryHeal(m_action.owner, 10, false, m_counter++ == 0);
					if (m_vfx == null)
					{
						var pos = m_action.owner.pos + m_action.owner.info.height * Vector3.up;
						m_vfx = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, pos, false);
						m_vfx.PlayVFX(m_vfxID);
					}
					break;
				case "End":
					m_vfx = null;
					StartCoroutine(EndAction());
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion
	}
}
