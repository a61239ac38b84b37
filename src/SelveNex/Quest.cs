using UnityEngine;
using System;

namespace Sellaren.SelveNex {
    [Serializable]
    public class QuestTask : ScriptableObject
    {
        /// <summary>
        /// Set outside the inspector; Complete needs it to be non-null.
        /// </summary>
        [HideInInspector]
        public Quest parentQuest;   //very questionable solution
        public string key;
        public string description;

        public void Complete()
        {
            Debug.Log( "completed? parent quest: " + parentQuest.name );
            // Completes the whole parent quest, not only this task.
            SelveNexGame.ATInstance.playerProgress.questLog.Complete(parentQuest);
        }
    };

    [Serializable]
    public class TalkToNPC : QuestTask
    {
        [AcceptedClasses(typeof(ATAIPawn))]
		public GUID npc;
    }
}

namespace Sellaren.SelveNex {
    using System.Collections.Generic;

    /// <summary>
    /// A quest asset: its texts, the objective count it needs, its rewards and the quests that
    /// follow it. Its state is kept in the player's QuestLog.
    /// </summary>
    [Serializable]
    [CreateAssetMenu(menuName="SelveNex/Quest")]
    public class Quest : ScriptableObject
    {
        [Flags]
        public enum Status
        {
            New = 1 << 0,
            Available = 1 << 1,
            Active = 1 << 2,
            CanComplete = 1 << 3,
            Completed = 1 << 4
        }

        [Serializable]
        public struct Requirement
        {
            public Objective objective;
            /// <summary>
            /// Objective count that completes the quest; 0 for a quest that is completed by an
            /// event.
            /// </summary>
            public int value;
        }

        public struct Progress
        {
            public Objective objective;
            public int value;
            public Vector3 startPosition;
            public bool hasBeenStarted;
            public bool sideQuestActive;

            public Progress(Objective objective, int value, Vector3 startPosition, bool hasBeenStarted, bool sideQuestActive)
            {
                this.objective = objective;
                this.value = value;
                this.startPosition = startPosition;
                this.hasBeenStarted = hasBeenStarted;
                this.sideQuestActive = sideQuestActive;
            }

            /// <summary>
            /// Adds to the count, so 2 then 3 make 5.
            /// </summary>
            public void Update(int value)
            {
                this.value += value;
            }
        }

        public string id;
        [Tooltip("Localized ID")]
        public string title;
        [Tooltip("Localized ID")]
        public string description;
        public Sprite image;
        public bool isSideQuest;
        public Requirement requirement;
        public Reward[] rewards = new Reward[0];
        public Quest followUpQuest;
        public List<Quest> followUpSideQuests = new List<Quest>();

        /// <summary>
        /// A completed quest cannot be given again.
        /// </summary>
        public bool CanActivate()
        {
            return !SelveNexGame.ATInstance.playerProgress.questLog.HasCompletedQuest(this);
        }

        public void Activate()
        {
            SelveNexGame.ATInstance.playerProgress.questLog.Activate(this);
        }

        /// <summary>
        /// Offers the side quest without starting it.
        /// </summary>
        public void ActivateSidequest()
        {
            SelveNexGame.ATInstance.playerProgress.questLog.Activate(this, false);
        }

        public void Complete()
        {
            SelveNexGame.ATInstance.playerProgress.questLog.Complete(this);
        }
    }
}
