/*
 * Runs the training menu HUD and routes calls from the training controller to the radial button
 * group, the character panel and the input bar. Awake registers the HUD with the controller and
 * builds the radial buttons. Start then subscribes to the controller's start and finish events,
 * and each handler unsubscribes itself on first use. When training starts, the HUD becomes visible
 * and input is enabled, and a first-time tutorial popup pauses the controller until it is
 * answered. StartTraining sets the training type and player, after which selection, confirm,
 * player switching and tab calls update what is shown.
 */
using Sellaren.UIEvent;
using System.Collections;
using TMPro;
using UnityEngine;

namespace Sellaren.SelveNex
{
    public class TrainingHUD : BaseObject
    {
        /// <summary>
        /// Center is -1 and the five buttons are 0 to 4; values are cast to int and passed straight
        /// to the radial group.
        /// </summary>
        public enum RadialMenuIconSelection
        {
            BUTTON_CENTER = -1,
            BUTTON_0 = 0,
            BUTTON_1 = 1,
            BUTTON_2 = 2,
            BUTTON_3 = 3,
            BUTTON_4 = 4,
        }
        [SerializeField] TrainingRadialGroup m_TrainingRadialGroup;
        [SerializeField] TrainingCharacterInfo m_TrainingCharacterInfo;
        [SerializeField] TextMeshProUGUI m_doshText;
        [SerializeField] TrainingButton m_buttonPrefab;

        ATPlayerPawn m_currentPlayer;
        RadialMenuIconSelection m_currentSelectedButton;
        TrainingController m_trainingController;
        AnimatorWrapper m_animator;
		[SerializeField] Animator m_charactersAnimator;
		int m_animHashVisible	=	Animator.StringToHash("Visible");
		int m_animHashPrevTab   =   Animator.StringToHash("PreviousTab");
		int m_animHashNextTab   =   Animator.StringToHash("NextTab");

        [SerializeField]
        protected MenuActionDef m_actionDefinitionStats;

        [SerializeField]
        protected MenuActionDef m_actionDefinitionAbilities;
                
        [SerializeField]
        private PopUpDialogData m_tutorialDialogData;

        [SerializeField]
        private float m_trainingPopUpDelay = 0.5f;

        [SerializeField]
        protected MenuActionDef m_upgradeAction;

        [SerializeField]
        protected MenuActionDef m_backAction;

        /// <summary>
        /// Extra input bar action for the current sub-menu; null when the menu type is None.
        /// </summary>
        MenuActionDef m_currentSubMenuAction = null;

        public TrainingType TrainingType { get; private set; }

        protected override void Awake()
        {
            base.Awake();
            m_trainingController = SelveNexGame.ATInstance.trainingController;
            m_trainingController.RegisterTrainingHUD(this);
            m_TrainingRadialGroup.Init(m_buttonPrefab);
            m_animator = GetComponent<AnimatorWrapper>();
        }

        protected override void Start()
        {
            base.Start();
            m_trainingController.OnTrainingStarted += OnTrainingStarted;
            m_trainingController.OnTrainingFinished += OnTrainingFinished;
        }

        void OnTrainingStarted()
        {
            // Unsubscribing here makes the handler run once per subscription.
            m_trainingController.OnTrainingStarted -= OnTrainingStarted;

            SelveNexGame.ATInstance.uiEventBus.FireEvent(new InputBarVisibilityEvent(true));
            m_animator.SetBool(m_animHashVisible,true);
            m_trainingController.EnableInput();

            if (!SelveNexGame.ATInstance.playerProgress.HasFinishedTutorial(Tutorial.Type.Training))
            {
                StartCoroutine(ShowWelcomePopUp());
            }
        }

        IEnumerator ShowWelcomePopUp()
        {
            // The controller stays disabled through the delay and while the popup is open;
            // TutorialPopUpResultHandler turns it back on.
            m_trainingController.enabled = false;

            yield return new WaitForSeconds(m_trainingPopUpDelay);

            m_tutorialDialogData.resultHandler = TutorialPopUpResultHandler;
            SelveNexGame.ATInstance.uiEventBus.FireEvent(new ATUIEvent.ShowPopupDialogEvent(m_tutorialDialogData));
        }

        void TutorialPopUpResultHandler(PopUpDialogResult result)
        {
            // Any result marks the tutorial finished, so the popup is not shown again however it
            // was closed.
            SelveNexGame.ATInstance.playerProgress.FinishTutorial(Tutorial.Type.Training);
            m_trainingController.enabled = true;

            ShowAvailableInputActions();
        }

        public void Hide()
        {
            // Reverses the visibility set by OnTrainingStarted, hiding both the HUD and the input
            // bar.
            m_animator.SetBool(m_animHashVisible,false);
            SelveNexGame.ATInstance.uiEventBus.FireEvent(new InputBarVisibilityEvent(false));
        }

        void OnTrainingFinished()
        {
            m_trainingController.OnTrainingFinished -= OnTrainingFinished;
            Singleton<InGameUI>.Instance.OnTrainingFinished();
        }

