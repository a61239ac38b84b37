/*
 * Init subscribes to three tracked-object events on the game's UI event bus, and OnDestroy
 * unsubscribes from them. HandleEvent routes each event to register, remove or update an entry
 * stored under the object's unique id. m_markers holds the entries, while m_markerIds keeps their
 * ids in insertion order for iteration. On each unscaled update, every marker's visibility is
 * decided from the selected island, the selected floor and the game state, and visible markers are
 * projected into that island's map collider. Outside code sets CurrentLevelSelected and
 * CurrentIslandSelected, and both are read on every update.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Keeps one marker per tracked object registered through the UI event bus and places the
    /// markers on the island and floor the world map shows. A marker shows only in the game state
    /// its tracking phase allows, and on an island's floors only on the floor it belongs to.
    /// </summary>
    public class MapObjectMarkerPanel : UnscaledUpdateObject, IUIEventHandler
    {
        [SerializeField]
        private List<MapObjectMarkerDef> m_markerDefs = new List<MapObjectMarkerDef>();

        [SerializeField]
        private Transform m_markersContainer = null;

        private UIEventBus m_UIEventBus;
        private Dictionary<string, MapObjectMarkerEntry> m_markers = new Dictionary<string, MapObjectMarkerEntry>();
        /// <summary>
        /// RegisterMarker and RemoveMarker keep this list in step with m_markers, so updates can
        /// walk the entries by index without enumerating the dictionary.
        /// </summary>
        private List<string> m_markerIds = new List<string>();

        /// <summary>
        /// The event is raised only after a marker is fully built and stored, and it passes the
        /// definition that built it.
        /// </summary>
        public event Action<MapObjectMarkerDef> OnMarkerRegister;

        public int CurrentLevelSelected { get; set; }
        public GameRegion CurrentIslandSelected { get; set; }

        public void Init()
        {
            m_UIEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_UIEventBus.RegisterHandler<ATUIEvent.RegisterTrackedObjectEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.RemoveTrackedObjectEvent>(this);
            m_UIEventBus.RegisterHandler<ATUIEvent.ChangeTrackedObjectStatusEvent>(this);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (m_UIEventBus != null)
            {
                m_UIEventBus.UnregisterHandler<ATUIEvent.RegisterTrackedObjectEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.RemoveTrackedObjectEvent>(this);
                m_UIEventBus.UnregisterHandler<ATUIEvent.ChangeTrackedObjectStatusEvent>(this);
                m_UIEventBus = null;
            }
        }

        public MapObjectMarkerDef GetMarkerDefByType(ObjectMarkerType markerType)
        {
            // Returns the first definition whose type matches, or the type's default value when
            // none does.
            return m_markerDefs.Find(x => x.markerType == markerType);
        }

        /// <summary>
        /// World position of the party leader, or the origin when there is none.
        /// </summary>
        public Vector3 GetCurrentLeaderPosition()
        {
            Party party = SelveNexGame.ATInstance.party;
            if (party == null || party.leader == null)
            {
                // Callers get the origin instead of a missing value, so they need no leader check
                // of their own.
                return Vector3.zero;
            }
            return party.leader.transform.position;
        }

        public void RefreshIconMarkersColliders()
        {
            for (int i = 0; i < m_markerIds.Count; ++i)
            {
                // Every id in m_markerIds is expected to have an entry, and RegisterMarker and
                // RemoveMarker keep that true.
                m_markers[m_markerIds[i]].markerHUD.RefreshCollider();
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atEvent = (ATUIEvent)uiEvent;
            switch (atEvent.eventType)
            {
                case ATUIEventType.RegisterTrackedObject:
                    RegisterMarker((ATUIEvent.RegisterTrackedObjectEvent)atEvent);
                    break;

                case ATUIEventType.RemoveTrackedObject:
                    RemoveMarker(((ATUIEvent.RemoveTrackedObjectEvent)atEvent).objectUniqueId);
                    break;

                // The event for this type is a ChangeTrackedObjectStatusEvent. An update for an id
                // that was never registered is ignored and creates no marker.
                case ATUIEventType.ChangeTrackedObjectTransform:
                    {
                        ATUIEvent.ChangeTrackedObjectStatusEvent changeEvent = (ATUIEvent.ChangeTrackedObjectStatusEvent)atEvent;
                        MapObjectMarkerEntry entry;
                        if (m_markers.TryGetValue(changeEvent.objectUniqueId, out entry))
                        {
                            entry.objTransform = changeEvent.objectTransform;
                            entry.objLastPos = changeEvent.objectPosition;
                            // Storing the entry back keeps the change whether MapObjectMarkerEntry
                            // is a class or a struct.
                            m_markers[changeEvent.objectUniqueId] = entry;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Registering an id again replaces its marker.
        /// </summary>
        private void RegisterMarker(ATUIEvent.RegisterTrackedObjectEvent registerEvent)
        {
            // Removing first destroys any old marker object and drops the id from m_markerIds, so
            // an id is never listed twice.
            RemoveMarker(registerEvent.objectUniqueId);

            MapObjectMarkerDef markerDef = GetMarkerDefByType(registerEvent.markerType);
            if (markerDef.markerPrefab == null)
            {
                Debug.LogError("No map marker defined for " + registerEvent.markerType);
                return;
            }

            // Markers go under m_markersContainer when it is set, and otherwise under this panel's
            // own transform. Passing false keeps the prefab's local layout instead of its world
            // position.
            MapObjectMarker marker = Instantiate(markerDef.markerPrefab, m_markersContainer != null ? m_markersContainer : transform, false);
            marker.SetTrackedObjUniqueId(registerEvent.objectUniqueId);
            marker.SetIconSprite(markerDef.iconSprite);

            MapObjectMarkerEntry entry = new MapObjectMarkerEntry();
            entry.objTransform = registerEvent.objectTransform;
            entry.objLastPos = registerEvent.objectlastPos;
            entry.markerHUD = marker;
            entry.markerType = registerEvent.markerType;
            entry.trackingPhase = registerEvent.trackingPhase;
            entry.isOnSecondLevel = registerEvent.isOnSecondLevelOnMap;
            // The highlight sound name is converted to a Fabric id once here, not on every
            // highlight.
            entry.highlightSoundEventId = Fabric.EventManager.GetIDFromEventName(markerDef.highlightSoundEvent);

            m_markers[registerEvent.objectUniqueId] = entry;
            m_markerIds.Add(registerEvent.objectUniqueId);

            if (OnMarkerRegister != null)
            {
                OnMarkerRegister(markerDef);
            }
        }

        private void RemoveMarker(string objectUniqueId)
        {
            MapObjectMarkerEntry entry;
            if (objectUniqueId != null && m_markers.TryGetValue(objectUniqueId, out entry))
            {
                if (entry.markerHUD != null)
                {
                    Destroy(entry.markerHUD.gameObject);
                }
                m_markers.Remove(objectUniqueId);
                m_markerIds.Remove(objectUniqueId);
            }
        }

        public override void DoUnscaledUpdate()
        {
            base.DoUnscaledUpdate();

            SelveNexGame game = SelveNexGame.ATInstance;
            MapColliders mapColliders = Singleton<MapColliders>.Instance;
            // When the selected island has no map definition, every marker is hidden for this
            // update.
            MapColliderDef mapDef = mapColliders.GetMapColliderDef(CurrentIslandSelected);
            // Any floor number other than zero counts as the upper floor.
            bool onUpperFloor = CurrentLevelSelected != 0;

            for (int i = 0; i < m_markerIds.Count; ++i)
            {
                MapObjectMarkerEntry entry = m_markers[m_markerIds[i]];

                // For example, on an island with floor 1 selected during Exploration, an
                // ExplorationOnly marker with isOnSecondLevel true is shown. The same marker is
                // hidden while floor 0 is selected. On the Ocean region the floor test is skipped.
                bool visible = mapDef != null && IsShownInState(entry.trackingPhase, game.inGameState)
                    && (CurrentIslandSelected == GameRegion.Ocean || entry.isOnSecondLevel == onUpperFloor);

                entry.markerHUD.gameObject.SetActive(visible);

                if (visible)
                {
                    // When the tracked transform is gone, the marker stays at the last reported
                    // position.
                    Vector3 position = entry.objTransform != null ? entry.objTransform.position : entry.objLastPos;
                    entry.markerHUD.SetPosition(mapColliders.GetPointInMapCollider(mapDef, position, entry.isOnSecondLevel));
                }
            }
        }

        private static bool IsShownInState(ObjectTrackingPhase trackingPhase, InGameState inGameState)
        {
            switch (trackingPhase)
            {
                case ObjectTrackingPhase.ExplorationOnly:
                    return inGameState == InGameState.Exploration;
                case ObjectTrackingPhase.BoatOnly:
                    return inGameState == InGameState.Boat;
                default:
                    // Any other tracking phase is shown in every game state.
                    return true;
            }
        }
    }
}
