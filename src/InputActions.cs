/*
 * Defines serializable input data and a Unity asset that holds an ordered list of input actions,
 * looked up by tag or by list position. A tag with no match, or an index at or past the end of the
 * list, logs an error and returns null instead of throwing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

namespace Sellaren
{
    [System.Serializable]
    public struct InputActionTagIndex
    {
        public int value;
        /// <summary>
        /// Lets the struct be used wherever an int is expected and yields its stored value
        /// unchanged, so an instance holding 3 converts to 3.
        /// </summary>
        public static implicit operator int(InputActionTagIndex id) { return id.value; }
    }

    [System.Serializable]
    public class InputAction
    {
        public string actionTag;
        public string actionNameId;
        public ButtonId buttonId;
    }

    [System.Serializable]
    public class InputProfile
    {
        public InputProfileType profileType;
        public List<PlatformButtonEntry> buttons;
    }

    [System.Serializable]
    [CreateAssetMenu(menuName = "Sellaren/Input/Input Actions Database")]
    public class InputActionsDatabase : ScriptableObject
    {
        [SerializeField] private List<InputAction> actions;

        public InputAction GetActionByTag(string actionTag)
        {
            // FindIndex returns the first match with exact string equality, so if two actions
            // share a tag, the earlier list entry wins.
            int actionIndex = actions.FindIndex((x) => x.actionTag == actionTag);
            if (actionIndex < 0)
            {
                Debug.LogError("Action with tag " + actionTag + " not defined in InputActionsDatabase.");
                return null;
            }
            return actions[actionIndex];
        }

        public InputAction GetActionByIndex(int actionIndex)
        {
            if (actionIndex >= actions.Count)
            {
                Debug.LogError("Action with index " + actionIndex + " not defined in InputActionsDatabase.");
                return null;
            }
            return actions[actionIndex];
        }

        /// <summary>
        /// Gets names of all actions in the database.
        /// </summary>
        /// <returns>List of action tags.</returns>
        public List<string> GetActionTags()
        {
            // Builds a new list in database order, so position i here matches the action returned
            // by GetActionByIndex(i).
            List<string> actionTags = new List<string>();
            for (int i = 0; i < actions.Count; i++)
            {
                actionTags.Add(actions[i].actionTag);
            }
            return actionTags;
        }
    }
}
