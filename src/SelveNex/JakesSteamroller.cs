/*
 * Steamroller attack that hits every living enemy. Execute aims the action at the average of the
 * arena's enemy positions and collects the living enemy pawns as targets, then runs the base flow.
 * Animation events swap Jake's mesh for the steamroller, push the owner's neighbours sideways and
 * hurt all collected targets on "Hurt". EndAction reports the end first, then hides the extra
 * visuals, moves the neighbours back and restores the saved animator integer. After one more
 * second it disables the ability camera.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
	public class JakesSteamroller : JakesAbility
	{
		#region SerializedFields
		[SerializeField]
		private GameObject m_steamrollerMesh;

		[SerializeField]
		private float m_otherCharatersOffset = 0.85f;
		#endregion

		#region Membervariables
		private int m_steamrollerID = Animator.StringToHash("OutOffSteamroller");
		#endregion

		protected override IEnumerator Execute()
		{
			currentTargets.Clear();
			Vector3 lookAtPosition = Vector3.zero;
			BattlePositionInfo[] positions = m_battle.currentArena.enemiesPositions;
			for (int i = 0; i < positions.Length; ++i)
			{
				lookAtPosition += positions[i].transform.position;
			}
			// Averaging gives a point in the middle of the enemy line; with enemy positions at x =
			// -2, 0 and 2 the look-at x is 0.
			lookAtPosition /= positions.Length;

			(m_action as TargetableAction).targetPosition = lookAtPosition;

			List<BattlePosition> enemyBP = m_battle.enemyBattlePositions;
			for (int i = 0; i < enemyBP.Count; ++i)
			{
				if (enemyBP[i] != null && enemyBP[i].pawn != null && enemyBP[i].pawn.isAlive)
				{
					currentTargets.Add(enemyBP[i].pawn);
				}
			}

			yield return base.Execute();
		}

		private void PushNeighbours(float direction)
		{
			// Left neighbours move along their negative right vector and right neighbours along
			// the positive one. Direction 1 therefore spreads them apart by m_otherCharatersOffset
			// each, and -1 brings them back by the same amount.
			List<BattlePosition> leftBP = m_action.owner.battlePosition.leftNeighbours;
			for (int i=0; i < leftBP.Count; ++i)
			{
				if (leftBP[i].pawn != null)
				{
					leftBP[i].pawn.go.transform.position -= leftBP[i].pawn.go.transform.right * (m_otherCharatersOffset * direction);
				}
			}

			List<BattlePosition> rightBP = m_action.owner.battlePosition.rightNeighbours;
			for (int i = 0; i < rightBP.Count; ++i)
			{
				if (rightBP[i].pawn != null)
				{
					rightBP[i].pawn.go.transform.position += rightBP[i].pawn.go.transform.right * (m_otherCharatersOffset * direction);
				}
			}
		}

		#region Callbacks
		public override void HandleAnimationEvent(string key)
		{
			switch(key)
			{
				case "EnableSteamroller":
					SteamrollerEnable(true);
					break;
				case "DisableSteamroller":
					SteamrollerEnable(false);
					break;
				case "PushNeighbours":
					PushNeighbours(1);
					break;
				case "Hurt":
					foreach (IBattlePawn target in currentTargets)
					{
						Hurt(target);
					}
					break;
				default:
					base.HandleAnimationEvent(key);
					break;
			}
		}
		#endregion


		#region VisualHelperFunctions
		private void SteamrollerEnable(bool enable)
		{
			m_jakeXMesh.SetActive(!enable);
			m_steamrollerMesh.SetActive(enable);
			if (!enable)
			{
				m_jakeAnimator.SetTrigger(m_steamrollerID);
			}
			else
			{
				// When enabled, the steamroller appears at zero scale.
				m_steamrollerMesh.transform.localScale = Vector3.zero;
			}
		}

		protected override IEnumerator EndAction()
		{
			m_action.owner.bsm.EndAction();
			if (ActionCallback != null)
			{
				// Unlike the base EndAction, the callback runs at once, before the cleanup below,
				// and the field is not cleared.
				ActionCallback();
				SelveNexGame.ATInstance.battleController.battleCamera.SwitchToDefaultCamera();
			}

			EnableJakeX(false);

			yield return new WaitForSeconds(0.2f);

			PushNeighbours(-1);

			m_action.owner.bsm.animator.SetInteger(m_bunkEffectID, m_savedBunkEffectState);

			yield return new WaitForSeconds(1);
			m_camera.gameObject.SetActive(false);
			m_cameraAnimator.Rebind();
			m_cameraAnimator.enabled = false;

			
		}

		protected override void EnableJakeX(bool enable)
		{
			base.EnableJakeX(enable);

			m_action.owner.info.EnableAttackGemVFX(enable);
			m_action.owner.info.EnableBunkVFX(enable);
		}
		#endregion
	}
}
