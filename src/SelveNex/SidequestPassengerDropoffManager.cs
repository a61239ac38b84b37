/*
 * Shows one land dropoff per call for a given passenger sub type.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex {
	public class SidequestPassengerDropoffManager : BaseObject {
		[SerializeField] List<SidequestPassengerDropoff> m_landObjects;	
        
        protected override void Awake() {
			base.Awake();
        }

        public void AddToLand( SubPassengerType subType) {
            int length = m_landObjects.Count;
			for(int i = 0; i< length;i++) {
				// It picks the first inactive dropoff whose sub type matches. If every match is
				// already active, nothing changes.
				if(m_landObjects[i].SubPassengerType == subType && !m_landObjects[i].IsDropoffActive()) {
                    m_landObjects[i].ActivateDropoff();
					break;
				}
			}
		}
	}
}
