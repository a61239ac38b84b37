using System.Collections;
using UnityEngine;
using TMPro;

namespace Sellaren.SelveNex
{
  /// <summary>
  /// Attached to each quest inside the exploration HUD
  /// </summary>
  public class HUDObjective : MonoBehaviour
  {
    [SerializeField]
    private Animator m_animator = null;

    [SerializeField]
    private TextMeshProUGUI m_name = null;

    [SerializeField]
    private TextMeshProUGUI m_requirements = null;

    [SerializeField]
    private bool m_isSecondaryObjective = false;

    /// <summary>
    /// Hashes are computed once per instance so the animator calls avoid string lookups.
    /// </summary>
    private int m_animVisibleID = Animator.StringToHash("Visible");
    private int m_animCompletedID = Animator.StringToHash("Completed");
    private int m_animUpdatePrimaryID = Animator.StringToHash("UpdatePrimary");
    private int m_animUpdateSecondaryID = Animator.StringToHash("UpdateSecondary");
    private int m_animCompletedSecondaryID = Animator.StringToHash("CompleteSecondary");
    
    private ExplorationHUD m_explorationHUD = null;
    private Coroutine m_showWhenVisibleCoroutine = null;
    private string m_outOf = "TID_Objective_of";

    protected void Start()
    {
      QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
      // Unsubscribing before subscribing keeps a handler from being added twice if Start runs
      // again for the same instance.
      questLog.OnActiveQuestChanged -= HandleActiveQuestChanged;
      questLog.OnSideQuestActivated -= HandleActiveQuestChanged;
      questLog.OnActiveQuestChanged += HandleActiveQuestChanged;
      questLog.OnSideQuestActivated += HandleActiveQuestChanged;

      m_explorationHUD = InGameUI.Instance.ExplorationHUD;
    }

    /// <summary>
    /// Handles the quest status changes on the quest log's active primary quest
    /// </summary>
    private void HandleQuestStatusChanged(Quest quest)
    {
      // Status changes that arrive while the exploration HUD is hidden are dropped, not queued.
      if (!m_explorationHUD.IsVisible)
        return;
      
      if (quest != null)
      {
        // Check if this is the correct quest to update, as we have 2 updateable quests, the primary, and a secondary reserved for side quests
        if ((!m_isSecondaryObjective && quest.isSideQuest) || (m_isSecondaryObjective && !quest.isSideQuest))
          return;

        QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
        Quest.Status currentQuestStatus = questLog.GetQuestStatus(quest);

        // We dont check for status changes on side quests, as we don't display those in the HUDObjective widget
        if (quest.isSideQuest)
        {
          Show(quest);
          return;
        }
        
        // The shown value equals the requirement, so a completed quest reads as full progress,
        // e.g. "X - 5 of 5".
        if (currentQuestStatus == Quest.Status.Completed)
        {
          Objective objective = quest.requirement.objective;
          bool showRequirement =
            objective != null &&
            objective.nameID != string.Empty &&
            quest.requirement.value > 1;
          
          if (showRequirement)
          {
            int value = quest.requirement.value;           
            m_requirements.text = TextUtils.Translate(objective.nameID, LocalizationType.Quests) + " - " + value.ToString() + " " + TextUtils.Translate(m_outOf, LocalizationType.Quests) + " " + quest.requirement.value.ToString();
          }

          m_animator.SetTrigger(quest.isSideQuest ? m_animCompletedSecondaryID : m_animCompletedID);
          InGameUI.Instance.ShowAutosaveIcon();
        }
        else
        {
          // Another objective was completed, update animation
          m_animator.SetTrigger(m_animUpdatePrimaryID);
        }
      }
    }

    private void HandleActiveQuestChanged(Quest quest)
    {
      if (quest != null)
      {
        // Check if this is the correct quest to update, as we have 2 updateable quests, the primary, and a secondary reserved for side quests
        if ((!m_isSecondaryObjective && quest.isSideQuest) || (m_isSecondaryObjective && !quest.isSideQuest))
          return;

        // Delay the update if we are moving from a scene without HUD to a scene with HUD
        if (!m_explorationHUD.IsVisible)
        {
          // This path is not tracked in m_showWhenVisibleCoroutine, so a later quest change cannot
          // cancel it.
          SelveNexGame.ATInstance.StartCoroutine(DelayedShow());
        }
        else
        {
          // If we have the HUD active, we want to disregard any previous coroutine progress waiting for HUD visibility, as we have a different quest (ie: recently collected, and not yet visited)
          
          if (m_showWhenVisibleCoroutine != null)
            SelveNexGame.ATInstance.StopCoroutine(m_showWhenVisibleCoroutine);
          
          // Runs on the game instance rather than this component, so it keeps running if this
          // object is disabled.
          m_showWhenVisibleCoroutine = SelveNexGame.ATInstance.StartCoroutine(ShowWhenExplorationHUDIsVisible());
        }
      }
    }

