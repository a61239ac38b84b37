/*
 * For each material state group, computes a new active flag from the configured change and that
 * group's current flag and applies it, then saves player progress once after all groups.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class SetMaterialsActiveEvent : TriggerEvent
	{
		[SerializeField]
		private MaterialStateGroup[] m_materialStateGroup;

		[SerializeField]
		private ChangeState m_newState;

		public override void Trigger(Collider collider, GameObject sender) 
		{
			for (int i = 0, max = m_materialStateGroup.Length; i < max; i++)
			{
				bool value = Utils.GetNewValue(m_newState, m_materialStateGroup[i].activated);
				m_materialStateGroup[i].SetMaterialsActive(value);
			}
			
			SelveNexGame.ATInstance.playerProgress.Save();
		}
	}
}
