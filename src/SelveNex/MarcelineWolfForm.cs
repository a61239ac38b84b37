/*
 * Wolf transformation ability. The "Transform" animation event calls ToggleWolfForm, which swaps
 * the normal and wolf mesh, avatar and neck transform and updates the animator flag, pawn info and
 * basic attack power to match. Execute runs the base flow and one second later turns off the
 * attack gem effect. EndAction reports the end at once and disables the ability camera a second
 * later.
 */
using UnityEngine;
using System.Collections;

namespace Sellaren.SelveNex
{
	public class MarcelineWolfForm : AbilityExecutor
	{
		#region Serialized Variables
		[SerializeField]
		private MarcelinePawnInfo m_pawnInfo;

		[SerializeField]
		private MarcelineBasicAbility m_basicAttack;

		[SerializeField]
		private Animator m_animator;

		[SerializeField]
		private Avatar m_avatar;

		[SerializeField]
		private GameObject m_mesh;

		[SerializeField]
		private Transform m_neck;

		[SerializeField]
		private Avatar m_wolfAvatar;

		[SerializeField]
		private GameObject m_wolfMesh;

		[SerializeField]
		private Transform m_wolfNeck;

		[SerializeField]
		private ATVFXObject m_transformationVFX;
		#endregion
		#region Private Variables
		private int m_wolfFormID = Animator.StringToHash("WolfForm");
		#endregion

		public void ToggleWolfForm()
		{
			// wasWolf is true while the normal mesh is showing, so in every line below true means
			// the pawn is turning into the wolf.
			bool wasWolf = m_mesh.activeSelf;
			m_transformationVFX.PlayVFX(-1);
			m_mesh.SetActive(!wasWolf);
			m_wolfMesh.SetActive(wasWolf);
			m_animator.avatar =  wasWolf ? m_wolfAvatar : m_avatar;
			m_action.owner.info.neck = wasWolf ? m_wolfNeck : m_neck;
			m_animator.SetBool(m_wolfFormID, wasWolf);
			// In wolf form the basic attack takes this ability's power; turning back restores the
			// basic attack's base power.
			m_basicAttack.ability.abilityPower = wasWolf ? ability.abilityPower : m_basicAttack.ability.baseAbilityPower;
			m_pawnInfo.WolfForm(wasWolf);
		}

		protected override IEnumerator Execute()
		{
			yield return base.Execute();
			yield return new WaitForSeconds(1f);
			m_action.owner.info.EnableAttackGemVFX(false);
		}

		protected override IEnumerator EndAction()
		{
			m_action.owner.bsm.EndAction();
			if (ActionCallback != null)
			{
				ActionCallback();
				SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
			}

			yield return new WaitForSeconds(1);
			m_camera.gameObject.SetActive(false);
			m_cameraAnimator.Rebind();
			m_cameraAnimator.enabled = false;
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch (key)
			{
				case "Transform":
					ToggleWolfForm();
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion
	}
}
