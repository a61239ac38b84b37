/*
 * Keeps the player's quest state: a progress entry per activated quest, the ids of completed
 * quests, and the current main and side quest. Activate, UpdateObjective and Complete change that
 * state, then go through QuestStatusChanged, which reads GetQuestStatus to set or clear the
 * current quest and raises the global and per-quest notifications. Save copies the runtime
 * progress dictionary into the serialized m_activeQuests list. Load rebuilds the dictionary from
 * that list through the quest database, and OnLevelStart then rebuilds the objective-to-quest map
 * that UpdateObjective depends on.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    [System.Serializable]
    public class QuestLog
    {
        /// <summary>
        /// Set through SetCurrentQuest from QuestStatusChanged, or directly in OnLevelStart;
        /// cleared when the current main quest is no longer Active or CanComplete.
        /// </summary>
        public Quest currentQuest;
        public Quest currentSideQuest;

        /// <summary>
        /// Runtime state keyed by the quest asset rather than its id and not serialized itself, so
        /// Save must copy it into m_activeQuests. Quest.Progress is a struct, so every change here
        /// is a read, modify and write back of the entry.
        /// </summary>
        [System.NonSerialized]
        public Dictionary<Quest, Quest.Progress> questProgress = new Dictionary<Quest, Quest.Progress>();

        /// <summary>
        /// Completed quests are stored by id, so every completion check compares quest.id rather
        /// than the asset reference.
        /// </summary>
        [SerializeField]
        private List<string> m_completedQuests = new List<string>();

        /// <summary>
        /// Snapshot rebuilt in full by Save and read back by Load and OnLevelStart.
        /// </summary>
        [SerializeField]
        private List<QuestProgress> m_activeQuests = new List<QuestProgress>();

        /// <summary>
        /// Lets UpdateObjective find the quest an objective counts toward; Activate keeps the first
        /// quest registered for an objective.
        /// </summary>
        private Dictionary<Objective, Quest> m_objectiveQuestMap = new Dictionary<Objective, Quest>();
        private Dictionary<Quest, QuestHandleWrapper> m_hashedCallbacks = new Dictionary<Quest, QuestHandleWrapper>();

        public delegate void QuestStatusChangedHandler(Quest quest);
        /// <summary>
        /// Raised for every status change, before the per-quest handlers of that quest.
        /// </summary>
        public event QuestStatusChangedHandler OnQuestStatusChanged;
        /// <summary>
        /// Also raised with null when the current quest or side quest is cleared.
        /// </summary>
        public event QuestStatusChangedHandler OnActiveQuestChanged;
        public event QuestStatusChangedHandler OnSideQuestActivated;
        public event QuestStatusChangedHandler OnSideQuestDeactivated;
        public event QuestStatusChangedHandler OnSideQuestCompleted;
        public event QuestStatusChangedHandler OnQuestCompleted;

        public delegate void QuestLogLoadedStatusHandler();
        public event QuestLogLoadedStatusHandler OnQuestLogLoaded;

        /// <summary>
        /// A null quest is ignored. The first handler creates the wrapper and later ones are
        /// combined into its multicast delegate, so the same handler registered twice runs twice.
        /// </summary>
        public void RegisterQuestStatusChangedNotification(Quest quest, QuestStatusChangedHandler handler)
        {
            if (quest != null)
            {
                if (!m_hashedCallbacks.ContainsKey(quest))
                {
                    m_hashedCallbacks.Add(quest, new QuestHandleWrapper(handler));
                } 
                else
                {
                    m_hashedCallbacks[quest].handlers += handler;
                }
            }
        }

        /// <summary>
        /// Removing the last handler leaves the wrapper in the dictionary with a null delegate,
        /// which OnQuestStatusChangedInternal checks for.
        /// </summary>
        public void DeregisterQuestStatusChangedNotification(Quest quest, QuestStatusChangedHandler handler)
        {
            if (quest != null)
            {
                if (m_hashedCallbacks.ContainsKey(quest))
                {
                    m_hashedCallbacks[quest].handlers -= handler;
                }
                else
                {
                    // we can try to remove an already removed quest from stack, it is not Critical
                    // so do nothing
                }
            }
        }

        /// <summary>
        /// A reference type, so += and -= on m_hashedCallbacks[quest].handlers change the stored
        /// delegate; a struct returned by the indexer could not be modified in place.
        /// </summary>
        private class QuestHandleWrapper
        {
	        public  QuestStatusChangedHandler handlers;

	        public  QuestHandleWrapper (QuestStatusChangedHandler questChangedHandler)
	        {
		        handlers += questChangedHandler;
	        }
        }


        /// <summary>
        /// Null quests are skipped, which matters in OnLevelStart when no current quest or side
        /// quest is set.
        /// </summary>
        private void OnQuestStatusChangedInternal(Quest quest)
        {
            if (quest != null)
            {
                // First invoke generic quest status callback
                if (OnQuestStatusChanged != null)
                {
                    OnQuestStatusChanged(quest);
                }

                // Invoke quest specific callbacks
                QuestHandleWrapper handleWrapper;
                m_hashedCallbacks.TryGetValue(quest, out handleWrapper);
                if (handleWrapper!= null && handleWrapper.handlers!=null)
                {
                    handleWrapper.handlers(quest);
                }
            }            
        }

        /// <summary>
        /// False once a quest is completed or started; an offered side quest that has not been
        /// started still returns true.
        /// </summary>
        public bool CanActivateQuest(Quest quest)
        {
            if (quest == null)
            {
                return false;
            }

            return !(m_completedQuests.Contains(quest.id) || HasStartedQuestOnce(quest));
        }

        /// <summary>
        /// True only while a progress entry exists; Complete removes that entry, so the
        /// completed-id check is a second guard.
        /// </summary>
        public bool HasActivatedQuest(Quest quest)
        {
            if (quest == null)
            {
                return false;
            }

            if (questProgress.ContainsKey(quest))
            {
                return !m_completedQuests.Contains(quest.id);
            }

            return false;
        }

        /// <summary>
        /// Needs both the side-quest flag and the active flag; a side quest loses its active flag
        /// when another side quest is activated.
        /// </summary>
        public bool HasActivatedSideQuest(Quest quest)
        {
            if (quest == null)
            {
                return false;
            }

            // only go in here if it's currently in there
            if (questProgress.ContainsKey(quest))
            {
                return quest.isSideQuest && questProgress[quest].sideQuestActive;
            }

            return false;
        }

        /// <summary>
        /// Every main quest with an entry counts as started; a side quest only after Activate sets
        /// hasBeenStarted, since an offer alone leaves it false.
        /// </summary>
        public bool HasStartedQuestOnce(Quest quest)
        {
            if (quest == null)
            {
                return false;
            }

            if (questProgress.ContainsKey(quest))
            {
                return quest.isSideQuest ? questProgress[quest].hasBeenStarted : true;
            }

            return false;
        }

        public bool HasCompletedQuest(Quest quest)
        {
            if (quest == null)
            {
                return false;
            }

            return m_completedQuests.Contains(quest.id);
        }

        /// <summary>
        /// Checks run in order: completed id, then progress entry. With a requirement of 5,
        /// progress 3 gives Active and progress 5 or more gives CanComplete. A requirement of 0
        /// gives Active | CanComplete at any progress, an offered but unstarted side quest gives
        /// Available, and a null quest or one without an entry gives New.
        /// </summary>
        internal Quest.Status GetQuestStatus(Quest quest)
        {
            if (quest == null)
            {
                return Quest.Status.New;
            }

            if (m_completedQuests.Contains(quest.id))
            {
                return Quest.Status.Completed;
            }

            if (questProgress.ContainsKey(quest))
            {
                // complete?
                Quest.Progress progress = questProgress[quest];
                if (quest.isSideQuest && !HasStartedQuestOnce(quest))
                {
                    return Quest.Status.Available;
                }

                if (quest.requirement.value > 0 && progress.value >= quest.requirement.value)
                {
                    return Quest.Status.CanComplete;
                }
                else if (quest.requirement.value == 0) // collect type quest
                {
                    return Quest.Status.Active | Quest.Status.CanComplete;
                }
                return Quest.Status.Active;
            }

            return Quest.Status.New;
        }

        /// <summary>
        /// Main quests are left untouched; only a side quest is marked inactive and announced.
        /// </summary>
        internal void Deactivate(Quest quest)
        {
            if (quest.isSideQuest)
            {
                SetSideQuestActive(quest, false);
                if (OnSideQuestDeactivated != null)
                {
                    OnSideQuestDeactivated(quest);
                }
            }            
        }

        /// <summary>
        /// A quest without an entry is ignored, and then no other side quest is deactivated either.
        /// Activating one side quest clears sideQuestActive on every other side quest. The keys are
        /// copied into a list first because assigning through the indexer while enumerating the
        /// Keys collection can invalidate the enumerator.
        /// </summary>
        private void SetSideQuestActive(Quest quest, bool active)
        {
            if (questProgress.ContainsKey(quest))
            {
                Quest.Progress progress = questProgress[quest];
                progress.sideQuestActive = active;
                questProgress[quest] = progress;

                // deactivate others
                if (active)
                {
                    List<Quest> sidequests = new List<Quest>(questProgress.Keys);
                    int count = sidequests.Count;
                    for(int i = 0; i < count; ++i)
                    {
                        Quest sq = sidequests[i];
                        if(sq.isSideQuest && sq != quest)
                        {
                            progress = questProgress[sq];
                            progress.sideQuestActive = false;
                            questProgress[sq] = progress;
                        }
                    }                    
                }
            }
        }

        private void SetQuestHasBeenStarted(Quest quest, bool hasBeenStarted)
        {
            if (questProgress.ContainsKey(quest))
            {
                Quest.Progress progress = questProgress[quest];
                progress.hasBeenStarted = hasBeenStarted;
                questProgress[quest] = progress;
            }
        }       

        /// <summary>
        /// Main quests, and side quests offered with activateSidequest false, get a new progress
        /// entry; an existing entry makes the call return at once, with no events. Starting a side
        /// quest skips creation and relies on the entry from an earlier offer; without one the two
        /// setters below do nothing. Example: ActivateSidequest creates the entry unstarted and
        /// inactive and raises OnSideQuestActivated; a later Activate marks it started and active,
        /// and UpdateProgress then makes it the current side quest.
        /// </summary>
        internal void Activate(Quest quest, bool activateSidequest = true)
        {
            if (!quest.isSideQuest || !activateSidequest) {

                if (questProgress.ContainsKey(quest))
                {
                    // already started
                    return;
                }

                // create state from scratch
                Quest.Progress progress = new Quest.Progress();
                progress.objective = quest.requirement.objective;

                // default the quest position to the player's position
                progress.startPosition = SelveNexGame.ATInstance.party.leader.transform.position;
                // Side quests begin unstarted, so UpdateObjective ignores their reports until they
                // are started.
                progress.hasBeenStarted = !quest.isSideQuest;
                questProgress.Add(quest, progress);

                // update the objective/quest map
                if (progress.objective != null && !m_objectiveQuestMap.ContainsKey(progress.objective))
                {
                    m_objectiveQuestMap.Add(progress.objective, quest);
                }

                Save();
            }

            // An offer raises only OnSideQuestActivated and no status change, so the quest does
            // not become current.
            if (quest.isSideQuest && !activateSidequest)
            {
                if (OnSideQuestActivated != null)
                {
                    OnSideQuestActivated(quest);
                }
            }
            else
            {
                if (quest.isSideQuest)
                {
                    SetSideQuestActive(quest, true);
                    SetQuestHasBeenStarted(quest, true);
                    if (OnSideQuestActivated != null)
                    {
                        OnSideQuestActivated(quest);
                    }
                }

                UpdateProgress(quest);
            }
        }

        /// <summary>
        /// Refreshes the serialized snapshot, then re-evaluates the status and raises the
        /// notifications.
        /// </summary>
        internal void UpdateProgress(Quest quest)
        {
            Save();

            QuestStatusChanged(quest);
        }

        private void QuestStatusChanged(Quest quest)
        {
            Quest.Status status = GetQuestStatus(quest);
            Quest.Status activeCheckFlags = Quest.Status.Active | Quest.Status.CanComplete;

            // True only when the status has no bits outside Active and CanComplete: Active,
            // CanComplete or both. New, Available and Completed take the else branch.
            if ((status & activeCheckFlags) == status)
            {
                // set current quest
                if (quest.isSideQuest)
                {
                    SetCurrentSideQuest(quest);
                }
                else
                {
                    SetCurrentQuest(quest);
                }
            }
            else
            {
                // unset current quest
                if (quest.isSideQuest)
                {
                    // This branch raises OnSideQuestCompleted and clears currentSideQuest without
                    // comparing it with the given quest.
                    if (OnSideQuestCompleted != null)
                    {
                        OnSideQuestCompleted(quest);
                    }
                    SetCurrentSideQuest(null);
                }
                else if (quest == currentQuest)
                {
                    // only inform after the first objective, to avoid notification spam during tutorial
                    if (OnQuestCompleted != null && quest.requirement.objective != null && currentQuest.requirement.value > 1)
                    {
                        // Example: a requirement value of 1 raises no OnQuestCompleted, a value of
                        // 3 does, and a quest without an objective never raises it.
                        OnQuestCompleted(quest);
                    }
                    SetCurrentQuest(null);
                }
            }

            // Runs for every status change, whether or not the current quest was touched.
            OnQuestStatusChangedInternal(quest);
        }

        /// <summary>
        /// Raises OnActiveQuestChanged even when the value is null or unchanged.
        /// </summary>
        internal void SetCurrentQuest(Quest quest)
        {
            currentQuest = quest;
            if (OnActiveQuestChanged != null)
            {
                OnActiveQuestChanged(currentQuest);
            }
        }

        internal void SetCurrentSideQuest(Quest quest)
        {
            currentSideQuest = quest;
            if (OnActiveQuestChanged != null)
            {
                OnActiveQuestChanged(currentSideQuest);
            }
        }

        /// <summary>
        /// Does nothing for a quest without a progress entry, so a quest never activated is not
        /// recorded as completed. The entry and objective mapping are removed and the id recorded
        /// first, so QuestStatusChanged sees Completed and unsets the quest as current; only then
        /// are rewards given and follow-ups activated, so the follow-up's own status change sets
        /// the new current quest. Saving on the player progress is disabled for the whole sequence
        /// and one Save is issued at the end.
        /// </summary>
        internal void Complete(Quest quest)
        {
            if (questProgress.ContainsKey(quest))
            {
                PlayerProgress playerProgress = SelveNexGame.ATInstance.playerProgress;
                playerProgress.DisableSave();

                if (questProgress[quest].objective != null)
                {
                    if (m_objectiveQuestMap.ContainsKey(questProgress[quest].objective))
                    {
                        m_objectiveQuestMap.Remove(questProgress[quest].objective);
                    }
                }
                questProgress.Remove(quest);

                // save completed state
                if (!m_completedQuests.Contains(quest.id))
                {
                    m_completedQuests.Add(quest.id);
                }

                // Do these after the stores have been updated, to avoid firing the new 'progress' while
                // in the previous state
                QuestStatusChanged(quest);

                // Apply the rewards directly rather than set into stores
                playerProgress.Reward( quest.rewards );

                if (quest.followUpQuest != null)
                {
                    quest.followUpQuest.Activate();
                }

                for(int i = 0; i < quest.followUpSideQuests.Count; ++i)
                {
                    // Follow-up side quests are only offered, not started.
                    quest.followUpSideQuests[i].ActivateSidequest();
                }

                playerProgress.EnableSave();
                playerProgress.Save( null );
            }
        }

        /// <summary>
        /// Clears both the progress entry and the completed id, so the quest reads as New and can
        /// be activated again; its objective mapping is not removed here.
        /// </summary>
        internal void Reset(Quest quest)
        {
            if (questProgress.ContainsKey(quest))
            {
                questProgress.Remove(quest);
            }

            if (m_completedQuests.Contains(quest.id))
            {
                m_completedQuests.Remove(quest.id);
            }

            // Do these after the stores have been updated, to avoid firing the new 'progress' while
            // in the previous state
            QuestStatusChanged(quest);
        }

        // Store the current state in the exposed store objects
        internal void Save()
        {
            if (questProgress != null)
            {
                // Rebuilt from scratch, so entries removed from questProgress leave the snapshot
                // only when Save runs again.
                m_activeQuests.Clear();

                foreach (var active in questProgress)
                {
                    m_activeQuests.Add(new QuestProgress(active.Key.id, active.Value));
                }
            }
        }

        // Load state from the exposed store objects
        internal void Load()
        {
            // Resolves each saved quest by id and each objective by its stored type. The objective
            // map is only cleared here and refilled by OnLevelStart. Two saved entries resolving
            // to the same quest would make Dictionary.Add throw.
            questProgress.Clear();
            m_objectiveQuestMap.Clear();

            QuestDatabase questDatabase = SelveNexGame.ATInstance.questDatabase;
            for (int i = 0; i < m_activeQuests.Count; ++i)
            {
                Quest quest = questDatabase.GetFromID(m_activeQuests[i].questID);
                Objective objective = questDatabase.GetObjectiveFromType(m_activeQuests[i].objective);

                questProgress.Add(quest, new Quest.Progress(objective, m_activeQuests[i].value, m_activeQuests[i].startPosition, m_activeQuests[i].hasBeenStarted, m_activeQuests[i].sideQuestActive));

            }

            // QuestObjective components waiting on this event run their condition checks now.
            if (OnQuestLogLoaded != null)
            {
                OnQuestLogLoaded();
            }
        }

        /// <summary>
        /// Refills the objective map with Add, so two saved quests sharing an objective would throw
        /// here. Each uncompleted main quest is assigned straight to currentQuest, so the last one
        /// in the list wins, and each uncompleted side quest raises OnSideQuestActivated whether or
        /// not it was started. currentSideQuest is not recomputed and keeps its existing value.
        /// </summary>
        internal void OnLevelStart()
        {
            // reconstruct the objective/quest map
            QuestDatabase questDatabase = SelveNexGame.ATInstance.questDatabase;

            m_objectiveQuestMap.Clear();
            for (int i = 0; i < m_activeQuests.Count; ++i)
            {
                Quest quest = questDatabase.GetFromID(m_activeQuests[i].questID);
                Objective objective = questDatabase.GetObjectiveFromType(m_activeQuests[i].objective);
                if (objective != null)
                {
                    m_objectiveQuestMap.Add(objective, quest);
                }

                // update current quest
                if (!HasCompletedQuest(quest) )
                {
                    if (quest.isSideQuest)
                    {
                        if (OnSideQuestActivated != null)
                        {
                            OnSideQuestActivated(quest);
                        }
                    }
                    else
                    {
                        // Note, not setting via the 'Set' function as don't need the event triggered
                        currentQuest = quest;
                    }
                }
            }

            // One OnActiveQuestChanged for the main quest, then the status notifications for both
            // current quests, skipping a null one.
            if (OnActiveQuestChanged != null && currentQuest != null)
            {
                OnActiveQuestChanged(currentQuest);
            }

            OnQuestStatusChangedInternal(currentQuest);
            OnQuestStatusChangedInternal(currentSideQuest);
    
        }

        /// <summary>
        /// Unknown objectives, quests without an entry and unstarted side quests are ignored. The
        /// value adds to the count: with a requirement of 5, progress 3 plus 2 gives 5 and calls
        /// Complete, while 3 plus 1 gives 4 and only updates. With a requirement of 0 any report,
        /// even 0, completes the quest.
        /// </summary>
        internal void UpdateObjective(Objective objective, int value)
        {
            if (m_objectiveQuestMap.ContainsKey(objective))
            {
                Quest quest = m_objectiveQuestMap[objective];
                if (questProgress.ContainsKey(quest))
                {
                    Quest.Progress progress = questProgress[quest];

                    // skip sidequests that are not started yet
                    if (quest.isSideQuest && !progress.hasBeenStarted)
                    {
                        return;
                    }

                    progress.Update(value);
                    // Written back before Complete or UpdateProgress so both read the new count.
                    questProgress[quest] = progress;

                    if (progress.value >= quest.requirement.value)
                    {
                        Complete(quest);
                    }
                    else
                    {
                        UpdateProgress(quest);
                    }
                }
            }
        }

        public bool IsCurrentSidequestActive(Quest sidequest)
        {
            // Compares ids, so another asset with the same id also matches.
            return (currentSideQuest != null && currentSideQuest.id == sidequest.id);
        }

        /// <summary>
        /// Clears all state without raising any event; listeners and per-quest handlers stay
        /// registered.
        /// </summary>
        internal void ResetQuestLog()
        {
            m_completedQuests.Clear();
            questProgress.Clear();
            m_activeQuests.Clear();
            m_objectiveQuestMap.Clear();
            currentQuest = null;
            currentSideQuest = null;
        }

        /// <summary>
        /// Clears only OnActiveQuestChanged, OnQuestStatusChanged, OnSideQuestActivated and the
        /// per-quest handlers; the other events keep their subscribers.
        /// </summary>
        public void RemoveQuestLogDelegates()
        {
            OnActiveQuestChanged = null;
            OnQuestStatusChanged = null;
            OnSideQuestActivated = null;
            if(m_hashedCallbacks != null)
            {
                m_hashedCallbacks.Clear();
            }
        }
    }
}