    private IEnumerator ShowWhenExplorationHUDIsVisible()
    {
      while (!m_explorationHUD.IsVisible)
        yield return null;                

      SelveNexGame.ATInstance.StartCoroutine(DelayedShow());
    }

    internal IEnumerator DelayedShow()
    {
      // Reads the current quest after the wait, so the quest passed to the handler is not
      // necessarily the one shown.
      yield return new WaitForSeconds(1.0f);
      QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
      Quest currentQuest = m_isSecondaryObjective ? questLog.currentSideQuest : questLog.currentQuest;
      Show(currentQuest);
    }

    internal void Show(Quest currentQuest, bool showCompleted = false)
    {
      QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
      Quest.Status status = questLog.GetQuestStatus(currentQuest);
      // Status is a flag set; the check below passes only when every flag of the quest's status is
      // among these.
      Quest.Status statusToShow = Quest.Status.Active | Quest.Status.CanComplete;
      
      if (currentQuest != null)
      {
        
        // Some quests are visible even though they dont have objectives
        Objective objective = currentQuest.requirement.objective;
        // Requirement text appears only for counted objectives with a name and a target above 1; a
        // target of 1 shows just the title.
        bool showRequirement =
          objective != null &&
          objective.nameID != string.Empty &&
          currentQuest.requirement.value > 1;
        
        if (showCompleted)
        {
          // Some objectives have no UI representation, which is why this is needed
          if (m_isSecondaryObjective || showRequirement)
            statusToShow |= Quest.Status.Completed;
        }
          

        // Quest active or complete, we have a selected objective to display
        if ((status & statusToShow) == status)
        {
          m_name.text = TextUtils.Translate(currentQuest.title, LocalizationType.Quests);

          // We show the requirement (if any) when the quest is active, as this is visible only when we are in the quest
          // We show the completed quest requirement values fully, since we are not in the quest
          // If we don't show the requirement widget, set the text to an empty string, as the requirement is of no use when the quest is known to be completed somewhere
          if (showRequirement)
          {
            int value = currentQuest.requirement.value;
            if (status != Quest.Status.Completed)
            {
              // Assumes questProgress has an entry for every quest that is not completed;
              // otherwise the indexer throws.
              value = questLog.questProgress[currentQuest].value;
            }

            m_requirements.text = TextUtils.Translate(objective.nameID, LocalizationType.Quests) + " - " + value.ToString() + " " + TextUtils.Translate(m_outOf, LocalizationType.Quests) + " " + currentQuest.requirement.value.ToString();
          }
          else
          {
            m_requirements.text = string.Empty;
          }

          // Text is still refreshed for the primary objective, but its animation is left untouched
          // once completed.
          if (showCompleted)
          {
            // We have completed the primary objective, now show the HUD only for the secondary quest (if any)
            if (!m_isSecondaryObjective)
              return;
          }

          // Same sparkling effect animation for completed as for new, we might want to tweak the effect based on new or completed
          // Dont hide when we have a secondary objective being updated, primary objective is always displayed
          m_animator.SetBool(m_animVisibleID, !m_isSecondaryObjective);
          // Clears pending completion triggers so they cannot fire after the update trigger set
          // next.
          m_animator.ResetTrigger(m_animCompletedID);
          m_animator.ResetTrigger(m_animCompletedSecondaryID);
          m_animator.SetTrigger(currentQuest.isSideQuest ? m_animUpdateSecondaryID : m_animUpdatePrimaryID);
          
        }
      }
    }

    internal void Hide()
    {
      m_animator.SetBool(m_animVisibleID, false);
    }

    private void OnDestroy()
    {

      if (Singleton<Game>.HasInstance && SelveNexGame.ATInstance.playerProgress!=null && SelveNexGame.ATInstance.playerProgress.questLog!=null)
      {
        QuestLog questLog = SelveNexGame.ATInstance.playerProgress.questLog;
        questLog.OnActiveQuestChanged -= HandleActiveQuestChanged;
        questLog.OnSideQuestActivated -= HandleActiveQuestChanged;
      }
    }
  }
}
