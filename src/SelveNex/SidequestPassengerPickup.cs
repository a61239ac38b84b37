/*
 * A passenger pickup that remembers its parent object. RemoveFromLand arms a handler that hides
 * that parent at the next putdown, including one raised by a respawn.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class SidequestPassengerPickup : Pickup {
        [SerializeField] private PassengerType m_pickupType;
        [SerializeField] private SubPassengerType m_subPickupType;
        private GameObject m_parentSavedObject;

        public PassengerType PassengerType {
            get { return m_pickupType; }
        }

        public SubPassengerType SubPassengerType {
            get { return m_subPickupType; }
        }

        protected override void Awake() {
			base.Awake();
			m_parentSavedObject = transform.parent.gameObject;
        }

        public void RemoveFromLand() {
			// Each call adds one more subscription, and each putdown removes one.
			OnPutdown += HandleOnPutdown;
        }

		public void HandleOnPutdown(Pickup pickup) {
			OnPutdown -= HandleOnPutdown;
			if(m_parentSavedObject != null) {
				m_parentSavedObject.SetActive(false);
			}
		}
    }
}