        public void StartTraining(TrainingType trainingType, ATPlayerPawn player)
        {
            TrainingType = trainingType;
            InitHUD(player);
        }

        public void InitHUD(ATPlayerPawn player)
        {
            m_currentPlayer = player;
            Setup(m_currentPlayer);
            // Selection resets to BUTTON_CENTER, which OnSelectNextPlayer passes to DeSelect as -1
            // if nothing else has been selected since.
            m_currentSelectedButton = RadialMenuIconSelection.BUTTON_CENTER;

            m_TrainingRadialGroup.OnEnter();
        }

        public void Setup(ATPlayerPawn player)
        {
            m_doshText.text = SelveNexGame.ATInstance.playerProgress.money.ToString();
            m_TrainingCharacterInfo.Setup(player);
            // Setup reads TrainingType, so StartTraining sets it before calling InitHUD; calling
            // InitHUD alone keeps the previous type.
            m_TrainingRadialGroup.Setup(player, TrainingType);
        }

        public void OnSelected(RadialMenuIconSelection button)
        {
            m_TrainingRadialGroup.Select((int)button);
            m_currentSelectedButton = button;
        }

        public void OnDeselected(RadialMenuIconSelection button)
        {
            m_TrainingRadialGroup.DeSelect((int)button);
        }

        public void SetArrowDirection(Vector2 direction)
        {
            m_TrainingRadialGroup.SetArrowDirection(direction);
        }

		public void SetArrowNone()
		{
			m_TrainingRadialGroup.SetArrowNone();
		}

        public void OnConfirm(RadialMenuIconSelection button)
        {
            // After the radial group handles the confirm, the money text and character panel are
            // redrawn so they show current values.
            m_TrainingRadialGroup.OnConfirm((int)button);
            m_doshText.text = SelveNexGame.ATInstance.playerProgress.money.ToString();
            m_TrainingCharacterInfo.Setup(m_currentPlayer);
        }

        public void OnSelectNextPlayer(bool bPrevious = false)
        {
            var partyMembers = SelveNexGame.ATInstance.party.members;
            // Wraps around the party list: with four members, index 3 goes to 0 forward and index
            // 0 goes to 3 backward. A player not in the list gives IndexOf -1, which moves to 0
            // forward or to the last member backward.
            int currentPlayerIndex = partyMembers.IndexOf(m_currentPlayer);
            if (bPrevious)
            {
                --currentPlayerIndex;
                if(currentPlayerIndex < 0)
                {
                    currentPlayerIndex = partyMembers.Count - 1;
                }
            }
            else
            {
                ++currentPlayerIndex;
                if (currentPlayerIndex >= partyMembers.Count)
                {
                    currentPlayerIndex = 0;
                }
            }
            m_currentPlayer = partyMembers[currentPlayerIndex];
            Setup(m_currentPlayer);
            // Passes the last selected button to DeSelect; m_currentSelectedButton itself is left
            // unchanged.
            m_TrainingRadialGroup.DeSelect((int)m_currentSelectedButton);
        }

        public void Close()
        {
            m_TrainingRadialGroup.Close();
        }

		public void PreviousTab()
		{
			m_charactersAnimator.SetTrigger(m_animHashPrevTab);
		}

		public void NextTab()
		{
			m_charactersAnimator.SetTrigger(m_animHashNextTab);
		}

        public void OnTrainingSubMenuUpdated(ITrainingInput input)
        {
            switch (input.GetMenuType())
            {
                // Menu types not listed here leave the previous sub-menu action in place.
                case TrainingType.None:
                    m_currentSubMenuAction = null;
                    break;
                case TrainingType.Stats:
                    m_currentSubMenuAction = m_actionDefinitionStats;
                    break;
                case TrainingType.Abilities:
                    m_currentSubMenuAction = m_actionDefinitionAbilities;
                    break;

            }
            ShowAvailableInputActions();
        }

        public void ShowAvailableInputActions()
        {
            // Back and upgrade are always listed, in that order, followed by the sub-menu action
            // when one is set.
            var actions = new System.Collections.Generic.List<InputActionTagIndex>()
            {
                m_backAction.inputActionTagIndex,
                m_upgradeAction.inputActionTagIndex
            };

            if (m_currentSubMenuAction != null)
            {
                actions.Add(m_currentSubMenuAction.inputActionTagIndex);
            }
            SelveNexGame game = SelveNexGame.ATInstance;
            game.uiEventBus.FireEvent(new InputBarVisibilityEvent(true));
            game.uiEventBus.FireEvent(new NotifyCurrentInputActionsEvent(actions));
        }

        internal void EnableSpecialButtonHighlight(bool enable)
        {
            // Turns the highlight of the stats action's button on the input bar on or off.
            Singleton<InGameUI>.Instance.InputBar.EnableHighlight(m_actionDefinitionStats.inputActionTagIndex, enable);
        }
    }
}
