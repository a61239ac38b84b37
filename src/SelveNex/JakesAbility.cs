using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class JakesAbility : AbilityExecutor
	{
		/// <summary>
		/// Animator with all the parameters
		/// </summary>
		[SerializeField]
		protected Animator m_jakeAnimator;
		/// <summary>
		/// The animator that will play all the animations
		/// </summary>
		[SerializeField]
		private Animator m_jakeXAnimator;
		[SerializeField]
		private Avatar m_jakeAvatar;
		[SerializeField]
		protected Avatar m_jakeXAvatar;
		/// <summary>
		/// Jake mesh used when idle.
		/// </summary>
		[SerializeField]
		protected GameObject m_jakeMesh;
		/// <summary>
		/// Mesh used when using decoy or punch
		/// </summary>
		[SerializeField]
		protected GameObject m_jakeXMesh;
		[SerializeField]
		protected Transform m_jakeNeck;
		[SerializeField]
		protected Transform m_jakeXNeck;

		protected int m_bunkEffectID = Animator.StringToHash("BunkEffect");
		private int m_applyBunkEffectID = Animator.StringToHash("ApplyBunkEffect");
		protected bool m_hideJakeX = true;
		protected int m_savedBunkEffectState;
		private bool m_applyNewBunkEffect;

		public override void ExecuteAction(EndActionCallBack endAction)
		{
			// The bunk effect state is saved before the mesh swap and restored in EndAction after
			// swapping back.
			m_savedBunkEffectState = m_action.owner.bsm.animator.GetInteger(m_bunkEffectID);
			m_action.owner.info.OnBunkEffectsChanged += UpdateBunkEffects;
			EnableJakeX(true);
			base.ExecuteAction(endAction);
		}

		protected override IEnumerator EndAction()
		{
			yield return base.EndAction();
			// m_hideJakeX lets a subclass keep Jake's alternate mesh after the action ends.
			if (m_hideJakeX)
			{
				EnableJakeX(false);
			
				m_action.owner.bsm.animator.SetInteger(m_bunkEffectID, m_savedBunkEffectState);
				if (m_applyNewBunkEffect)
				{
					m_action.owner.bsm.animator.SetTrigger(m_applyBunkEffectID);
				}
				m_applyNewBunkEffect = false;
			}
		}

		protected virtual void EnableJakeX(bool enable)
		{
			// The alternate animator is disabled while in use because the main animator drives it
			// with the alternate avatar.
			m_jakeXAnimator.enabled = !enable;
			m_jakeMesh.SetActive(!enable);
			m_jakeXMesh.SetActive(enable);
			m_jakeAnimator.avatar = enable ? m_jakeXAvatar : m_jakeAvatar;
			// The neck reference is switched so targeting and effects follow whichever mesh is
			// shown.
			m_action.owner.info.neck = enable ? m_jakeXNeck : m_jakeNeck;

			if (!enable)
			{
				m_action.owner.info.EnableAttackGemVFX(true);
				m_action.owner.info.OnBunkEffectsChanged -= UpdateBunkEffects;
			}
		}

		// This happens at the last minute before jake drops down to get up, so we can't change the bunk effect state here
		// we saved it and change it after transitioning back to Jake's main mesh
		protected virtual void UpdateBunkEffects(IBattlePawn pawn, bool add, List<BunkEffectModifier> effects)
		{
			if (add)
			{
				m_applyNewBunkEffect = true;
			}

			var count = effects.Count;
			if (count > 0)
			{
				var bunkType = effects[count - 1].bunkEffectType;
				// If that changes, we need to change the animator also 
				m_savedBunkEffectState = (int)Mathf.Log((int)bunkType, 2f);
			}
			else
			{
				// -1 marks no active bunk effect in the animator.
				m_savedBunkEffectState = -1;
			}
		}
	}
}
