/*
 * Spinning slap that chases targets. Execute starts the spin animation and blocks until the
 * "Start" event. It then loops: it steers the owner toward a point near the current target, waits
 * up to a second for a hit, and then alternates between retreating past the target and, if a
 * repeat roll succeeds, moving on to a neighbouring target. Afterwards the owner eases back to its
 * start position, the spin animation and effect stop, and the owner may become Boggled with a
 * chance that grows with each retreat. The "Hurt" event lands at most one hit per approach, and
 * only when close enough.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class WhirlwindSpinSlap : JakesAbility
	{
		#region SerializedFields
		[SerializeField]
		private float m_startingSpeed = 5f;

		[SerializeField]
		private float m_minRadius = 2f;

		[SerializeField]
		private float m_maxRadius = 3f;

		[SerializeField]
		private float m_boggledChance = 1f;

		[SerializeField]
		private GameObject m_leftHandMesh;
		[SerializeField]
		private GameObject m_rightHandMesh;
		[SerializeField]
		private GameObject m_leftWaeponMesh;
		[SerializeField]
		private GameObject m_rightWaeponMesh;

		[SerializeField]
		private ParticleSystem m_spinFVX;

		[SerializeField]
		protected float[] m_repeatChance;

		[SerializeField]
		private float m_maxSpeed;
		[SerializeField]
		private float m_maxRotationSpeed;
		[SerializeField]
		private float m_speedAcc;
		[SerializeField]
		private float m_rotationAcc;
		#endregion

		#region Membervariables
		private int m_whirlwindID = Animator.StringToHash("WhirlwindSlap");
		private IBattlePawn m_leftNeighbour;
		private IBattlePawn m_rightNeighbour;
		private IBattlePawn m_currentTarget;

		private float m_currentSpeed;
		
		private float m_whirlWindRotationSpeed;

		private float m_rotattionVelocity;
		private float m_speedVelocity;

		private bool m_retreat;
		private float m_hurtDistance;

		protected bool m_keepOnAttacking;
		protected int m_attackCounter;

		private bool m_hitLanded;
		#endregion

		protected override IEnumerator Execute()
		{
			float chanceToGetBoggled = m_boggledChance;
			// Stored squared because it is compared with SqrMagnitude; with m_minRadius 2, a hit
			// needs a distance under 3 units, that is, 9 squared.
			m_hurtDistance = (m_minRadius + 1) * (m_minRadius + 1);
			m_keepOnAttacking = true;
			m_attackCounter =0;
			// Held until the "Start" event clears it, so base.Execute does not return until the
			// spin has begun.
			m_blocked = true;

			ability.owner.bsm.animator.SetBool(m_whirlwindID, true);

			m_speedVelocity = m_startingSpeed;
			m_rotattionVelocity = 0;
			m_currentSpeed = m_whirlWindRotationSpeed = 0;

			Transform ownerTransform = ability.owner.go.transform;
			m_currentTarget = currentTargets[0];
			Vector3 startPosition = ownerTransform.position;
			Vector3 targetDirection = (m_currentTarget.pos - startPosition).normalized;
			Vector3 targetPosition = m_currentTarget.pos - targetDirection*m_minRadius;
			Quaternion savedRotation = ownerTransform.rotation;
			m_retreat = false;
			m_hitLanded = false;

			float distance = 0;

			yield return base.Execute();

			while (m_keepOnAttacking)
			{
				distance = float.MaxValue;

				while (distance > 1)
				{
					targetDirection = (targetPosition - ownerTransform.position).normalized;
					// Speed scales with how closely the owner already faces the target direction.
					// The owner slows while turning and gets a negative target speed when facing
					// away.
					float targetSpeed = m_maxSpeed * Vector3.Dot(ownerTransform.forward, targetDirection);
					m_currentSpeed = Mathf.SmoothDamp(m_currentSpeed, targetSpeed, ref m_speedVelocity, m_speedAcc);
					m_whirlWindRotationSpeed = Mathf.SmoothDamp(m_whirlWindRotationSpeed, m_maxRotationSpeed, ref m_rotattionVelocity, m_rotationAcc);
					// The turn step has no delta time, so the turn per frame grows as the rotation
					// speed eases up to m_maxRotationSpeed.
					ownerTransform.forward = Vector3.RotateTowards(ownerTransform.forward, targetDirection, m_whirlWindRotationSpeed, 0);
					ownerTransform.position += ownerTransform.forward * (m_currentSpeed * UpdateManager.deltaTime);

					// Keeps the visible mesh at its starting rotation while the owner transform
					// spins and steers.
					m_jakeXMesh.transform.rotation = savedRotation;

					// Squared distance, so the approach ends once the owner is within 1 unit of
					// the point.
					distance = Vector3.SqrMagnitude(ownerTransform.position - targetPosition);
					yield return null;
				}

				// Waits for a landed hit or a retreat flag, but never longer than one second.
				float timeout = UpdateManager.time + 1;
				while(!m_retreat && !m_hitLanded && UpdateManager.time < timeout)
				{
					yield return null;
				}

				m_hitLanded = false;

				// Each pass flips between retreating and attacking, so every approach is followed
				// by a retreat to m_maxRadius in front of the target. Each retreat adds
				// m_boggledChance to the boggle chance.
				m_retreat = !m_retreat;
				if (m_retreat)
				{
					targetPosition = m_currentTarget.pos + m_currentTarget.go.transform.forward * m_maxRadius;
					chanceToGetBoggled += m_boggledChance;
				}
				else
				{
					// Repeat chances are percentages indexed by the attack count; once the array
					// is used up, the attack ends.
					float repeatRoll = Singleton<Game>.Instance.random.value * 100f;

					if (m_attackCounter < m_repeatChance.Length && repeatRoll < m_repeatChance[m_attackCounter++])
					{
						ChooseNextTarget();
						if (m_currentTarget == null || !m_currentTarget.isAlive)
						{
							m_keepOnAttacking = false;
						}
						else
						{
							targetPosition = m_currentTarget.pos + m_currentTarget.go.transform.forward * m_minRadius;
						}
					}
					else
					{
						m_keepOnAttacking = false;
					}
				}
			}

			ownerTransform.rotation = savedRotation;
			m_jakeXMesh.transform.localRotation = Quaternion.identity;

			// The return starts at the current speed aimed at the start point. The loop stops
			// within 0.1 squared, about 0.32 units, and then snaps exactly onto the start.
			Vector3 speedVelocity = (startPosition - ownerTransform.position).normalized * m_currentSpeed;
			distance = float.MaxValue;
			while(distance > 0.1f)
			{
				ownerTransform.position = Vector3.SmoothDamp(ownerTransform.position, startPosition, ref speedVelocity, m_speedAcc);
				distance = Vector3.SqrMagnitude(ownerTransform.position - startPosition);
				yield return null;
			}
			ownerTransform.position = startPosition;

			ability.owner.bsm.animator.SetBool(m_whirlwindID, false);
			
			float chance = SelveNexGame.ATInstance.random.value * 100;
			// With m_boggledChance 1 and two retreats the chance is 3 percent; no boggle is
			// applied while the enemy team is empty.
			if (chanceToGetBoggled > chance && m_battle.enemyTeam.Count > 0)
			{
				ability.owner.info.ApplyBunkEffect(ability.owner, BunkEffectType.Boggled);
			}

			m_spinFVX.Stop();
			m_spinFVX.gameObject.SetActive(false);
		}

		/// <summary>
		/// Keeps the current target when it has no neighbour on either side, and a living target
		/// also stays on half of the rolls. Otherwise a second roll prefers left or right, and
		/// falls back to the other side when the preferred neighbour is missing or dead.
		/// </summary>
		private void ChooseNextTarget()
		{
			bool killed = false;
			m_leftNeighbour = m_currentTarget.battlePosition.GetLeftNeighbour();
			m_rightNeighbour = m_currentTarget.battlePosition.GetRightNeighbour();
			if (m_leftNeighbour == null && m_rightNeighbour == null)
			{
				killed = true;
			}
			else if (m_currentTarget.isAlive)
			{
				float leftOrRight = UnityEngine.Random.value;
				if (leftOrRight < 0.5f)
				{
					killed = true;
				}
			}
			if (!killed)
			{
				float leftOrRight = UnityEngine.Random.value;
				if (leftOrRight < 0.5f)
				{
					m_currentTarget = (m_leftNeighbour == null || !m_leftNeighbour.isAlive) ? m_rightNeighbour : m_leftNeighbour;
				}
				else
				{
					m_currentTarget = (m_rightNeighbour == null || !m_rightNeighbour.isAlive) ? m_leftNeighbour : m_rightNeighbour;
				}
			}
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "Start":
					m_spinFVX.gameObject.SetActive(true);
					m_spinFVX.Play();
					m_blocked = false;
					break;
				case "Hurt":
					// m_hitLanded limits each approach to one hit and also ends the wait in
					// Execute early.
					float distance = Vector3.SqrMagnitude(transform.position - m_currentTarget.pos);
					if (!m_hitLanded && distance < m_hurtDistance)
					{
						Hurt(m_currentTarget);
						m_hitLanded = true;
					}
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion


		#region VisualHelperFunctions
		protected override void EnableJakeX(bool enable)
		{
			base.EnableJakeX(enable);
			// Weapon and hand meshes swap only when a left weapon mesh is assigned; enabling shows
			// the weapons and hides the hands.
			if (m_leftWaeponMesh != null)
			{
				m_leftWaeponMesh.SetActive(enable);
				m_rightWaeponMesh.SetActive(enable);
				m_leftHandMesh.SetActive(!enable);
				m_rightHandMesh.SetActive(!enable);
			}
		}
		#endregion

	}
}
