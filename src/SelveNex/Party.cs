/*
 * Keeps the player pawns in an ordered list with a leader index, plus one reference slot per
 * player type, and raises events when members join or leave or the leader changes. Every leader
 * change goes through SetLeaderByIndex. It either demotes the old leader and promotes the new one
 * at once or, if the pawn refuses, records a single queued request that SwitchToQueuedLeader
 * replays later. Battle, training, interrogation and sidequest dialog save each member's position
 * and rotation, move members to anchors, then restore them by list index. Update lets the
 * exploration leader cycle through the members by input.
 */
using UnityEngine;

using System.Collections.Generic;
using UnityEngine.AI;

namespace Sellaren.SelveNex
{
	public class Party
	{
		public delegate void LeaderSwitchHandler(ATPlayerPawn pawn);
		
		/// <summary>
		/// Raised after m_leaderIdx is updated, so a handler reading leader sees the new pawn.
		/// </summary>
		public event LeaderSwitchHandler OnLeaderSwitch;

		public delegate void MemberChangedHandler(ATPlayerPawn pawn, bool inParty);

		public event MemberChangedHandler OnMemberChanged;

		/// <summary>
		/// List order sets leader cycling and party positions. Adding or removing through this
		/// public list directly bypasses m_partySize, the type slots and OnMemberChanged.
		/// </summary>
		public List<ATPlayerPawn> members = new List<ATPlayerPawn>();

		public class PartyState
		{
			/// <summary>
			/// The arrays run parallel to members as it was at the last save.
			/// </summary>
			public Vector3[] positions;
			public Quaternion[] rotations;
		}

		public float distance = 4f;

		private int m_leaderIdx;
		
		/// <summary>
		/// Counted by AddMember and RemoveMember apart from members.Count, and reset by
		/// RemoveAllMembers.
		/// </summary>
		int m_partySize;

		public ATPlayerPawn leader
		{
			get
			{
				// Returns null for an index outside the list, for example when the party is empty.
				return m_leaderIdx < members.Count && m_leaderIdx >= 0 ? members[m_leaderIdx] : null;
			}
		}

		public int leaderIdx
		{
			get { return m_leaderIdx; }
		}
		
		public int partySize
		{
			get { return m_partySize; }
		}
		
		public ATPlayerPawn finn, jake, bmo, marceline;

		PartyState m_partyState = new PartyState ();
		bool m_becomeLeaderQueued;
		int m_queuedLeaderIndex;
		bool m_queuedLeaderFollowLeader;
		public bool IsLeaderQueued
		{
			get { return m_becomeLeaderQueued; }
		}

		public ATPlayerPawn PawnLeaderQueued
		{
			// Reads the index stored by QueueBecomeLeader and is meaningful only while
			// IsLeaderQueued is true.
			get { return members[m_queuedLeaderIndex]; }
		}

		bool m_isSplitting;
		
		bool m_inTraining;

		public bool inTraining
		{
			get { return m_inTraining; }
		}

		/// <summary>
		/// The offset from Finn's position to Finn's neck, captured when a Finn is added while the
		/// Finn slot is empty.
		/// </summary>
		Vector3 m_eyesUpDistance;

		public void InitPlayersInfo()
		{
			var count = members.Count;
			for (int i = 0; i < count; i++)
			{
				members[i].info.Initialize(members[i]);
			}
		}

		public void RemoveAllMembers()
		{
			// Clears only the list and counters; the type slots keep their pawns and no event is
			// raised.
			members.Clear();
			m_partySize = 0;
			m_leaderIdx = 0;
		}

		public void StartSplitting()
		{
			m_isSplitting = true;
		}

		public void EndSplitting()
		{
			m_isSplitting = false;
		}

