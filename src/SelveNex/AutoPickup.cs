using System;
using Sellaren.SelveNex;
using UnityEngine;

namespace Sellaren.SelveNex {
	[SelectionBase]
	public class AutoPickup : BaseObject {
		[SerializeField] private Objective m_objective = null;
		[SerializeField] private Reward[] m_optionalRewards = null;
		
		// Object Pool enums
		[SerializeField] 
		private VFXPool.ObjectType m_vfxType = VFXPool.ObjectType.UseItemGeneric;

		private bool m_hasTriggered = false;
		[SerializeField] private int m_value = 1;

		protected override void Awake() {
			base.Awake();
		}
	
		public void OnTriggerEnter(Collider collider) {
			if(collider != null && collider.gameObject != null) { //make sure the item hit is a player
				ATPlayerPawn atpp = collider.gameObject.GetComponent<ATPlayerPawn>();
				// Make sure it's not already triggered from running through before, make sure it's active, make sure it's the active player
				if(!m_hasTriggered && gameObject.activeInHierarchy && atpp != null && atpp.IsLeader) {
					if (m_optionalRewards != null && m_optionalRewards.Length > 0) {
						SelveNexGame.ATInstance.playerProgress.Reward(m_optionalRewards);
					}
					Trigger(collider, gameObject);
					m_hasTriggered = true;
				}
			}
		}
		
		public void Trigger(Collider collider, GameObject sender) {
			// Deactivated first so further trigger callbacks for this object stop.
			gameObject.SetActive(false);
			ATVFXObject vfx = (ATVFXObject) Singleton<VFXPool>.Instance.GetFromPool((int)m_vfxType, gameObject.transform.position);
			vfx.PlayVFX((int) m_vfxType);
			//if there is an objective to update, update it! If not, trigger manual save
			if (m_objective != null) {
				SelveNexGame.ATInstance.playerProgress.questLog.UpdateObjective(m_objective, m_value);
			}else {
				// Without an objective progress is saved directly, since UpdateObjective is not
				// there to persist the change.
				SelveNexGame.ATInstance.playerProgress.Save();
			}
		}
	}
}
