/*
 * Keeps track of which characters, by index, are inside a trigger volume, and registers this zone
 * with AudioEnvironmentZoneManager for each of them. While the party leader is inside, it blends a
 * Fabric component's pan level by the leader's distance to the zone centre. A zone whose direct
 * transform parent holds another zone registers as that zone's child, and a character added to a
 * child is added to the parent first. Activation posts play or stop for a listener event and
 * toggles the listed objects. Zones start deactivated and are deactivated on disable. Start caches
 * the party, which DoUpdate and the trigger handlers read.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
	/// <summary>
	/// Controls the zone's audio components based on the distance of the player from the centre of the zone
	/// </summary>
	public class AudioEnvironmentZone : BaseObject {
		/// <summary>
		/// Evaluated with the normalised closeness, which is 0 at the component's MaxDistance and 1
		/// at m_zoneRadius; the result becomes PanLevel.
		/// </summary>
		[SerializeField]
		[Tooltip("Make sure the curve begins at 0 and ends at 1 (0 being furthest away, 1 being nearest")]
		private AnimationCurve m_spatialCurve;
		[SerializeField]
		[Tooltip("Where the centre of a zone is. Leave null if centre of zone is same as transform")]
		private Transform m_centre = null;
		/// <summary>
		/// Resolved in Awake to m_centre or this transform; used for distance measurement and as
		/// the target of the activation event.
		/// </summary>
		private Transform m_centreRef = null;
		[SerializeField]
		private float m_zoneRadius = 0.5f;
		/// <summary>
		/// Copied from the Fabric component's MaxDistance in Awake; it stays 0 without a component,
		/// but DoUpdate returns early in that case.
		/// </summary>
		private float m_maxDistance;
		/// <summary>
		/// Set when closeness reaches 1, so PanLevel 0 is written once and not again until
		/// closeness drops below 1.
		/// </summary>
		private bool m_componentsAre2D = false;
		/// <summary>
		/// The last applied closeness; a new value within Mathf.Approximately of it skips all pan
		/// work.
		/// </summary>
		private float m_spatialValue = 0;
		private Party m_party;
		/// <summary>
		/// Holds player type indices or a boat's AudioZoneIndex; the set keeps each index only
		/// once.
		/// </summary>
		private HashSet<int> m_charactersInside = new HashSet<int>();
		[SerializeField]
		private bool m_canBeTriggeredByBoat = false;
		[SerializeField]
		private Fabric.EventListener m_3DTo2DAudioListener = null;
		[SerializeField]
		private ReverbSettings m_zoneReverbSettings = null;
		/// <summary>
		/// Added to the leader's y before measuring, so distance is taken from about one unit above
		/// the leader's position.
		/// </summary>
		private float m_characterHeightOffset = 1f;

		[SerializeField]
		[HideInInspector]
		private Fabric.Component m_3DTo2DAudioComponent = null;
		[SerializeField]
		[HideInInspector]
		private int m_audioLayerMask;
		[SerializeField]
		private List<GameObject> m_objectsToActivate = new List<GameObject>();

		#region REVERB

		private AudioEnvironmentZone m_parentZone = null;
		private List<AudioEnvironmentZone> m_childZones = new List<AudioEnvironmentZone>();

		public ReverbSettings ReverbSettings {
			get {
				return m_zoneReverbSettings;
			}
		}

		#endregion

		#region INITIALIZATION

		protected override void Awake() {
			base.Awake();

			InitializeComponentRefs();
			m_centreRef = (m_centre != null) ? m_centre : this.transform;

			if (m_3DTo2DAudioComponent != null) {
				m_maxDistance = m_3DTo2DAudioComponent.MaxDistance;
			}

			SetComponentsActive(false);

			//REVERB
			if (transform.parent == null) {
				return;
			}
			// Only the direct parent is checked; deeper ancestors link through their own Awake
			// calls.
			var parentZone = transform.parent.GetComponent<AudioEnvironmentZone>();
			if (parentZone != null) {
				m_parentZone = parentZone;
				parentZone.AddChildZone(this);
			}

		}

		private void AddChildZone(AudioEnvironmentZone childZone) {
			m_childZones.Add(childZone);
		}

		protected override void Start() {
			base.Start();
			// The party is read here, so DoUpdate and the trigger handlers depend on Start having
			// run.
			m_party = SelveNexGame.ATInstance.party;
		}

		protected override void OnDisable() {
			base.OnDisable();
			DeactivateZone();
			// Membership is cleared locally without telling the manager or the parent zone.
			m_charactersInside.Clear();
		}

		#endregion

		#region ACTIVATION

		public void ActivateZone() {
			SetComponentsActive(true);
		}

		public void DeactivateZone() {
			SetComponentsActive(false);
		}

		private void SetComponentsActive(bool active) {

			// No event is posted while the application is quitting; the listed objects are still
			// toggled.
			if (m_3DTo2DAudioListener != null && !Singleton<Game>.applicationIsQuitting) {
				Fabric.EventManager.Instance.PostEvent(
							m_3DTo2DAudioListener._eventID,
							active ? Fabric.EventAction.PlaySound : Fabric.EventAction.StopSound,
							null,
							m_centreRef.gameObject);
			}
			for (int i = 0, zParentListCount = m_objectsToActivate.Count; i < zParentListCount; i++) {
				if (m_objectsToActivate[i] != null) {
					m_objectsToActivate[i].SetActive(active);
				}
			}
		}

		public bool IsCharacterInside(int characterIndex) {
			return m_charactersInside.Contains(characterIndex);
		}

		#endregion

		#region SPATIAL EFFECTS

		public override void DoUpdate() {
			//early out if there is no 2D <-> 3D blend
			if ((m_3DTo2DAudioComponent == null) || m_party.partySize == 0 || !IsCharacterInside(ATPlayerPawn.GetPlayerTypeIndex(m_party.leader.playerType))) {
				return;
			}

			//calculate y-offset
			var partyLeaderPosition = m_party.leader.position;
			partyLeaderPosition.y += m_characterHeightOffset;

			float distance = (m_centreRef.position - partyLeaderPosition).magnitude;
			// Example: MaxDistance 20, radius 0.5, distance 10.25 gives (10.25-20)/(0.5-20) = 0.5;
			// distances of 0.5 or less clamp to 1 and 20 or more clamp to 0.
			float spatialValue = Mathf.InverseLerp(m_maxDistance, m_zoneRadius, distance);
			if (Mathf.Approximately(spatialValue, m_spatialValue)) {
				return;
			}
			m_spatialValue = spatialValue;

			//turn off 3D sounds when we get to a certain near distance
			if (m_spatialValue >= 1) {
				if (m_componentsAre2D) {
					return;
				}

				m_componentsAre2D = true;
				SetComponentSpatialValue(0);
			} else {
				m_componentsAre2D = false;
				// Below full closeness the curve maps the value, and the 2D flag is cleared so
				// that reaching 1 again writes 0 once more.
				SetComponentSpatialValue(m_spatialCurve.Evaluate(m_spatialValue));
			}
		}

		private void SetComponentSpatialValue(float value) {
			if (m_3DTo2DAudioComponent != null) {
				m_3DTo2DAudioComponent.PanLevel = value;
			}
		}

		#endregion

		#region TRIGGERING

		private void OnTriggerEnter(Collider other) {

			// Boats are found by tag and use their AudioZoneIndex; this path registers only this
			// zone, with no parent propagation.
			if (m_canBeTriggeredByBoat && other.CompareTag("Boat")) {
				var boat = other.GetComponent<Boat>(); ;
				if (IsCharacterInside(boat.AudioZoneIndex)) {
					return;
				}

				m_charactersInside.Add(boat.AudioZoneIndex);
				Singleton<AudioEnvironmentZoneManager>.Instance.AddZoneToList(boat.AudioZoneIndex, this);
				return;
			}

			var player = other.GetComponent<ATPlayerPawn>();
			// Pawns riding a boat are ignored here, so only the boat's own trigger counts for
			// them.
			if (player == null || player.IsOnABoat()) {
				return;
			}

			// On a scooter every party member enters together; otherwise only this pawn's type
			// index is added.
			if (player.IsOnScooter()) {
				for (int i = 0; i < m_party.partySize; i++) {
					int zPlayerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(m_party.members[i].playerType);
					AddCharacterToZone(zPlayerTypeIndex);
				}
			} else {
				int zPlayerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(player.playerType);
				AddCharacterToZone(zPlayerTypeIndex);
			}
		}

		private void OnTriggerExit(Collider other) {

			if (m_canBeTriggeredByBoat && other.CompareTag("Boat")) {
				var boat = other.GetComponent<Boat>();
				RemoveCharacterFromZone(boat.AudioZoneIndex, true);
				return;
			}

			var player = other.GetComponent<ATPlayerPawn>();
			if (player == null) {
				return;
			}

			// A 5-unit ray cast from 2.5 units behind the pawn along its facing, on the Audio
			// layer only; a hit on this zone's rigidbody means the pawn still overlaps the volume,
			// so the exit is ignored.
			var rayOrigin = player.transform.position
						- (player.transform.forward * 2.5f);
			Vector3 rayDirection = player.transform.forward;

			RaycastHit hit;
			if (Physics.Raycast(rayOrigin, rayDirection, out hit, 5.0f, m_audioLayerMask)) {
				//bail if we're standing inside this trigger volume
				if (hit.rigidbody != null && hit.rigidbody.gameObject != null && hit.rigidbody.gameObject == this.gameObject) {
					return;
				}
			}

			if (player.IsOnScooter()) {
				for (int i = 0; i < m_party.partySize; i++) {
					int zPlayerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(m_party.members[i].playerType);
					RemoveCharacterFromZone(zPlayerTypeIndex, true);
				}
			} else {
				int zPlayerTypeIndex = ATPlayerPawn.GetPlayerTypeIndex(player.playerType);
				RemoveCharacterFromZone(zPlayerTypeIndex, true);
			}
		}

		public void AddCharacterToZone(int characterIndex) {
			// HashSet.Add returns false for an index already inside, which stops a second
			// registration and the parent recursion.
			if (!m_charactersInside.Add(characterIndex)) {
				return;
			}
			// The parent registers before this zone, so the manager's list for the character holds
			// outer zones before inner ones.
			if (m_parentZone != null) {
				m_parentZone.AddCharacterToZone(characterIndex);
			}
			Singleton<AudioEnvironmentZoneManager>.Instance.AddZoneToList(characterIndex, this);
		}

		public void RemoveCharacterFromZone(int characterIndex, bool removeZoneFromCharacterList = true) {
			if (!m_charactersInside.Remove(characterIndex)) {
				return;
			}
			// ClearZoneList in the manager passes false because it empties its own list itself.
			if (removeZoneFromCharacterList) {
				Singleton<AudioEnvironmentZoneManager>.Instance.RemoveZoneFromList(characterIndex, this);
				if (m_parentZone != null) {
					RemoveCharacterFromZone(characterIndex);
				}
			}
		}

		#endregion

		#region MISC

		private void InitializeComponentRefs() {

			if (m_3DTo2DAudioListener != null) {
				m_3DTo2DAudioComponent = m_3DTo2DAudioListener.GetComponent<Fabric.Component>();
			}
			m_audioLayerMask = 1 << LayerMask.NameToLayer("Audio");

			//retrieve rigidbody on my gameObject, if present
			var rigidbody = GetComponent<Rigidbody>();
			//if I have a rigidbody/trigger just ignore gravity, cause it interferes with the detection		
			if (rigidbody != null) {
				rigidbody.useGravity = false;
				rigidbody.isKinematic = true;
			}
		}
		#endregion
	}
}
