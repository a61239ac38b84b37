/*
 * Melee attack ability that defers to the sibling player controller: activation only starts the
 * attack animation, and hits are detected through trigger contacts instead of inside Activate.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class AttackAbility : BaseAbility
	{
		ATPlayerController m_playerController;

		private void Awake()
		{
			m_playerController = GetComponent<ATPlayerController>();
		}

		public override bool CanActivateAbility()
		{
			return m_playerController.CanAttack;
		}

		public override void Activate()
		{
			m_playerController.TriggerAttackAnimation();
		}

		void OnTriggerEnter(Collider other)
		{
			// Contacts while the controller is not attacking are ignored, so walking into an enemy
			// starts no battle.
			if (!m_playerController.IsAttacking)
				return;

			if (other.CompareTag("Enemy"))
			{
				ATAIPawn pawn = other.GetComponent<ATAIPawn>();

				if (pawn == null ||
					!pawn.isAlive ||
					pawn.isFriendly)
				{
					return;
				}

				var combatSquad = other.GetComponentInParent<CombatSquad>();
				if (combatSquad != null)
					combatSquad.BeginBattle(true);
			}
		}
	}
}
