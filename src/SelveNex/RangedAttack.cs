/*
 * Projectile attack that targets the first current target. SetTarget decides before firing whether
 * the shot hits; a miss shifts the aim point sideways past the target. The "Hurt" animation event
 * fires a pooled projectile from the barrel instead of dealing damage directly. When the
 * projectile reports back, OnTargetReached hurts the target on a hit, shows a miss popup on a
 * miss, or plays the hit effect at the projectile when no target comes back. m_poolType and
 * m_muzzleFlashID start at -1, which skips the projectile spawn and the muzzle flash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class RangedAttack : AbilityExecutor
	{
		#region Serialized Variables
		[SerializeField]
		protected bool m_canMiss = true;

		[SerializeField]
		protected float m_projectileScale = 1f;

		[SerializeField]
		protected float m_missOffset = 0.5f;

		[SerializeField]
		protected float m_angle;

		[SerializeField]
		protected Transform m_barrel;
		#endregion

		#region Member Variables
		protected int m_poolType = -1;
		protected int m_muzzleFlashID = -1;
		[SerializeField]
		protected float m_scaleUpSpeed;
		protected ATProjectile
			m_projectile;
		protected IBattlePawn
			m_currentTarget;
		protected Vector3
			m_targetPosition;
		protected bool m_hitTraget;
		#endregion
		protected override IEnumerator Execute()
		{
			SetTarget(currentTargets[0]);

			yield return base.Execute();
		}

		protected void SetTarget(IBattlePawn newTarget)
		{
            m_currentTarget = newTarget;
            // Aims at the decoy when the target's battle position has one, then raises the point
            // by half the target's height.
            m_targetPosition = m_currentTarget.battlePosition.decoy == null
                    ? m_currentTarget.pos
                    : m_currentTarget.battlePosition.decoy.transform.position;
            m_targetPosition += Vector3.up * (m_currentTarget.info.height * 0.5f);
            // A shot always hits when m_canMiss is false; otherwise the target's info decides.
            m_hitTraget = !m_canMiss || !m_currentTarget.info.ShouldMissRangedAttack(ability);
            if (!m_hitTraget)
			{
				// The sign of a random value minus 0.5 is -1 or 1, so a miss lands on a random
				// side. With width 1 and m_missOffset 0.5, the point moves 1.5 units along the
				// target's right axis.
				float dir = Mathf.Sign(SelveNexGame.ATInstance.random.value - 0.5f);
				m_targetPosition += m_currentTarget.go.transform.right * (dir * (m_currentTarget.info.width + m_missOffset));
				ability.targetPosition = m_targetPosition;
			}
		}

		protected virtual void Fire(bool overrideBehavioiur = false)
		{
			if (m_muzzleFlashID >= 0)
			{
				ATVFXObject muzzleFlashVFX = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(m_muzzleFlashID, m_barrel.position, false);
				muzzleFlashVFX.PlayVFX(m_muzzleFlashID);
			}

			if (m_poolType >= 0)
			{
				var projGO = Singleton<GeneralPool>.Instance.GetFromPool(m_poolType, m_barrel.position, true);
				projGO.transform.localScale = new Vector3(m_projectileScale, m_projectileScale, m_projectileScale);
				m_projectile = projGO.GetComponent<ATProjectile>();
			}

			if (!overrideBehavioiur)
			{
				m_projectile.Fire(m_currentTarget, OnTargetReached, m_targetPosition, m_angle, m_poolType, m_hitTraget);
			}

			if (m_scaleUpSpeed > 0)
			{
				StartCoroutine(ScaleUpProjectile());
			}
		}

		protected IEnumerator ScaleUpProjectile()
		{
			float scale = 0.1f;
			m_projectile.transform.localScale = new Vector3(scale, scale, scale);
			while(scale < 1)
			{
				yield return null;

				// The factor grows by m_scaleUpSpeed each frame and is capped at 1. With a speed
				// of 0.3 it goes 0.1, 0.4, 0.7, 1.0, each value multiplied by m_projectileScale.
				scale = Mathf.Min(1, scale+m_scaleUpSpeed);
				float newScale = scale * m_projectileScale;
				m_projectile.transform.localScale = new Vector3(newScale, newScale, newScale);
			}
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "Hurt":
					Fire();
					break;

				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}

		protected void OnTargetReached(IBattlePawn target)
		{
			// A null target means the projectile arrived without a pawn, so only the hit effect
			// plays at its position.
			if (target == null)
			{
				if(m_vfxID >= 0)
				{
					var pos = m_projectile.transform.position;
					var hitFX = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, pos, false);
					hitFX.PlayVFX(m_vfxID);
				}

			}
			else
			{
				if (m_hitTraget)
				{
					Hurt(target);
				}
				else
				{
					Singleton<CombatPopUpManager>.Instance.ShowPopUp(target, GenericPopUpType.MissEnemy, 0);
				}
			}
		}

		protected override bool Hurt(IBattlePawn pawn)
		{
			// When no damage is done to a real pawn, the hit effect still plays at the pawn's
			// position.
			bool damageDone = pawn != null && base.Hurt(pawn);
			if (!damageDone && pawn != null && m_vfxID >= 0)
			{
				var hitFX = (ATVFXObject)Singleton<VFXPool>.Instance.GetFromPool(m_vfxID, pawn.pos, false);
				hitFX.PlayVFX(m_vfxID);
			}
			return damageDone;
		}
		#endregion
	}
}
