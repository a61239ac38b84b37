using UnityEngine;

namespace Sellaren.SelveNex
{
    /*
     * Call this class's 'Trigger' method or the 'ForceRemoveMapMarker' method of the MapTrackedObject in your sequence to remove the assigned Map Marker
     */
    public class RemoveMapMarkerEvent : TriggerEvent 
    {

        [SerializeField]
        private MapTrackedObject m_trackedObject;


		public override void Trigger(Collider collider, GameObject sender) 
		{
            // A missing reference is logged instead of thrown.
            if (m_trackedObject != null)
            {
                m_trackedObject.ForceRemoveMapMarker();
            }
            else
            {
                Debug.LogError("Missing reference to map tracked object!");
            }
		}
	}
}
