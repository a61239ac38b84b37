/*
 * Runs Jake's stretch move: Activate freezes Jake at a preset start pose, swaps his model for the
 * stretch model and triggers a vertical or horizontal lift. The horizontal lift also finds a
 * landing point ahead and turns on per-character hand attachment points, and every other party
 * member enters stretch move. Those members can be parented to the hand points and later returned
 * to the actors root, and Deactivate undoes Activate's control and model changes.
 */
using UnityEngine;

namespace Sellaren.SelveNex {
	public class JakeStretchMoveAbility : BaseAbility {
		[SerializeField] GameObject m_jakeModel;
		[SerializeField] GameObject m_jakeXModel;

		[SerializeField] Transform m_finnAttachmentPoint;
		[SerializeField] Transform m_marcelineAttachmentPoint;
		[SerializeField] Transform m_bmoAttachmentPoint;

		Animator m_jakeXAnimator;

		int m_animHorizontalLiftID = Animator.StringToHash("HorizontalLift");
		int m_animVerticalLiftID = Animator.StringToHash("VerticalLift");

		Transform m_actorsTransform;

		Vector3 m_targetPosition;
		public Vector3 TargetPosition { get { return m_targetPosition; } }

		bool m_useCharacterAttachmentPoint = false;

		protected override void Start() {
			base.Start();
			m_jakeXAnimator = m_jakeXModel.GetComponent<Animator>();
			// Detached members are reparented under this root; when the ability is itself the
			// root, null is used so they go to the scene root.
			m_actorsTransform = transform.root;
			if(m_actorsTransform == transform) {
				m_actorsTransform = null;
			}
		}

		public override void Activate() {
			base.Activate();
			var jakePawn = SelveNexGame.ATInstance.party.jake;
			ATPlayerController jakeController = jakePawn.GetController() as ATPlayerController;
			// This control state is popped in Deactivate, so the two calls must stay paired.
			jakeController.PushControlState(new PlayerController.ControlState(false, false, false));
			jakeController.StartStretchMove();

			jakePawn.transform.position = jakePawn.abilityData.characterStartTransform.position;
			jakePawn.transform.rotation = jakePawn.abilityData.characterStartTransform.rotation;
			jakePawn.EnableMovement(false);

			m_jakeModel.SetActive(false);
			m_jakeXModel.SetActive(true);

			if(jakePawn.abilityData.flag) {
				m_jakeXAnimator.SetTrigger(m_animVerticalLiftID);
				m_useCharacterAttachmentPoint = false;
			}
			else {
				m_jakeXAnimator.SetTrigger(m_animHorizontalLiftID);
				m_useCharacterAttachmentPoint = true;

				// Landing point is 14 units along Jake's facing, raised 1 so the downward ray
				// starts above ground; from (0,0,0) facing +Z it probes from (0,1,14).
				m_targetPosition = jakePawn.transform.position + jakePawn.transform.forward * 14f;
				m_targetPosition.y += 1;
				RaycastHit hitInfo;
				if(Physics.Raycast(m_targetPosition, Vector3.down, out hitInfo, Mathf.Infinity, jakePawn.GetController().walkableLayer.value)) {
					m_targetPosition = hitInfo.point;
				}
				else {
					// With no walkable hit the 1-unit raise is undone, keeping Jake's height.
					m_targetPosition.y -= 1;
				}
			}

			var party = SelveNexGame.ATInstance.party;
			int count = party.members.Count;
			for(int i = 0; i < count; i++) {
				if(party.members[i].playerType != ATPlayerPawn.PlayerType.Jake) {
					var jakeMemberController = party.members[i].GetController() as ATPlayerController;
					jakeMemberController.StartStretchMove();
				}
			}
		}

		public Transform GetCharacterAttachmentPoint(ATPlayerPawn.PlayerType playerType) {
			// Without tracking (the vertical lift) every type gets the ability's own transform;
			// unlisted types fall back to Finn's point.
			if(m_useCharacterAttachmentPoint) {
				switch(playerType) {
					case ATPlayerPawn.PlayerType.Finn:
					default:
						return m_finnAttachmentPoint;
					case ATPlayerPawn.PlayerType.Marceline:
						return m_marcelineAttachmentPoint;
					case ATPlayerPawn.PlayerType.BMO:
						return m_bmoAttachmentPoint;
				}
			}
			return transform;
		}

		internal void TrackAttachmentPoint() {
			m_useCharacterAttachmentPoint = true;
		}

		void AttachCharactersToHand() {
			var party = SelveNexGame.ATInstance.party;
			int count = party.members.Count;
			for(int i = 0; i < count; i++) {
				if(party.members[i].playerType != ATPlayerPawn.PlayerType.Jake) {
					var jakeMemberController = party.members[i].GetController() as ATPlayerController;
					jakeMemberController.StartStretchMove();

					AttachCharacterToHand(party.members[i]);
				}
			}
		}

		public void DetachCharactersFromHand() {
			var party = SelveNexGame.ATInstance.party;
			int count = party.members.Count;
			for(int i = 0; i < count; i++) {
				if(party.members[i].playerType != ATPlayerPawn.PlayerType.Jake) {
					var jakeMemberController = party.members[i].GetController() as ATPlayerController;
					jakeMemberController.StopAbility();

					DetachCharacterFromHand(party.members[i]);
				}
			}
		}

		public void AttachCharacterToHand(ATPlayerPawn playerPawn) {
			switch(playerPawn.playerType) {
				case ATPlayerPawn.PlayerType.Finn:
				default:
					playerPawn.transform.SetParent(m_finnAttachmentPoint);
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					playerPawn.transform.SetParent(m_marcelineAttachmentPoint);
					break;
				case ATPlayerPawn.PlayerType.BMO:
					playerPawn.transform.SetParent(m_bmoAttachmentPoint);
					break;
			}
			// Zeroing the local position snaps the character onto its attachment point, and its
			// own movement stays off while carried.
			playerPawn.transform.localPosition = Vector3.zero;
			playerPawn.EnableMovement(false);
		}

		void DetachCharacterFromHand(ATPlayerPawn playerPawn) {
			playerPawn.transform.SetParent(m_actorsTransform);
			// Scale is reset to one after leaving the hand hierarchy, and movement is turned back
			// on.
			playerPawn.transform.localScale = Vector3.one;
			playerPawn.EnableMovement(true);
		}

		public override void Deactivate() {
			base.Deactivate();
			var jakePawn = SelveNexGame.ATInstance.party.jake;
			var jakeController = jakePawn.GetController() as ATPlayerController;
			// Pops the control state Activate pushed, restores movement and shows the normal model
			// again.
			jakeController.PopControlState();
			jakePawn.EnableMovement(true);
			jakeController.StopAbility();

			m_jakeModel.SetActive(true);
			m_jakeXModel.SetActive(false);
		}
	}
}
