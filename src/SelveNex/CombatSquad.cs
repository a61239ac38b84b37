/*
 * Groups AI pawns into a squad that shares one state for player detection, chasing, returning and
 * battle. Members come from the BattleInfo trigger pawns in Awake or are added later through
 * AddToSquad, and each member is added together with its state machine, with m_numberAliveInSquad
 * kept equal to both list sizes. DoUpdate runs only during exploration and moves the squad from
 * Chase to Returning to Idle. BeginBattle and CombatFinished bracket a battle, and chase handling
 * is suppressed while it runs. The voice methods stop the previous speaker before a new line
 * starts, so only one member speaks at a time.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex {
	public class CombatSquad : BaseObject {
		[SerializeField]
		private float m_squadWanderRadius = 10.0f;
		[SerializeField]
		private float m_squadChaseRadius = 20.0f;
		[SerializeField]
		private BattleInfo m_battleInfo;
		
		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_onBattleWon = new List<TriggerEvent>();
		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_onBattleLost = new List<TriggerEvent>();
		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_onPlayerDetected = new List<TriggerEvent>();
		[HideInInspector]
		[SerializeField]
		private List<TriggerEvent> m_onPlayerLost = new List<TriggerEvent>();

		// Public Variables

		public float squadWanderRadius {
			get {
				return m_squadWanderRadius;
			}
		}

		public float SquadChaseRadius {
			get {
				return m_squadChaseRadius;
			}
		}

		public Vector3 centrePosition {
			get {
				return m_centrePosition;
			}
		}

		public bool isFriendlySquad {
			get {
				return m_squadIsFriendly;
			}
		}

		public string battleScene {
			get {
				return m_battleInfo.sceneName;
			}
		}

		public int numberAliveInSquad {
			get {
				return m_numberAliveInSquad;
			}
		}

		public SquadState CurrentState {
			get {
				return m_state;
			}
		}

		// Private Variables

		List<ATAIPawn> m_livingSquadMembers = new List<ATAIPawn>();
		List<ATAIStateMachine> m_livingSquadStateMachines = new List<ATAIStateMachine>();
		ATVoiceHandler m_currentlySpeakingMember = null;
		SquadState m_state = SquadState.Idle;
		Vector3 m_centrePosition;
		int m_numberAliveInSquad;
		bool m_combatStarted = false;
		bool m_canPlayChasePlayerVoice = true;
		bool m_canPlayEndChaseVoice = true;
		bool m_squadIsFriendly;

		public enum SquadState {
			Idle,
			Chase,
			Returning,
		}

		protected override void Awake() {
			base.Awake();
			if(m_battleInfo != null) {
				// Reset the cached music ID to 0 so that a BattleInfo with no music name carries
				// 0; when a name exists, the event ID is looked up once here.
				m_battleInfo.battleMusicId = 0;
				if(!string.IsNullOrEmpty(m_battleInfo.battleMusic)) {
					m_battleInfo.battleMusicId = Fabric.EventManager.GetIDFromEventName(m_battleInfo.battleMusic);
				}
			}
			// The centre defaults to the squad's own position. A downward ray against the Default
			// layer moves it onto the first surface below, and if nothing is hit the transform
			// position stands.
			m_centrePosition = this.transform.position;
			RaycastHit hit;
			if(Physics.Raycast(transform.position, -Vector3.up, out hit, Mathf.Infinity, 1 << LayerMask.NameToLayer("Default"))) {
				m_centrePosition = hit.point;
			} 
			int numberOfTriggerPawns = m_battleInfo.triggerPawns.Count;
			for(int i = 0; i < numberOfTriggerPawns; i++) {
				// Null trigger entries are skipped, so the living count can be smaller than
				// triggerPawns.Count.
				if(m_battleInfo.triggerPawns[i] != null) {
					m_livingSquadMembers.Add(m_battleInfo.triggerPawns[i]);
					m_livingSquadMembers[m_livingSquadMembers.Count-1].SetSquad(this);
					m_livingSquadStateMachines.Add(m_battleInfo.triggerPawns[i].GetComponent<ATAIStateMachine>());
				}
			}
			m_numberAliveInSquad = m_livingSquadMembers.Count;
		}

		// Adds a pawn to this squad, used to populated squads dynamically
		public void AddToSquad(ATAIPawn pawn) {
			// The pawn is also appended to triggerPawns, so it is part of the BattleInfo handed to
			// StartBattle. The count and both member lists grow together.
			m_numberAliveInSquad++;
			m_battleInfo.triggerPawns.Add(pawn);
			m_livingSquadMembers.Add(pawn);
			m_livingSquadMembers[m_livingSquadMembers.Count - 1].SetSquad(this);
			m_livingSquadStateMachines.Add(pawn.GetComponent<ATAIStateMachine>());
		}

		public void PlayerDetected() {
			for(int i = 0; i < m_numberAliveInSquad; i++) {
				m_livingSquadMembers[i].OnPlayerDetected();
			}
			Singleton<EventManager>.Instance.CallTriggers(0.0f, m_onPlayerDetected, null, this.gameObject, false);
			m_state = SquadState.Chase;
		}

		public void PlayerLost() {
			// While a battle is running the chase cannot end, so members are not told to give up.
			if(m_combatStarted) {
				return;
			}
			for(int i = 0; i < m_numberAliveInSquad; i++) {
				m_livingSquadMembers[i].OnPlayerLost();
			}
			Singleton<EventManager>.Instance.CallTriggers(0.0f, m_onPlayerLost, null, this.gameObject, false);
			m_state = SquadState.Returning;
			// The end-chase line comes from a random living member. DoUpdate only calls this after
			// its check that at least one member is alive.
			ATVoiceHandler voiceHandler = m_livingSquadMembers[Singleton<Game>.Instance.random.Range(0, m_numberAliveInSquad)].voice;
			PlayEndChaseVoice(voiceHandler);
			// Both voice gates reopen once a chase ends. The end line above plays once per loss,
			// and the next detection can play the chase line again.
			m_canPlayEndChaseVoice = true;
			m_canPlayChasePlayerVoice = true;
		}

		public override void DoUpdate() {
			// The squad disables itself once no member is alive, and every later state is skipped.
			if(m_numberAliveInSquad <= 0) {
				this.enabled = false;
				return;
			}

			if(SelveNexGame.ATInstance.inGameState != InGameState.Exploration) {
				return;
			}

			switch(m_state) {
				case SquadState.Idle:
				break;

				case SquadState.Chase:
				if(m_combatStarted) {
					break;
				}

				// Despite its name, lostPlayer holds whether some member can see the player. For
				// example, with three members where only the second sees the player, the loop
				// stops at index 1 with true and the chase continues. Only when no member sees the
				// player is PlayerLost called.
				bool lostPlayer = false;
				for(int i = 0; i < m_numberAliveInSquad; i++) {
					lostPlayer = m_livingSquadMembers[i].canSeePlayer;
					if(lostPlayer) {
						break;
					}
				}

				if(!lostPlayer) {
					PlayerLost();
				}

				break;

				case SquadState.Returning:
				// This counts the members whose state machine has left the Return state. For
				// example, with three members and two still returning, the count is 1, not 3, so
				// the squad stays in Returning until every member has left Return.
				int squadChanceGone = 0;
				for(int i = 0; i < m_numberAliveInSquad; i++) {
					if(!m_livingSquadStateMachines[i].currentState.Equals(ATAIStateMachine.States.Return)) {
						squadChanceGone++;
					}
				}
				if(squadChanceGone == m_numberAliveInSquad) {
					m_state = SquadState.Idle;
				}
				break;
			}
		}

		public void BeginBattle(bool beenAmbushed) {
			if(m_combatStarted || string.IsNullOrEmpty(m_battleInfo.sceneName)) {
				return;
			}
			// A squad that is chasing always passes false for the ambush flag, whatever
			// beenAmbushed says.
			if (m_state == SquadState.Chase) {
				SelveNexGame.ATInstance.StartBattle(m_battleInfo, false, false);
			} else {
				SelveNexGame.ATInstance.StartBattle(m_battleInfo, beenAmbushed, false);
			}
			// The handler is removed again in CombatFinished, so each battle produces one
			// callback.
			SelveNexGame.ATInstance.battleController.OnBattleFinished += CombatFinished;
			m_combatStarted = true;
		}

		private void CombatFinished(bool playerWon) {
			// Clearing the flag lets PlayerLost and the Chase state work again, and lets
			// BeginBattle start another battle.
			m_combatStarted = false;
			SelveNexGame.ATInstance.battleController.OnBattleFinished -= CombatFinished;
			Singleton<EventManager>.Instance.CallTriggers(0.0f, playerWon ? m_onBattleWon : m_onBattleLost, null, this.gameObject, false);
		}

		public void SquadMemberDown(ATAIPawn squadMember) {
			// Unknown or already removed pawns are ignored, so a repeated call cannot push the
			// count below the list size.
			if(!m_livingSquadMembers.Contains(squadMember)) {
				return;
			}
			m_livingSquadMembers.Remove(squadMember);
			m_livingSquadStateMachines.Remove(squadMember.GetComponent<ATAIStateMachine>());
			m_numberAliveInSquad--;
		}

		public void SetFriendliness(bool beFriendly) {
			m_squadIsFriendly = beFriendly;
		}
		public void PlayChasePlayerVoice(ATVoiceHandler voiceHandler) {
			if(voiceHandler == null) {
				return;
			}
			// The chase line plays at most once until PlayerLost reopens the gate.
			if(m_canPlayChasePlayerVoice) {
				if(m_currentlySpeakingMember != null) {
					m_currentlySpeakingMember.StopCurrentVoiceEvent();
				}
				m_currentlySpeakingMember = voiceHandler;
				voiceHandler.PlayChasePlayerVoice();
				m_canPlayChasePlayerVoice = false;
			}
		}

		
		public void PlayEndChaseVoice(ATVoiceHandler voiceHandler) {
			if(voiceHandler == null) {
				return;
			}
			// The end line is gated the same way and reopened in PlayerLost right after it plays.
			if(m_canPlayEndChaseVoice) {
				if(m_currentlySpeakingMember != null) {
					m_currentlySpeakingMember.StopCurrentVoiceEvent();
				}
				m_currentlySpeakingMember = voiceHandler;
				voiceHandler.PlayEndChaseVoice();
				m_canPlayEndChaseVoice = false;
			}
		}
	}
}
