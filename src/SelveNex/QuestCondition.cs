using System;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// Holds while the quest's status in the quest log has any of the chosen flags.
    /// </summary>
    [Serializable]
    public class QuestCondition
    {
        public Quest quest;
        [EnumFlags]
        public Quest.Status status = Quest.Status.Active;

        public bool IsValid()
        {
            Quest.Status current = SelveNexGame.ATInstance.playerProgress.questLog.GetQuestStatus(quest);
            return (current & status) != 0;
        }
    }
}
