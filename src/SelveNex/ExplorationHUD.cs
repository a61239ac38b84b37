/*
 * Controls the exploration HUD: character selection, compass, primary and secondary objectives,
 * and an interaction prompt. ShowHUD and the two hide methods switch these parts on and off
 * together. m_hudVisible guards against repeated hides and gates prompts. Each prompt stores a
 * per-call accept callback, which the prompt's OnAccept event forwards to. Once player progress is
 * loaded, completed side quests appear in the secondary objective panel.
 */
using UnityEngine;

namespace Sellaren.SelveNex
{
	public class ExplorationHUD : MonoBehaviour
	{
		[SerializeField] private HUDCharacterSelection m_characterSelection;
		[SerializeField] private HUDCompass m_compass;
		[SerializeField] private HUDObjective m_objective;
        [SerializeField] private GameObject m_objectiveUI;
        [SerializeField] private HUDObjective m_objectiveSecondary;
        [SerializeField] private GameObject m_objectiveSecondaryUI;
        [SerializeField] private GameObject m_doshContainer;
		[SerializeField] private Prompt m_interactionPrompt;

		private bool m_hudVisible = false;

		private SelveNexGame m_game = null;
		private Prompt.PromptAcceptedHandler m_onPromptAccepted = null;

		public HUDCompass Compass
		{
			get
			{
				return m_compass;
			}
		}

		public bool IsVisible
		{
			get
			{
				return m_hudVisible;
			}
		}

		protected void Awake()
		{
			m_game = SelveNexGame.ATInstance;
			// Removed first so the handler is never added twice. It is added only while progress
			// is still loading; otherwise the quest log is hooked at once.
			m_game.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			if (!m_game.playerProgress.isLoaded)
			{
				m_game.playerProgress.OnLoadComplete += OnPlayerProgressLoaded;
			}
			else
			{
				LoadProgress();
			}

			m_interactionPrompt.OnAccept += OnPromptAcceptedHandler;
		}

		private void OnPlayerProgressLoaded()
		{
			// The handler detaches itself before hooking the quest log, so it runs once.
			m_game.playerProgress.OnLoadComplete -= OnPlayerProgressLoaded;
			LoadProgress();
		}

		private void LoadProgress()
		{
			var questLog = m_game.playerProgress.questLog;
			questLog.OnSideQuestCompleted -= HandleCompleteQuestChanged;
			questLog.OnQuestCompleted -= HandleCompleteQuestChanged;

			// Both events go to the same handler, which acts only on side quests.
			questLog.OnSideQuestCompleted += HandleCompleteQuestChanged;
			questLog.OnQuestCompleted += HandleCompleteQuestChanged;
		}
		
		public void ShowHUD()
		{
			m_hudVisible = true;
			bool onBoat = m_game.IsOnBoat;
			// Each part is activated if needed before its show call. The secondary objective is
			// only activated here; it gets content when a side quest completes.
			if (!m_characterSelection.gameObject.activeSelf)
			{
				 m_characterSelection.gameObject.SetActive(true);
			}
			m_characterSelection.ShowCharacters(onBoat);

			if (!m_compass.gameObject.activeSelf)
			{
					m_compass.gameObject.SetActive(true);
			}
			m_compass.ShowCompass();

			if (!m_objective.gameObject.activeSelf)
			{
                m_objective.gameObject.SetActive(true);
			}
			m_objective.Show(SelveNexGame.ATInstance.playerProgress.questLog.currentQuest, false);

            if (!m_objectiveSecondary.gameObject.activeSelf)
            {
                m_objectiveSecondary.gameObject.SetActive(true);
            }

			m_interactionPrompt.Reset();
		}

		public void HideHUD(bool instant)
		{
			Hide(instant, true);
		}

		public void HideHUDButNotObjectives(bool instant)
		{
			Hide(instant, false);
		}

		private void Hide(bool instant, bool hideObjectives)
		{
			// A hide while already hidden does nothing, so an instant hide and an animated hide
			// cannot both run.
			if (!m_hudVisible)
			{
				return;
			}
			m_hudVisible = false;

			// Instant mode deactivates the parts' GameObjects; otherwise each part plays its own
			// hide.
			if (instant)
			{
				m_characterSelection.gameObject.SetActive(false);

				if(hideObjectives)
				{
					m_objective.gameObject.SetActive(false);
					m_objectiveSecondary.gameObject.SetActive(false);
				}

				m_compass.gameObject.SetActive(false);
				HidePrompt(true);
			}
			else
			{
				m_characterSelection.HideCharacters();
                if (hideObjectives)
                {
                    m_objective.Hide();
                    m_objectiveSecondary.Hide();
                }
                m_compass.HideCompass();
				HidePrompt(false);
			}
		}

		public void ShowPrompt(string text, Prompt.Button button, Prompt.PromptAcceptedHandler onPromptAccepted = null)
		{
			// A prompt requested while the HUD is hidden or a dialog is open is dropped. The
			// stored callback is cleared so that accepting cannot fire a stale action.
			if (!m_hudVisible || Singleton<DialogUI>.Instance.IsVisible)
			{
				m_onPromptAccepted = null;
				return;
			}

			m_onPromptAccepted = onPromptAccepted;

			m_interactionPrompt.Show(text, button);
		}

		public void HidePrompt(bool instant = false)
		{
			// Cleared first, so a prompt accepted while hiding does nothing.
			m_onPromptAccepted = null;

			if (instant)
			{
				m_interactionPrompt.gameObject.SetActive(false);
			}
			else
			{
				m_interactionPrompt.Hide();
			}
		}

		private void OnPromptAcceptedHandler()
		{
			if (m_onPromptAccepted != null)
			{
				m_onPromptAccepted();
			}
		}

		public void RotateCharacters(bool rotateRight)
		{
			// With only one party member, the rotation call is skipped.
			if (m_game.party.members.Count == 1)
			{
				return;
			}

			m_characterSelection.RotateCharacters(rotateRight);
		}

		public void ShowAbilityNearby(ATPlayerPawn.PlayerType playerType, bool playSound = true)
		{
			m_characterSelection.ShowAbility(playerType, playSound);
		}

		public void ClearAbilityNearby(ATPlayerPawn.PlayerType playerType)
		{
            m_characterSelection.ResetToStandard(playerType);
		}

		#region private helpers

		void HandleCompleteQuestChanged(Quest quest)
		{
			if (quest != null && quest.isSideQuest)
			{
                m_objectiveSecondary.Show(quest, true);
			}
		}

		void OnDestroy()
		{

			// Unsubscribes only when the game singleton, progress and quest log still exist.
			if (Singleton<Game>.HasInstance && m_game != null && m_game.playerProgress != null && m_game.playerProgress.questLog != null)
			{
				var questLog = m_game.playerProgress.questLog;
				questLog.OnSideQuestCompleted -= HandleCompleteQuestChanged;
				questLog.OnQuestCompleted -= HandleCompleteQuestChanged;

			}

			if (m_interactionPrompt != null)
			{
				m_interactionPrompt.OnAccept -= OnPromptAcceptedHandler;
			}
		}

		#endregion
	}
}
