/*
 * Marks a volume where one party member's secondary ability can be used. When the party leader
 * enters, the member of type m_canBeUsedBy gets the ability armed with m_abilityData. If that
 * member is not leading, the HUD shows a "nearby" hint; if it is leading, it sees the input
 * prompt, sometimes after a short tutorial dialog. The trigger then listens for leader switches. A
 * switch, the leader leaving, disabling or destroying the trigger all go through DisableAbility,
 * which unsubscribes, closes tutorial dialogs, clears the HUD and resets the member's ability.
 */
using System.Collections;

using UnityEngine;

namespace Sellaren.SelveNex {
	[System.Serializable]
	public class AbilityData {
		public bool flag = false;
		public TriggerEvent eventTrigger = null;
		public Transform characterStartTransform = null;
	}
	
	public class AbilityTrigger : MonoBehaviour {
		[SerializeField] private Dialog m_abilityCanUseTutorial = null;
		[SerializeField] private Dialog m_abilityPartyMemberCanUseTutorial = null;
		[SerializeField] private ATPlayerPawn.PlayerType m_canBeUsedBy = ATPlayerPawn.PlayerType.Finn;
		[SerializeField] [HideInInspector]
		private AbilityData m_abilityData = new AbilityData();

		[Tooltip("If set to anything else than 'None', this tutorial will only be displayed once for the given Type.")]
		[SerializeField] private Tutorial.Type m_abilityCanUseTutorialType = Tutorial.Type.None;

		private string m_promptTextId = "TID_InputAction_Trigger_Ability";
		public ATPlayerPawn.PlayerType CanBeUsedBy {
			get {
				return m_canBeUsedBy;
			}
		}

		public string PromptTextID {
			get {
				return m_promptTextId;
			}
		}

		public AbilityData AbilityData {
			get {
				return m_abilityData;
			}
		}

		/// <summary>
		/// Without an assigned start transform, the trigger's own transform is used. The "Ability"
		/// tag is applied at runtime.
		/// </summary>
		private void Start () {
			if (m_abilityData.characterStartTransform == null) {
				m_abilityData.characterStartTransform = transform;        
			}

			tag = "Ability";
		}

		private void ShowAbilityNearby() {
			if (m_abilityPartyMemberCanUseTutorial != null) {
				m_abilityPartyMemberCanUseTutorial.Show();
			}

			Singleton<InGameUI>.Instance.ExplorationHUD.ShowAbilityNearby(m_canBeUsedBy, true);
		}

		private void ShowAbilityPrompt() {
			// The tutorial plays only if a dialog is assigned. Type None shows it on every entry,
			// while any other type shows it until the player has finished that tutorial and then
			// goes straight to the prompt.
			bool willShowTutorial = m_abilityCanUseTutorial != null && (m_abilityCanUseTutorialType == Tutorial.Type.None || !SelveNexGame.ATInstance.playerProgress.HasFinishedTutorial(m_abilityCanUseTutorialType));
			if (willShowTutorial) {
				StartCoroutine(ShowTutorialAndAbilityPrompt());
			} else {
				Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(m_promptTextId, Prompt.Button.Ability);
			}
		}

		/// <summary>
		/// OnTriggerExit stops this coroutine through StopAllCoroutines. A leader leaving within
		/// the two seconds therefore neither marks the tutorial finished nor gets the prompt.
		/// </summary>
		private IEnumerator ShowTutorialAndAbilityPrompt() {
			m_abilityCanUseTutorial.Show();
			yield return new WaitForSeconds(2f);

			if (m_abilityCanUseTutorial.showing) {
				m_abilityCanUseTutorial.Close();
			}

			if (m_abilityCanUseTutorialType != Tutorial.Type.None) {
				SelveNexGame.ATInstance.playerProgress.FinishTutorial(m_abilityCanUseTutorialType);
			}

			Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(m_promptTextId, Prompt.Button.Ability);
		}

		private void HandleLeaderSwitch(ATPlayerPawn pawn) {
			DisableAbility();
		}

		private void CloseTutorialPrompts() {
			if (m_abilityPartyMemberCanUseTutorial != null && m_abilityPartyMemberCanUseTutorial.showing) {
				m_abilityPartyMemberCanUseTutorial.Close();
			}

			if (m_abilityCanUseTutorial != null && m_abilityCanUseTutorial.showing) {
				m_abilityCanUseTutorial.Close();
			}
		}

		/// <summary>
		/// The HasInstance checks skip the HUD and party steps when those singletons are already
		/// gone.
		/// </summary>
		private void CleanupAbilities() {
			if (Singleton<InGameUI>.HasInstance) {
                ExplorationHUD explorationHUD = Singleton<InGameUI>.Instance.ExplorationHUD;
                explorationHUD.ClearAbilityNearby(m_canBeUsedBy);
                explorationHUD.HidePrompt();
			}
			if (Singleton<Game>.HasInstance) {
				Party party = SelveNexGame.ATInstance.party;
				if (party != null) {
					ATPlayerPawn player = party.GetMember(m_canBeUsedBy);
					if (player != null) {
						player.ResetSecondaryAbility();
					}
				}
			}
		}

		private void OnTriggerEnter(Collider other) {
			ATPlayerPawn pawn = other.GetComponent<ATPlayerPawn>();
			Party party = SelveNexGame.ATInstance.party;
			if (pawn != null && party.leader == pawn) { // leader is in trigger volume
				ATPlayerPawn canUseAbility = party.GetMember(m_canBeUsedBy);
				if (canUseAbility != null) {
					canUseAbility.SetSecondaryAbility(true, m_abilityData);
					// The ability is armed on the m_canBeUsedBy member even when someone else
					// leads. That case only gets the nearby hint, while a leading member gets the
					// prompt if CanTriggerSecondaryAbility allows it.
					if (m_canBeUsedBy != party.leader.playerType) {
						ShowAbilityNearby();
					} else {
						if (canUseAbility.CanTriggerSecondaryAbility) {
							ShowAbilityPrompt();
						}
					}
					// Subscribed on each leader entry, so a later leader switch tears the ability
					// down through DisableAbility.
					SelveNexGame.ATInstance.party.OnLeaderSwitch += HandleLeaderSwitch;
				}
			}
		}

		private void OnTriggerExit(Collider other) {
			StopAllCoroutines();
			ATPlayerPawn pawn = other.GetComponent<ATPlayerPawn>();
			Party party = SelveNexGame.ATInstance.party;
			if (pawn != null && party.leader == pawn) { // leader has left trigger volume
				DisableAbility();
			}
		}

		private void DisableAbility() {
			// While the application is quitting, nothing is torn down.
			if (!Game.applicationIsQuitting) {
				SelveNexGame.ATInstance.party.OnLeaderSwitch -= HandleLeaderSwitch;
				CloseTutorialPrompts();
				CleanupAbilities();
			}
		}

		private void OnDisable() {
			DisableAbility();
		}

		private void OnDestroy() {
			// The explicit unsubscribe also covers quitting, when DisableAbility does nothing.
			// Removing an already removed handler from a C# event has no effect.
			if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.party != null) {
				SelveNexGame.ATInstance.party.OnLeaderSwitch -= HandleLeaderSwitch;
				DisableAbility();
			}
		}
	}
}
