/*
 * A passenger object that starts hidden. ActivateDropoff shows it on land. PutOnBoat shows it
 * under a new parent with its local transform reset, then has any attached AI pawn board the
 * player's boat.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
    public class SidequestPassengerDropoff : BaseObject {
        [SerializeField] private PassengerType m_pickupType;
        [SerializeField] private SubPassengerType m_subPickupType;
        private ATAIPawn m_pawn;

        public PassengerType PassengerType {
            get { return m_pickupType; }
        }

        public SubPassengerType SubPassengerType {
            get { return m_subPickupType; }
        }

        protected override void Awake() {
			base.Awake();
            m_pawn = transform.GetComponent<ATAIPawn>();
            // Hidden on load, after the pawn reference has been cached.
            gameObject.SetActive(false);
        }

        public void PutOnBoat(Transform newParent) {
            gameObject.SetActive(true);
            Transform childObject = transform;
			childObject.SetParent(newParent);
			childObject.localPosition = Vector3.zero;
			childObject.localRotation = Quaternion.identity;
            // A local scale of one makes it take its size from the new parent alone.
            childObject.localScale = Vector3.one;

            if(m_pawn == null) { return; }

            // Boarding only happens when the same object carries an AI pawn.
            m_pawn.BoardPlayerBoat();
        }

        public bool IsDropoffActive() {
            if(gameObject == null) {
                base.Awake();
            }
            return gameObject.activeInHierarchy;
        }

        public void ActivateDropoff() {
            gameObject.SetActive(true);
        }
    }
}
