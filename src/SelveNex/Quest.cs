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
