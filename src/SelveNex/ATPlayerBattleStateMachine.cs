/*
 * Drives a player pawn's battle animator from the player battle director's action-selection
 * states. OnEnable subscribes the selection handler and OnDisable unsubscribes it and hides the
 * pawn's weapon; the handler moves this machine between PickAbility and Idle and sets the picking
 * and target flags. While picking, UpdatePickAbility turns the move stick into a smoothed 0–1 pick
 * angle for the animator. A "GrabBasicWeapon" animation event runs SwitchWeapon, which shrinks the
 * weapon prop, swaps the active weapon object and grows the prop back.
 */
using System.Collections;
using UnityEngine;

namespace Sellaren.SelveNex {
	public class ATPlayerBattleStateMachine : BattleStateMachine {
		[SerializeField]
		ATVFXObject m_switchWeaponVFX;

		int m_animPickID = Animator.StringToHash("IsPicking");
		int m_animSelectTargetID = Animator.StringToHash("IsSelectingTarget");
		int m_animPickAngle = Animator.StringToHash("PickAngle");
		int m_celebrationStateID = Animator.StringToHash("Celebration");
		int m_celebrateID = Animator.StringToHash("Celebrate");
		int m_idleStateID = Animator.StringToHash("Idle");

		ATInputManager m_input;

		float m_pickAngle;
		float m_pickAngleChangeVelocity;
		[SerializeField] float m_pickAnimChangeSpeed = 0.1f;

		protected override void OnEnable() {
			base.OnEnable();
			if(m_battleController) {
				m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged += OnActionSelectionStateChanged;
			}
		}

		protected override void Start() {
			base.Start();
			m_input = SelveNexGame.ATInstance.atInputManager;
		}

		protected override void OnDisable() {
			base.OnDisable();
			if(m_battleController && m_owner != null) {
				m_battleController.playerBattleDirector.OnPlayerActionSelectionStateChanged -= OnActionSelectionStateChanged;

				var heroPawn = m_owner as ATPlayerPawn;
				GameObject weapon = heroPawn.weapon;
				if(weapon) {
					weapon.SetActive(false);
				}
			}
		}

		public void Celebrate() {
			if(isBlocking) {
				isBlocking = false;
			}
			m_animator.SetTrigger(m_celebrateID);
		}

		public void PlayCelebrationAnimation() {
			m_animator.SetTrigger(m_celebrationStateID);
		}

		void OnActionSelectionStateChanged(PlayerBattleDirector.States newState, PlayerBattleDirector.States lastState, IBattlePawn currentPawn) {
			// Events about other pawns are ignored, so each pawn's machine reacts only while that
			// pawn is choosing.
			if(currentPawn == m_owner) {
				bool selectingAction = newState == PlayerBattleDirector.States.SelectAction ||
												newState == PlayerBattleDirector.States.SelectAbility ||
												newState == PlayerBattleDirector.States.SelectSubAbility;
				if(selectingAction) {
					currentState = BattleStateMachine.States.PickAbility;
					m_animator.SetBool(m_animSelectTargetID, false);
				}
				else {
					m_animator.SetBool(m_animPickID, false);

					if(newState == PlayerBattleDirector.States.SelectTarget) {
						m_animator.SetBool(m_animSelectTargetID, true);
						BattleActionType battleActionType = currentPawn.battleActions.currentAction.actionType;
						if(battleActionType == BattleActionType.SpecialAbility) m_animator.SetTrigger(currentPawn.battleActions.prevAction.animationID);
					}

					currentState = BattleStateMachine.States.Idle;
				}
			}
		}

		protected void PickAbility_EnterState() {
			// 0.5 is the up/centre angle; zeroing the velocity keeps SmoothDamp from carrying
			// speed over from an earlier pick.
			m_pickAngle = 0.5f;
			m_pickAngleChangeVelocity = 0f;
		}

