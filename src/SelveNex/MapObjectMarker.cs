/*
 * A map marker that stores the unique id of the object it tracks. It raises its pointer enter,
 * exit and click events with that id, so listeners identify the object by id instead of by marker.
 * Position and rotation are set in local space, relative to the marker's parent. The entry struct
 * pairs a tracked transform with its marker, its last known position, its type and its tracking
 * phase.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace Sellaren.SelveNex
{
    public class MapObjectMarker : UnscaledUpdateObject, IATPointerEventsReceiver, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
    {
        public event MarkerPointerEnterHandler onPointerEnter;
        public event MarkerPointerExitHandler onPointerExit;
        public event MarkerPointerClickHandler onPointerClick;

        [SerializeField]
        private Image m_iconImage;

        /// <summary>
        /// Stays null until SetTrackedObjUniqueId is called, and the pointer events pass null until
        /// then.
        /// </summary>
        private string m_trackedObjUniqueId;
        private BoxCollider2D m_collider;

        GameObject IATPointerEventsReceiver.gameObject
        {
            get
            {
                return gameObject;
            }
        }

        protected override void Awake()
        {
            base.Awake();

            m_collider = GetComponent<BoxCollider2D>();
        }

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
        {
            // Each pointer event is raised only when something has subscribed. With no listener
            // the pointer input is dropped.
            if (onPointerEnter != null)
            {
                onPointerEnter(m_trackedObjUniqueId);
            }
        }

        void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
        {
            if (onPointerExit != null)
            {
                onPointerExit(m_trackedObjUniqueId);
            }
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            if (onPointerClick != null)
            {
                onPointerClick(m_trackedObjUniqueId);
            }
        }

        public void SetTrackedObjUniqueId(string trackedObjUniqueId)
        {
            m_trackedObjUniqueId = trackedObjUniqueId;
        }

        public void SetIconSprite(Sprite iconSprite)
        {
            m_iconImage.sprite = iconSprite;
        }

        public void SetPosition(Vector3 pos)
        {
            transform.localPosition = pos;
        }

        public void SetRotation(Quaternion rot)
        {
            transform.localRotation = rot;
        }

        /// <summary>
        /// Toggles the collider off and on. This is skipped when no BoxCollider2D was found in
        /// Awake.
        /// </summary>
        public void RefreshCollider()
        {
            if (m_collider)
            {
                m_collider.enabled = false;
                m_collider.enabled = true;
            }
        }
    }

    /// <summary>
    /// Being a struct, an entry read out of a collection is a copy. Changing fields on that copy
    /// does not change the stored entry.
    /// </summary>
    public struct MapObjectMarkerEntry
    {
        public Transform objTransform;
        public Vector3 objLastPos;
        public MapObjectMarker markerHUD;
        public ObjectMarkerType markerType;
        public ObjectTrackingPhase trackingPhase;
        public bool isOnSecondLevel;
        public int highlightSoundEventId;

        internal QuestObjective GetQuestObjective()
        {
            // Unity's GetComponent gives null when the tracked object has no QuestObjective, so
            // callers must handle null.
            return objTransform.gameObject.GetComponent<QuestObjective>();
        }
    }
}
