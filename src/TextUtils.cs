/*
 * Looks up localized strings and sprites for the current language. Each Translate extension sends
 * the id to GetText, which picks a Google2u table by LocalizationType, reads the column named by
 * CurrentLanguage, and swaps every [[tag]] for the sprite text of the button bound to that input
 * action. If the id is empty or no row is found, the id itself comes back. Some overloads then
 * fill "{n}" placeholders. TimeToString caches its format string per language.
 */
using Google2u;
using UnityEngine;

namespace Sellaren
{
    public static class TextUtils
    {
        /// <summary>
        /// Column key passed to GetStringData; if it is set to null, the lookups call InitLanguage
        /// before reading it.
        /// </summary>
        public static string CurrentLanguage = "en";

        private const string m_actionTagStart = "[[";
        private const string m_actionTagEnd = "]]";

        public static void SetLanguage(string lang)
        {
            CurrentLanguage = lang;
        }

        public static void InitLanguage()
        {
            switch (Application.systemLanguage)
            {
                // Default shares the English case, so any unlisted system language gets "en".
                default:
                case SystemLanguage.English: SetLanguage("en"); break;
                case SystemLanguage.French: SetLanguage("fr"); break;
                case SystemLanguage.Spanish: SetLanguage("es"); break;
                case SystemLanguage.Italian: SetLanguage("it"); break;
                case SystemLanguage.German: SetLanguage("de"); break;
            }
        }

        private static string GetText(string id, LocalizationType type)
        {
            if (!string.IsNullOrEmpty(id))
            {
                IGoogle2uRow row = null;
                // A LocalizationType with no case here leaves row null, so the id is returned
                // unchanged.
                switch (type)
                {
                    case LocalizationType.Generic:
                        row = LocalizationData.Instance.GetSafeRow(id);
                        break;
                    case LocalizationType.Combat:
                        row = Combat.Instance.GetSafeRow(id);
                        break;
                    case LocalizationType.Items:
                        row = Items.Instance.GetSafeRow(id);
                        break;
                    case LocalizationType.Quests:
                        row = Quests.Instance.GetSafeRow(id);
                        break;
                    case LocalizationType.Cutscenes:
                        row = Cutscenes.Instance.GetSafeRow(id);
                        break;
                }

                if (row != null)
                {
                    if (CurrentLanguage == null)
                    {
                        InitLanguage();
                    }
                    var actionString = row.GetStringData(CurrentLanguage);
                    return ParseEmbeddedActionTags(actionString);
                }
            }
            return id;
        }