		public void UpdatePickAbility() {
			float targetAngle = GetPickAngle();
			// The velocity field persists between calls so the easing is continuous; when the
			// stick is idle the target equals the current angle, so the value holds still.
			m_pickAngle = Mathf.SmoothDamp(m_pickAngle, targetAngle, ref m_pickAngleChangeVelocity, m_pickAnimChangeSpeed);
			m_animator.SetFloat(m_animPickAngle, m_pickAngle);
		}

		float GetPickAngle() {
			float m_analogDistance = m_input.move.magnitude;

			// Stick deflection under 0.2 counts as no input; the picking flag is cleared and the
			// current angle is returned unchanged.
			bool idle = m_analogDistance < 0.2f;
			if(!idle) {
				// Flags are tested in priority order and map left to right onto 0–1, e.g. rightUp
				// gives 0.75 and up gives 0.5; a moved stick with no flag set gives 0.
				float newPickAngle = 0f;
				if(m_input.rightUpSelected) {
					newPickAngle = 0.75f;
				}
				else if(m_input.rightSelected) {
					newPickAngle = 1f;
				}
				else if(m_input.leftUpSelected) {
					newPickAngle = 0.25f;
				}
				else if(m_input.leftSelected) {
					newPickAngle = 0f;
				}
				else if(m_input.upSelected) {
					newPickAngle = 0.5f;
				}

				m_animator.SetBool(m_animPickID, true);
				return newPickAngle;
			}
			else {
				m_animator.SetBool(m_animPickID, false);
				return m_pickAngle;
			}
		}

		public override void HandleBattleAnimationEvent(string param) {
			if(param == "GrabBasicWeapon") {
				StartCoroutine(SwitchWeapon(0.2f));
			}
			else {
				base.HandleBattleAnimationEvent(param);
			}
		}

		public bool IsPlayingIdleAnimation() {
			// Compares layer 0's current state tag, so the idle state must carry the tag "Idle".
			return m_animator.GetCurrentAnimatorStateInfo(0).tagHash == m_idleStateID;
		}

		public IEnumerator SwitchWeapon(float switchDuration, ATWeapon weapon = null) {
			GameObject weaponGO = null;
			if(weapon == null) {
				var heroPawn = m_owner as ATPlayerPawn;
				weaponGO = heroPawn.weapon;
			}
			else {
				m_currentWeapon = weapon;
				weaponGO = ((Component)weapon).gameObject;
			}

			// An already active weapon object makes the whole switch do nothing, including the
			// effect.
			if(!weaponGO.activeSelf) {
				var heroPawn = m_owner as ATPlayerPawn;
				Transform weapontProp = heroPawn.weaponTransform;


				float timer = 0f;
				while(timer < switchDuration) {
					timer += UpdateManager.deltaTime;
					// The clamp makes the last frame land exactly on scale 0; with duration 0.2
					// and 0.05 s frames the scale goes 0.75, 0.5, 0.25, 0.
					timer = Mathf.Min(timer, switchDuration);
					float scale = 1f - timer / switchDuration;
					weapontProp.localScale = new Vector3(scale, scale, scale);

					yield return null;
				}

				// All prop children are hidden while the prop is at zero scale, and only then is
				// weaponGO shown.
				for(int i = 0; i < weapontProp.childCount; i++) {
					weapontProp.GetChild(i).gameObject.SetActive(false);
				}


				weaponGO.SetActive(true);
				// The switch effect plays only for a weapon passed in, not for the pawn's default
				// weapon.
				if(weapon != null && m_switchWeaponVFX != null) {
					m_switchWeaponVFX.PlayVFX(-1);
				}

				// The second pass mirrors the first, growing from 0 to 1, so a full switch takes
				// twice switchDuration, 0.4 s for the animation event.
				timer = 0f;
				while(timer < switchDuration) {
					timer += UpdateManager.deltaTime;
					timer = Mathf.Min(timer, switchDuration);
					float scale = timer / switchDuration;
					weapontProp.localScale = new Vector3(scale, scale, scale);

					yield return null;
				}
			}
		}
	}
}