		public void AddMember(ATPlayerPawn member)
		{
			members.Add(member);

			member.SetParty(this);

			switch (member.playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					if(finn == null)
					{
						m_eyesUpDistance = member.info.neck.position - member.position;
					}

					finn = member;
					break;
				case ATPlayerPawn.PlayerType.Jake:
					jake = member;
					break;
				case ATPlayerPawn.PlayerType.BMO:
					bmo = member;
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					marceline = member;
					break;
			}

			m_partySize++;

			// Raised after the slots and the count are updated.
			if (OnMemberChanged != null)
				OnMemberChanged(member, true);
		}

		public bool Contains(ATPlayerPawn pawn)
		{
			return members.Contains(pawn);
		}

		public void RemoveMember(ATPlayerPawn member)
		{
			// Example: with members [A, B, C] and the leader at 2 (C), removing A leaves the index
			// at 1, still C. Removing C instead fails the first test, and 2 >= 2 resets the index
			// to 0.
			int removedIdx = members.IndexOf(member);
			members.Remove(member);
			if (removedIdx >= 0 && removedIdx < m_leaderIdx)
				m_leaderIdx--;
			else if (m_leaderIdx >= members.Count)
				m_leaderIdx = 0;
	
			// The member is taken out of the list before it is demoted. m_leaderIdx is shifted
			// so it keeps naming the same pawn, or wraps to the first member.
			member.SetLeader(false, true);

			// Detached only after demotion, so SetLeader still runs while the pawn has its party.
			member.SetParty(null);

			switch (member.playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					finn = null;
					break;
				case ATPlayerPawn.PlayerType.Jake:
					jake = null;
					break;
				case ATPlayerPawn.PlayerType.Marceline:
					marceline = null;
					break;
				case ATPlayerPawn.PlayerType.BMO:
					bmo = null;
					break;
			}

			m_partySize--;
			
			if (OnMemberChanged != null)
				OnMemberChanged(member, false);
		}

		public int GetPartyPosition(ATPlayerPawn member)
		{
			int memberIdx = members.IndexOf(member);

			// Gives the distance after the leader in list order. Example: with 4 members and the
			// leader at 2, index 0 gives -2, which wraps to 4 - 2 = 2.
			int relativeIdx = memberIdx - m_leaderIdx;

			if (relativeIdx < 0)
				relativeIdx = members.Count + relativeIdx;

			return relativeIdx;
		}


		internal void EnterBoat(Boat boat)
		{
			int membersCount = members.Count;
			for (int i = 0; i < membersCount; i++)
			{
				members[i].EnterBoat(boat);
			}
			// The boat is notified once, after every member has entered it.
			boat.OnEnterBoat();
		}

		internal void ExitBoat(Vector3 position, Quaternion rotation)
		{
			int membersCount = members.Count;
			for (int i = 0; i < membersCount; i++)
			{
				members[i].ExitBoat(position, rotation);
			}
		}

		internal void Update()
		{
			if(members.Count == 0)
			{
				return;
			}

			// Leader cycling by input is suppressed while the party is splitting or in training.
			if (!m_isSplitting && !m_inTraining)
			{
				TrySwitchingLeader();				
			}
		}

		void TrySwitchingLeader()
		{
			if (SelveNexGame.ATInstance.inGameState == InGameState.Exploration)
			{
				ATPlayerPawn leader = this.leader;
				ATPlayerController controller = leader.GetATController();
				// Switching needs movement enabled and the leader's permission. If both directions
				// are requested, next wins.
				if (controller.currentControlState.movementEnabled && (leader.CanSwitchLeader))
				{
					if (controller.wantsNextPartyMember)
						leader.SwitchLeader(true);
					else if (controller.wantsPreviousPartyMember)
						leader.SwitchLeader(false);
				}
			}
		}

		public void StartBattle(BattlePositionInfo[] positions)
		{
			// Positions are saved only when the leader is off a boat. EndBattle checks the same
			// condition before restoring them.
			if (!leader.IsOnABoat())
			{
				SavePartyState();
			}

			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				for (int i = 0; i < positions.Length; i++)
				{
					if (positions[i].associatedPawn == members[memberIdx])
					{
						// PreStartBattle runs before the move and StartBattle after it. A member
						// with no matching position is neither moved nor started.
						members[memberIdx].PreStartBattle();

						members[memberIdx].transform.position = positions[i].transform.position;
						members[memberIdx].transform.rotation = positions[i].transform.rotation;

						members[memberIdx].StartBattle();
					}
				}
			}
		}

