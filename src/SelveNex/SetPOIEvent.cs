/*
 * On trigger, gives every listed pawn the configured point of interest and voice flag. An empty
 * array does nothing, and the collider and sender arguments are ignored.
 */
using UnityEngine;


namespace Sellaren.SelveNex
{
	public class SetPOIEvent : TriggerEvent
	{
		[SerializeField]
		private PointOfInterest m_pointOfInterest;

		[SerializeField]
		private bool m_playPOIVoice = true;

		[SerializeField]
		private ATAIPawn[] m_pawnsToChange = new ATAIPawn[0];

		public override void Trigger(Collider collider, GameObject sender)
		{
			int amountOfPawns = m_pawnsToChange.Length;

			for(int i = 0; i < amountOfPawns; i++)
			{
				m_pawnsToChange[i].SetPOI(m_pointOfInterest, m_playPOIVoice);
			}
		}
	}
}