        private static string ParseEmbeddedActionTags(string s)
        {
            // Takes the first "[[" and the first "]]" in the whole string and replaces every copy
            // of that tag, then rescans. A stray "]]" earlier in the string therefore stops
            // parsing with an error and returns the text as it is.
            int tagStart = s.IndexOf(m_actionTagStart);
            while (tagStart >= 0)
            {
                int tagEnd = s.IndexOf(m_actionTagEnd);
                if (tagEnd < 0)
                {
                    Debug.LogError(@""""+s+@""" - Error in localized string construction: button tag opened but not closed.");
                    return s;
                }
                if (tagEnd < tagStart)
                {
                    Debug.LogError(@""""+s+@""" - Error in localized string construction: button tag closed before being opened.");
                    return s;
                }
                string tag = s.Substring(tagStart, (tagEnd + m_actionTagEnd.Length) - tagStart);

                s = s.Replace(tag, GetEmbeddedButtonString(tag));
                tagStart = s.IndexOf(m_actionTagStart);
            }
            return s;
        }

        private static string GetEmbeddedButtonString(string actionTag)
        {
            // The length argument is the index of "]]" minus 2. This is right only because the tag
            // starts at index 0: for "[[JUMP]]" the start is 2, the length is 6 - 2 = 4, and the
            // result is "JUMP".
            string tag = actionTag.Substring(actionTag.IndexOf(m_actionTagStart) + m_actionTagStart.Length, actionTag.IndexOf(m_actionTagEnd) - m_actionTagEnd.Length);
            var inputManager = Game.Instance.inputManager;
            var inputActionsDB = inputManager.inputActionsDB;
            var buttonsDB = inputManager.buttonsDB;
            var action = inputActionsDB.GetActionByTag(tag);
            // An unknown action tag is replaced by an empty string and removed from the text.
            if (action == null) return string.Empty;
            var buttonInfo = buttonsDB.GetButtonInfo(action.buttonId);
            return buttonsDB.GetButtonSpriteText(buttonInfo);
        }
        public static string Translate(this string id, LocalizationType type)
        {
            var text = GetText(id, type);
            // Empty localized text falls back to the raw id.
            return string.IsNullOrEmpty(text) ? id : text;
        }

        public static string Translate(this string id, LocalizationType type, string[] stringArray)
        {
            var text = GetText(id, type);
            // Each array element fills the first "{n}" still left. For example, "{n} of {n}" with
            // ["3","5"] gives "3 of 5". Leftover placeholders stay, and extra elements are
            // ignored.
            for (int i = 0; i < stringArray.Length; i++)
            {
                int indexOf = text.IndexOf("{n}");
                if (indexOf >= 0)
                {
                    string text2 = text.Substring(0, indexOf);
                    // Skips the three characters of "{n}".
                    string text3 = text.Substring(indexOf + 3, text.Length - indexOf - 3);
                    text = text2 + stringArray[i] + text3;
                }
            }
            return string.IsNullOrEmpty(text) ? id : text;
        }

        public static string Translate(this string id, LocalizationType type, int n)
        {
            var text = GetText(id, type);
            // Every "{n}" gets the same number.
            text = text.Replace("{n}", n.ToString());
            return string.IsNullOrEmpty(text) ? id : text;
        }

        public static string Translate(this string id, LocalizationType type, int[] n)
        {
            var text = GetText(id, type);
            for (int i = 0; i < n.Length; i++)
            {
                int indexOf = text.IndexOf("{n}");
                if (indexOf >= 0)
                {
                    string text2 = text.Substring(0, indexOf);
                    string text3 = text.Substring(indexOf + 3, text.Length - indexOf - 3);
                    text = text2 + n[i] + text3;
                }
            }
            return string.IsNullOrEmpty(text) ? id : text;
        }

        public static Sprite TranslateImage(this string id)
        {
            if (CurrentLanguage == null)
            {
                InitLanguage();
            }
            string currLangStr = CurrentLanguage.ToUpper();
            // For id "Title" in "fr", the path is "FE/Text/FR/Title_FR" under a Resources folder.
            string path = "FE/Text/" + currLangStr + "/" + id + "_" + currLangStr;
            var img = Resources.Load<Sprite>(path);
            return img;
        }

        /// <summary>
        /// Holds the translated ID_TIME_DATA format and the language it was fetched for, so it is
        /// looked up again only after CurrentLanguage changes.
        /// </summary>
        private static string m_timeStr = string.Empty;
        private static string m_timeStrLoc = string.Empty;

        public static string TimeToString(this int time, bool withLettrs = true)
        {
            // Splits a count into sixty-based parts. For example, 125 gives 2 and 5.
            int minuts = time / 60;
            int seconds = time % 60;


            if (CurrentLanguage == null)
            {
                InitLanguage();
            }
            if (m_timeStrLoc != CurrentLanguage)
            {
                m_timeStrLoc = CurrentLanguage;
                m_timeStr = "ID_TIME_DATA".Translate(LocalizationType.Generic);
            }
            
            if (withLettrs)
            {
                // The format receives the minutes as {0} and the seconds padded to two digits as
                // {1}, so 125 gives 2 and "05". The minutes are not padded here.
                return string.Format(m_timeStr, minuts, seconds <= 9 ? "0" + seconds : seconds.ToString());
            }
            else
            {
                // Pads both parts to two digits, so 125 gives "02 : 05". Values of 100 or more
                // keep their full width.
                return (minuts > 9 ? minuts.ToString() : "0" + minuts) + " : " + (seconds > 9 ? seconds.ToString() : "0" + seconds);
            }
        }
    }
}
