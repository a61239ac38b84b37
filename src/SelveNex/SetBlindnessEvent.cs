/*
 * On trigger, applies the configured blindness value to every listed pawn and ignores the collider
 * and sender arguments.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{

	public class SetBlindnessEvent : TriggerEvent
	{
		[SerializeField]
		private bool m_blindnessValue = true;

		[SerializeField]
		private ATAIPawn[] m_pawnsToChange = new ATAIPawn[0];

		public override void Trigger(Collider collider, GameObject sender)
		{
			int amountOfPawns = m_pawnsToChange.Length;

			for(int i = 0; i < amountOfPawns; i++)
			{
				m_pawnsToChange[i].SetBlindness(m_blindnessValue);
			}
		}
	}
}
