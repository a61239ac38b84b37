/*
 * Runs a talk-to-start sidequest. When the party leader enters the trigger volume a talk prompt
 * appears, and pressing the secondary ability input fades into a dialog cutscene that positions
 * the party, fires the start events and shows the start dialog. EndSidequestDialog restores the
 * HUD and control and activates the quest one second later. The quest log's status-changed
 * notification is registered in Start and removed on completion or on destroy; it shows the
 * completion dialog and fires the end events. The m_triggered, m_isSidequestStarted and
 * m_isInCutscene flags are shared by the input, trigger and coroutine paths and decide what each
 * entry into the volume shows.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    public class SidequestEvent : TimedEventTriggerBase
    {
        [SerializeField] protected Dialog m_sidequestCanUseTutorial = null;
        [SerializeField] protected Quest m_quest = null;
        [SerializeField] protected SidequestProximityTrigger m_proximityTrigger = null;
        [SerializeField] protected GameObject m_highlightRing = null;
        [SerializeField] protected PointOfInterestCameraEvent m_camera = null;
        [SerializeField] protected DialogPlayerAnchors m_playerPositions = null;
        [SerializeField] protected SidequestNode m_dialogStart = null;
        [SerializeField] protected SidequestNode m_dialogComplete = null;
        [SerializeField] protected List<SidequestNode> m_dialogsReturn = null; //select one randomly if player has not started extra cutscene after this sidequest's info was given
        [SerializeField] protected GameObject m_fabricTarget = null;
        /// <summary>
        /// Hidden from the inspector; when its characterStartTransform is unset, Start fills it
        /// with this object's transform.
        /// </summary>
        [SerializeField, HideInInspector] private SidequestData m_sidequestData = new SidequestData();
        /// <summary>
        /// Fired when the sidequest cutscene begins, and again in Start when the quest log shows
        /// the quest started but not completed, so a reloaded scene gets the started state back.
        /// </summary>
        [SerializeField, HideInInspector] public List<TimedEvent.TimedTrigger> m_onStartSidequestEvents = new List<TimedEvent.TimedTrigger>();
        /// <summary>
        /// Fired when the quest log reports this quest completed.
        /// </summary>
        [SerializeField, HideInInspector] public List<TimedEvent.TimedTrigger> m_onEndSidequestEvents = new List<TimedEvent.TimedTrigger>();

        private ATInputManager m_atInput = null;
        private Party m_party = null;
        /// <summary>
        /// Localisation key passed to the HUD prompt and exposed read-only through PromptText.
        /// </summary>
        private string m_promptText = "TID_InputAction_Talk";
        /// <summary>
        /// True while the party leader is inside the volume and was offered the prompt; cleared on
        /// exit or when the input press is consumed.
        /// </summary>
        private bool m_triggered = false;
        /// <summary>
        /// Set when the start dialog ends, or in Start for an already started quest; once set, the
        /// talk prompt is suppressed and entering the volume can play a return dialog instead.
        /// </summary>
        private bool m_isSidequestStarted = false;
        /// <summary>
        /// Makes both trigger callbacks return early from the start of the cutscene until one
        /// second after the quest is activated.
        /// </summary>
        private bool m_isInCutscene = false;

        public string PromptText { get { return m_promptText; } }
        public SidequestData SidequestData { get { return m_sidequestData; } }

        protected override void Start()
        {
            base.Start();

            m_atInput = SelveNexGame.ATInstance.atInputManager;
            if (m_sidequestData.characterStartTransform == null)
            {
                m_sidequestData.characterStartTransform = transform;
            }

            PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
            // This registration is paired with the deregistrations in OnQuestStatusChanged and
            // OnDestroy.
            playerProgress.questLog.RegisterQuestStatusChangedNotification(m_quest, OnQuestStatusChanged);

            m_party = SelveNexGame.ATInstance.party;

            // Retags the object at runtime, overriding whatever tag it had in the scene.
            tag = "Sidequest";

            // Points every assigned dialog at the same audio target. m_dialogsReturn is indexed
            // without a null check, so the list itself must exist; null entries in it are skipped.
            if (m_fabricTarget != null)
            {
                if (m_dialogStart != null)
                    m_dialogStart.SetFabricTarget(m_fabricTarget);
                if (m_dialogComplete != null)
                    m_dialogComplete.SetFabricTarget(m_fabricTarget);

                for (int i = 0; i < m_dialogsReturn.Count; i++)
                {
                    if (m_dialogsReturn[i] != null)
                        m_dialogsReturn[i].SetFabricTarget(m_fabricTarget);
                }
            }

            // If quest has already started, but not finished, trigger the start sidequest events again (in case the scene was reloaded)
            if (!playerProgress.questLog.HasCompletedQuest(m_quest) && playerProgress.questLog.HasStartedQuestOnce(m_quest))
            {
                // Marking the quest started here keeps the talk prompt hidden and enables return
                // dialogs in the reloaded scene.
                m_isSidequestStarted = true;
                StartEvents(m_onStartSidequestEvents);
            }
        }

        public override void DoUpdate()
        {
            base.DoUpdate();

            // The press is consumed only while the leader is in the volume. m_triggered is cleared
            // first, so later frames can't start a second coroutine.
            if (m_triggered == true && m_atInput.secondaryAbilityWasPressed)
            {
                m_triggered = false;
                if (m_isSidequestStarted == false)
                {
                    Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt();
                    // Closes the tutorial and any open dialog before the cutscene takes over.
                    CleanupUIPromt();
                    StartCoroutine(StartSidequest());
                }
            }
        }

        /// <summary>
        /// Control is paused and the screen fades out before the party moves to the dialog anchors,
        /// so the move and the HUD hide happen while the screen is dark. The start events fire
        /// before the fade back in.
        /// </summary>
        IEnumerator StartSidequest()
        {
            m_isInCutscene = true;
            SelveNexGame.ATInstance.PauseControl();
            m_party.PreStartSidequestDialog();
            yield return ATCameraController.ATInstance.FadeOut();
            m_party.StartSidequestDialog(m_playerPositions);
            Singleton<InGameUI>.Instance.ExplorationHUD.HideHUD(true);

            if (m_camera != null)
            {
                // The point-of-interest camera is triggered with no collider and no sender.
                m_camera.Trigger(null, null);
            }

            StartEvents(m_onStartSidequestEvents);
            yield return ATCameraController.ATInstance.FadeIn();

            if (m_dialogStart != null)
            {
                // m_isInCutscene stays true after this coroutine ends; only the delayed coroutine
                // started by EndSidequestDialog clears it.
                m_dialogStart.Show();
            }
        }

        /// <summary>
        /// Reverses the cutscene setup and marks the sidequest started. m_dialogStart must be
        /// assigned, because Close is called on it without a null check.
        /// </summary>
        public void EndSidequestDialog()
        {
            m_dialogStart.Close();
            Singleton<InGameUI>.Instance.ExplorationHUD.ShowHUD();
            m_party.EndSidequestDialog();
            SelveNexGame.ATInstance.ResumeControl();
            m_isSidequestStarted = true;
            // Quest activation and clearing the cutscene flag wait one second, so trigger
            // callbacks in that window are still ignored.
            StartCoroutine(DelayedStarQuestAndEndCutscene());
        }

        private IEnumerator DelayedStarQuestAndEndCutscene()
        {
            yield return new WaitForSeconds(1.0f);
            m_quest.Activate();
            m_isInCutscene = false;
        }

        /// <summary>
        /// With a tutorial assigned, the tutorial shows first and the prompt follows two seconds
        /// later; without one, the prompt appears at once unless the sidequest has already started.
        /// </summary>
        void ShowSidequestPrompt()
        {
            if (m_sidequestCanUseTutorial != null)
            {
                StartCoroutine(ShowTutorialAndSidequestPrompt());
            }
            else
            {
                if (m_isSidequestStarted == false)
                {
                    Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(m_promptText, Prompt.Button.Ability); //DO NOT use button Action as it interferes 
                }
            }
        }

        IEnumerator ShowTutorialAndSidequestPrompt()
        {
            m_sidequestCanUseTutorial.Show();
            yield return new WaitForSeconds(2.0f);
            CloseTutorialPrompts();
            // Both flags are checked again after the wait, because the leader may have left the
            // volume or started the sidequest during those two seconds.
            if (m_isSidequestStarted == false && m_triggered == true)
            {
                Singleton<InGameUI>.Instance.ExplorationHUD.ShowPrompt(m_promptText, Prompt.Button.Ability); //DO NOT use button Action as it interferes 
            }
        }

        void CloseTutorialPrompts()
        {
            if (m_sidequestCanUseTutorial != null)
            {
                if (m_sidequestCanUseTutorial.showing == true)
                {
                    m_sidequestCanUseTutorial.Close();
                }
            }
        }

        /// <summary>
        /// Closes every open dialog through DialogUI, not only this object's dialogs.
        /// </summary>
        void CleanupUIPromt()
        {
            CloseTutorialPrompts();
            Singleton<DialogUI>.Instance.CloseAllOpenDialogs();
        }

        /// <summary>
        /// Ignores notifications for other quests and acts only on completion. It deregisters
        /// itself first, so later notifications no longer reach it.
        /// </summary>
        void OnQuestStatusChanged(Quest quest)
        {
            if (quest.id == m_quest.id)
            {
                if (SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(quest))
                {
                    PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
                    playerProgress.questLog.DeregisterQuestStatusChangedNotification(m_quest, OnQuestStatusChanged);

                    if (m_dialogComplete != null)
                    {
                        CleanupUIPromt();
                        m_dialogComplete.Show();
                    }

                    StartEvents(m_onEndSidequestEvents);
                }
            }
        }

        /// <summary>
        /// Only the party leader counts, and nothing happens while the cutscene flag is set.
        /// </summary>
        void OnTriggerEnter(Collider other)
        {
            if (m_isInCutscene)
                return;

            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && m_party.leader == player) //only check for party leader
            {
                // The prompt is offered only while the quest log doesn't report this quest as the
                // active sidequest.
                if (SelveNexGame.ATInstance.playerProgress.questLog.IsCurrentSidequestActive(m_quest) == false)
                {
                    m_triggered = true;
                    ShowSidequestPrompt();
                }

                ATPlayerController playerController = player.GetController() as ATPlayerController;
                if (m_isSidequestStarted == true && m_dialogsReturn.Count > 0 && playerController != null && !playerController.isCarrying && !Singleton<DialogUI>.Instance.IsShowingAnyDialog()) //only trigger after sidequest has started, and when no dialog is open
                {
                    // Prompts and open dialogs are cleared before one return dialog is chosen at
                    // random from the list.
                    CleanupUIPromt();

                    int randomIndex = Game.Instance.random.Range(0, m_dialogsReturn.Count);
                    m_dialogsReturn[randomIndex].Show();
                }

                // Until the quest is completed, the ring hides while the leader is inside and
                // reappears on exit; after completion it is left as it is.
                if (m_highlightRing != null)
                {
                    if (SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(m_quest) == false)
                        m_highlightRing.SetActive(false);
                }

            }
        }

        void OnTriggerExit(Collider other)
        {
            if (m_isInCutscene)
                return;

            ATPlayerPawn player = other.GetComponent<ATPlayerPawn>();
            if (player != null && m_party.leader == player) //only check for party leader
            {
                if (m_highlightRing != null)
                {
                    if (SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(m_quest) == false)
                        m_highlightRing.SetActive(true);
                }

                // Leaving the volume cancels a pending prompt and closes the tutorial and any open
                // dialog.
                if (m_triggered == true)
                {
                    m_triggered = false;
                    Singleton<InGameUI>.Instance.ExplorationHUD.HidePrompt();
                    CleanupUIPromt();
                }
            }
        }

        /// <summary>
        /// Does nothing when triggered; this component reacts through its own collider callbacks
        /// and input polling instead.
        /// </summary>
        public override void Trigger(Collider collider, GameObject sender)
        {
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Deregisters only while the game singleton, player progress and quest log still exist
            // when this object is destroyed.
            if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress != null && SelveNexGame.ATInstance.playerProgress.questLog != null)
            {
                SelveNexGame.ATInstance.playerProgress.questLog.DeregisterQuestStatusChangedNotification(m_quest, OnQuestStatusChanged);
            }
        }
    }
}
