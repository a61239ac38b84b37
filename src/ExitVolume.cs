/*
 * Forwards trigger exits by a PlayerPawn or Boat to the StreamVolume found on this object or a
 * parent during Awake.
 */
using UnityEngine;
using Sellaren.SelveNex;

namespace Sellaren
{
	public class ExitVolume : MonoBehaviour 
	{
		private StreamVolume m_streamVolume;
		
		private void Awake() 
		{
			m_streamVolume = GetComponentInParent<StreamVolume>();
		}
		
		protected virtual void OnTriggerExit(Collider collider) 
		{
			if(collider.gameObject.GetComponent<PlayerPawn>() != null || collider.gameObject.GetComponent<Boat>() != null) 
			{
				m_streamVolume.ExitVolume(collider);
			}
		}
	}
}
