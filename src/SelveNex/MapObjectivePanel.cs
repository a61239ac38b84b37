/*
 * Shows a quest's title, name, description, progress count and image when the UI event bus
 * delivers an objective visibility event with isVisible true. It hides the panel on the matching
 * hide event. Init registers with the bus and caches the Animator, so it must run before any event
 * arrives. OnDestroy unregisters. m_currentQuest records the quest on display and gates both
 * showing and hiding.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Sellaren.SelveNex
{
    public class MapObjectivePanel : UnscaledUpdateObject, IUIEventHandler
    {
        [SerializeField]
        private string m_questTitleId = null;

        [SerializeField]
        private string m_sideQuestTitleId = null;

        [SerializeField]
        private Localizable m_titleText;

        [SerializeField]
        private Image m_objectiveImage;
        [SerializeField]
        private Localizable m_nameText;
        [SerializeField]
        private Localizable m_descriptionText;
        [SerializeField]
        private Localizable m_questValueText;

        private int m_animVisibleId = Animator.StringToHash("Visible");

        private UIEventBus m_uiEventBus;
        private Animator m_animator;
        private Quest m_currentQuest;

        public void Init()
        {
            m_uiEventBus = SelveNexGame.ATInstance.uiEventBus;
            m_uiEventBus.RegisterHandler<ATUIEvent.ObjectivePanelVisibilityChangedEvent>(this);

            m_animator = GetComponent<Animator>();
        }

        protected override void OnDestroy()
        {
            if (m_uiEventBus != null)
            {
                m_uiEventBus.UnregisterHandler<ATUIEvent.ObjectivePanelVisibilityChangedEvent>(this);
                m_uiEventBus = null;
            }

            m_animator = null;
        }

        private void SetObjectiveImage(Sprite objectiveSprite)
        {
            m_objectiveImage.sprite = objectiveSprite;
        }

        private void SetObjectiveName(string nameTextId)
        {
            m_nameText.Translate(nameTextId);
        }

        private void SetObjectiveDescription(string descTextId)
        {
            m_descriptionText.Translate(descTextId);
        }

        private void SetObjectiveValue(int value, int required)
        {
            // Counts appear only for multi-step goals. Value 2 of required 3 sets the text "2 out
            // of 3". A requirement of 1 or less empties the text.
            if (required > 1)
            {
                m_questValueText.SetID(value + " out of " + required);
            }
            else
            {
                m_questValueText.Text.text = string.Empty;
            }
        }

        private void Show(Quest quest)
        {
            // Showing the quest already on display does nothing, so its progress text is not
            // refreshed by a repeat show.
            if (quest != m_currentQuest)
            {
                QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;

                // A side quest that was never started is skipped. Whatever quest was shown before
                // stays on the panel.
                if (quest.isSideQuest && !questLog.HasStartedQuestOnce(quest))
                {
                    return;
                }

                m_currentQuest = quest;
                
                // The title line is chosen by quest kind: the side quest or main quest title id
                // from the inspector.
                m_titleText.Translate(m_currentQuest.isSideQuest ? m_sideQuestTitleId : m_questTitleId);

                SetObjectiveName(quest.title);
                SetObjectiveDescription(quest.description);

                Quest.Progress questProgress = questLog.questProgress[quest];
                SetObjectiveValue(questProgress.value, quest.requirement.value);

                SetObjectiveImage(quest.image);

                m_animator.SetBool(m_animVisibleId, true);
            }
        }

        private void Hide(Quest quest)
        {
            // A hide for any quest other than the displayed one is ignored. A stale hide therefore
            // cannot close a newer quest's panel.
            if (quest == m_currentQuest)
            {
                m_currentQuest = null;

                m_animator.SetBool(m_animVisibleId, false);
            }
        }

        void IUIEventHandler.HandleEvent(UIEventBase uiEvent)
        {
            ATUIEvent atEvent = (ATUIEvent)uiEvent;
            ATUIEventType eventType = atEvent.eventType;

            // Only objective visibility events are handled. Any other event type that reaches this
            // handler is ignored.
            switch (eventType)
            {
                case ATUIEventType.ObjectivePanelVisibilityChanged:
                    ATUIEvent.ObjectivePanelVisibilityChangedEvent objectiveVisibilityEvent = (ATUIEvent.ObjectivePanelVisibilityChangedEvent)uiEvent;
                    if (objectiveVisibilityEvent.isVisible)
                    {
                        Show(objectiveVisibilityEvent.quest);
                    }
                    else
                    {
                        Hide(objectiveVisibilityEvent.quest);
                    }
                    break;
            }
        }
    }
}
