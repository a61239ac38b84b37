/*
 * An asset holding quests and objectives, with linear lookups by quest id or by objective nameID
 * that return the first match, or null when none matches.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Sellaren.SelveNex
{
    public class QuestDatabase : ScriptableObject
    {
        public List<Quest> questList;
        public List<Objective> questObjectives;

        public Quest GetFromID(string id)
        {
            for (int i = 0, count = questList.Count; i < count; i++)
            {
                if (questList[i].id == id)
                {
                    return questList[i];
                }
            }
            return null;
        }

        public Objective GetObjectiveFromType(string objectiveType)
        {
            // objectiveType is compared against each objective's nameID by exact string equality,
            // so differences in case do not match.
            for (int i = 0, count = questObjectives.Count; i < count; i++)
            {
                if (questObjectives[i].nameID == objectiveType)
                {
                    return questObjectives[i];
                }
            }
            return null;
        }
    }
}