		public void EndBattle (Vector3 fleePosition, Quaternion fleeRotation)
		{
			Debug.Log("[Party] End Battle");
			
			if (!leader.IsOnABoat())
			{
				RestorePartyState();
			}

			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].EndBattle();
			}

			if (!leader.IsOnABoat())
			{
				// After fleeing or losing, the leader goes to the flee spot. Other members keep
				// their restored positions.
				if (SelveNexGame.ATInstance.battleController.ranFromPreviousBattle || !SelveNexGame.ATInstance.battleController.wonPreviousBattle)
				{
					// move leader back to the position before the battle
					leader.transform.position = fleePosition;
					leader.transform.rotation = fleeRotation;
				}
			}
		}

		public void PreStartTraining()
		{
			// Set before anything else so Update stops leader switching. EndTraining clears it
			// through ForceEndHeroTrainingCleanup.
			m_inTraining = true;
			if (!leader.IsOnABoat())
			{
				SavePartyState();
			}
			
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
					members[memberIdx].PreStartTraining();
			}
		}

		public void StartTraining(TrainingPositionInfo[] positions)
		{
			// Nothing is saved here; the restore in EndTraining relies on the save made in
			// PreStartTraining.
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				for (int i = 0; i < positions.Length; i++)
				{
					if (positions[i].associatedPawn == members[memberIdx])
					{
						members[memberIdx].transform.position = positions[i].transform.position;
						members[memberIdx].transform.rotation = positions[i].transform.rotation;

						members[memberIdx].StartTraining();
					}
				}
			}
		}

		public void EndTraining()
		{
			if (!leader.IsOnABoat())
			{
				RestorePartyState();
			}

			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].EndTraining();
			}
			
			// The flag is cleared last, after members have ended training.
			ForceEndHeroTrainingCleanup();
		}

		internal void ForceEndHeroTrainingCleanup()
		{
			m_inTraining = false;
		}

		public void StartInterrogation(InterrogationRoom positions)
		{
			// Unlike battle and training, this saves even when the leader is on a boat, and
			// EndInterrogation always restores.
			SavePartyState();

			Transform pos = null;
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				switch (members[memberIdx].playerType)
				{
					case ATPlayerPawn.PlayerType.Finn:
						pos = positions.finnAnchor;
						break;
					case ATPlayerPawn.PlayerType.Jake:
						pos = positions.jakeGoAwayTarget;
						break;
					case ATPlayerPawn.PlayerType.BMO:
						// BMO and Marceline fall back to their own transform and stay where they
						// are when no anchor is set. If a type matches no case, pos keeps the
						// previous member's anchor.
						pos = (positions.bmoAnchor == null ? members[memberIdx].transform : positions.bmoAnchor);
						break;
					case ATPlayerPawn.PlayerType.Marceline:
						pos = (positions.marcelineAnchor == null ? members[memberIdx].transform : positions.marcelineAnchor);
						break;
				}
				members[memberIdx].transform.position = pos.position;
				members[memberIdx].transform.rotation = pos.rotation;

				members[memberIdx].StartInterrogation();
			}
		}
		
		public void EndInterrogation()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].EndInterrogation();
			}

			// Positions are restored only after every member has ended interrogation.
			RestorePartyState();
		}

		public void PreStartSidequestDialog()
		{
			SavePartyState();

			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].PreStartSidequestDialog();
			}
		}
		
		public void StartSidequestDialog(DialogPlayerAnchors positions)
		{
			Transform pos = null;
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				switch (members[memberIdx].playerType)
				{
					case ATPlayerPawn.PlayerType.Finn:
						pos = positions.finnAnchor;
						break;
					case ATPlayerPawn.PlayerType.Jake:
						pos = positions.jakeAnchor;
						break;
					case ATPlayerPawn.PlayerType.BMO:
						pos = (positions.bmoAnchor == null ? members[memberIdx].transform : positions.bmoAnchor);
						break;
					case ATPlayerPawn.PlayerType.Marceline:
						pos = (positions.marcelineAnchor == null ? members[memberIdx].transform : positions.marcelineAnchor);
						break;
				}

				// The anchor is handed to the pawn rather than applied to its transform here.
				members[memberIdx].StartSidequestDialog(pos);
			}
		}
			
		public void EndSidequestDialog()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].EndSidequestDialog();
			}

			RestorePartyState();
		}
		
		public void StartInitialCutscene()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].StartInitialCutscene();
			}
		}

		public void EndInitialCutscene()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].StopInitialCutscene();
			}
		}

		public void SetControlsEnabled(bool enabled)
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].SetControlsEnabled(enabled);
			}
		}

		void SavePartyState()
		{
			// The arrays are reallocated at the current member count on each save, replacing the
			// previous snapshot.
			m_partyState.positions = new Vector3[members.Count];
			m_partyState.rotations = new Quaternion[members.Count];
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				m_partyState.positions[memberIdx] = members[memberIdx].transform.position;
				m_partyState.rotations[memberIdx] = members[memberIdx].transform.rotation;
			}
		}

		void RestorePartyState()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				// Each NavMeshAgent is disabled before the transform is set, so the agent does not
				// keep driving the pawn's position.
				members[memberIdx].gameObject.GetComponent<NavMeshAgent>().enabled = false;
				members[memberIdx].transform.position = m_partyState.positions[memberIdx];
				members[memberIdx].transform.rotation = m_partyState.rotations[memberIdx];
			}

			// The camera is retargeted to the leader without a second argument of true, the same
			// call SetLeaderByIndex makes.
			Singleton<CameraController>.Instance.SetTarget(leader.transform, false);
		}

		internal void SwitchLeader(bool forward)
		{
			// Adding Count - 1 steps backward without going negative. Example: with 4 members,
			// backward from 0 gives (0 + 3) % 4 = 3, and forward from 3 gives 4 % 4 = 0.
			int newLeaderIdx = (m_leaderIdx + (forward ? 1 : members.Count - 1)) % members.Count;

			SetLeaderByIndex(newLeaderIdx);
		}

		internal void SetLeader(ATPlayerPawn.PlayerType playerType)
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				if (members[memberIdx].playerType == playerType)
				{				
					// Only the first member of the requested type is tried.
					SetLeaderByIndex(memberIdx);
					break;
				}
			}
		}
		
		private void SetLeaderByIndex(int index, bool followLeader = true)
		{
			if (CanBecomeLeader(index))
			{
				// A successful switch clears any queued request, even one for a different index.
				m_becomeLeaderQueued = false;

				// deactivate current leader
				if (m_leaderIdx < members.Count)
				{
					// Only the outgoing leader receives followLeader; the new leader always gets
					// true.
					members[m_leaderIdx].SetLeader(false, followLeader);
				}
				
				members[index].SetLeader(true, true);
				
				m_leaderIdx = index;
				
				if (OnLeaderSwitch != null)
					OnLeaderSwitch(members[index]);
				
				Singleton<CameraController>.Instance.SetTarget(leader.transform, false);

				// Prompts are checked last, after the camera has moved to the new leader.
				members[index].CheckForPrompts();
			}
			else
			{
				QueueBecomeLeader(index, followLeader);
			}
		}
		
		private void QueueBecomeLeader(int index, bool followLeader)
		{
			// Only the first request is kept. Later ones, including the replay's own failure,
			// leave it unchanged until a switch succeeds.
			if (!m_becomeLeaderQueued)
			{
				m_becomeLeaderQueued = true;
				m_queuedLeaderIndex = index;
				m_queuedLeaderFollowLeader = followLeader;
			}
		}
		
		private bool CanBecomeLeader(int index)
		{
			return members[index].CanBecomeLeader();
		}
		
		public void SwitchToQueuedLeader()
		{
			SetLeaderByIndex(m_queuedLeaderIndex, m_queuedLeaderFollowLeader);
		}

		internal void Teleport(ATPlayerPawn.PlayerType players, Vector3 position)
		{
			// PlayerType is tested as bit flags. Pawns come from the game instance, not from this
			// list, so members and non-members alike are moved.
			if ((players & ATPlayerPawn.PlayerType.Finn) == ATPlayerPawn.PlayerType.Finn)
			{
				SelveNexGame.ATInstance.GetPlayerPawn(ATPlayerPawn.PlayerType.Finn).Teleport(position);
			}

			if ((players & ATPlayerPawn.PlayerType.Jake) == ATPlayerPawn.PlayerType.Jake)
			{
				SelveNexGame.ATInstance.GetPlayerPawn(ATPlayerPawn.PlayerType.Jake).Teleport(position);
			}

			if ((players & ATPlayerPawn.PlayerType.Marceline) == ATPlayerPawn.PlayerType.Marceline)
			{
				SelveNexGame.ATInstance.GetPlayerPawn(ATPlayerPawn.PlayerType.Marceline).Teleport(position);
			}

			if ((players & ATPlayerPawn.PlayerType.BMO) == ATPlayerPawn.PlayerType.BMO)
			{
				SelveNexGame.ATInstance.GetPlayerPawn(ATPlayerPawn.PlayerType.BMO).Teleport(position);
			}
		}

		internal void TeleportIndividual(ATPlayerPawn.PlayerType player, Vector3 position, Quaternion rotation)
		{
			var pawn = SelveNexGame.ATInstance.GetPlayerPawn(player);
			
			// A type with no pawn in the game instance is silently ignored.
			if(pawn != null)
			{
				pawn.Teleport(position, rotation);	
			}
		}
		
		internal void Teleport(Vector3 position)
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].Teleport(position);
			}
		}

		internal void Teleport(Vector3 position, Quaternion rotation)
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				members[memberIdx].Teleport(position, rotation);
			}
		}

		public ATPlayerPawn GetMember(ATPlayerPawn.PlayerType playerType)
		{
			switch (playerType)
			{
				case ATPlayerPawn.PlayerType.Finn:
					return finn;
				case ATPlayerPawn.PlayerType.Jake:
					return jake;
				case ATPlayerPawn.PlayerType.Marceline:
					return marceline;
				case ATPlayerPawn.PlayerType.BMO:
					return bmo;
			}

			return null;
		}

		internal void StandGround(ATPlayerPawn pawn)
		{
			int membersCount = members.Count;
			// The loop starts at 1 to skip the current leader and walks forward cyclically to the
			// first member not standing ground. For example, with 3 members and the leader at 1,
			// it checks 2 and then 0. The old leader is demoted with followLeader false.
			for (int memberIdx = 1; memberIdx < membersCount; memberIdx++)
			{
				int nextLeaderIdx = (m_leaderIdx + memberIdx) % members.Count;

				if (!members[nextLeaderIdx].isStandingGround)
				{
					SetLeaderByIndex(nextLeaderIdx, false);
					break;
				}
			}
		}

		internal void CancelStandGround()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				// Only members currently standing ground are told to cancel.
				if (members[memberIdx].isStandingGround)
				{
					members[memberIdx].CancelStandGround();
				}
			}
		}

		internal Vector3 GetStandardEyesUp()
		{
			return m_eyesUpDistance;
		}

		internal void PutdownPickups()
		{
			int membersCount = members.Count;
			for (int memberIdx = 0; memberIdx < membersCount; memberIdx++)
			{
				(members[memberIdx].GetController() as ATPlayerController).InstantPutdownOnFloor();
			}
		}
	}
}
