using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Puts a marker for this object on the world map from Start until it is deregistered. The
    /// marker stays while the object is inactive, so a hidden objective keeps its marker.
    /// </summary>
    public class MapTrackedObject : MonoBehaviour
    {
        [SerializeField]
        private ObjectMarkerType m_markerType = ObjectMarkerType.Objective;

        [SerializeField]
        private ObjectTrackingPhase m_trackingPhase = ObjectTrackingPhase.Always;

        [SerializeField]
        private GameRegion m_gameRegion = GameRegion.Ocean;

        [SerializeField]
        private bool m_isOnSecondLevel = false;

        private bool m_registered;
        private bool m_forceRemoved;

        private string uniqueId { get { return "MapTrackedObject." + GetInstanceID(); } }

        private void Start()
        {
            if (!m_forceRemoved)
            {
                SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.RegisterTrackedObjectEvent(uniqueId, transform, transform.position, m_markerType, m_trackingPhase, m_gameRegion, m_isOnSecondLevel));
                m_registered = true;
            }
        }

        private void OnDestroy()
        {
            if (SelveNexGame.ATInstance != null)
            {
                DeRegisterObject();
            }
        }

        /// <summary>
        /// Removes the marker for good; it is not registered again, even if Start has yet to run.
        /// </summary>
        public void ForceRemoveMapMarker()
        {
            m_forceRemoved = true;
            DeRegisterObject();
        }

        public void DeRegisterObject()
        {
            if (m_registered)
            {
                m_registered = false;
                SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.RemoveTrackedObjectEvent(uniqueId));
            }
        }
    }
}
