/*
 * Turns the rows of a spreadsheet-backed interrogation table into conversations and hands them out
 * as lists of dialog nodes. Load keeps only the rows for one conversation ID and sorts them into
 * out-of-turn, tiered and end rows. Each loader then fills Conversation and ConversationPage
 * objects, turning sheet strings into enums through the lookup dictionaries. GetDialog picks
 * conversations by line type for the current tier, cycling through each type's list with a
 * per-type cursor that wraps back to the first conversation when it runs out. The cursors, the
 * tier index and the current NPC conversation are shared state, so Load must run before GetDialog,
 * SetNextTier, SetCurrentTier or GetExpectedAnswer.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using RogoDigital.Lipsync;

namespace Sellaren.SelveNex
{
    public class InterrogationDialog : ScriptableObject
    {
        /// <summary>
        /// Number of names in InterrogationLineType, cached in a static field and shared by all
        /// instances; -1 means it has not been counted yet, and the first InterrogationTier
        /// constructor fills it.
        /// </summary>
        private static int m_interrogationLineTypeCount = -1;

        /// <summary>
        /// Holds one tier's conversations as a list of lists: the outer list has one entry per
        /// line-type name and is indexed by the line type cast to int, and each inner list holds
        /// that type's conversations in line order.
        /// </summary>
        public class InterrogationTier
        {
            public int tier;
            public List<List<Conversation>> conversations;

            public InterrogationTier()
            {
                // The names are counted only once. The list count follows the enum names, so
                // lookups by (int)lineType rely on the values running from zero without gaps.
                if(m_interrogationLineTypeCount < 0)
                {
                    m_interrogationLineTypeCount = System.Enum.GetNames(typeof(InterrogationLineType)).Length;
                }

                conversations = new List<List<Conversation>>(m_interrogationLineTypeCount);

                // Every line type gets an empty list up front, so the loaders and GetDialog can
                // index any type directly without checking for a missing entry.
                for(int i = 0; i < m_interrogationLineTypeCount; i++)
                {
                    conversations.Add(new List<Conversation>());
                }
            }
        }

        /// <summary>
        /// A conversation is a sequence of pages. line is the zero-based line number from the
        /// sheet, and correctAnswer only matters for NPCLine conversations.
        /// </summary>
        public class Conversation
        {
            public InterrogationLineType type;
            public InterrogationAnswer correctAnswer;
            /// <summary>
            /// Pages are indexed by the sheet's page number minus one; the loaders fill any gaps in
            /// the numbering with blank pages.
            /// </summary>
            public List<ConversationPage> pages;
            public int line;

            public Conversation()
            {
                pages = new List<ConversationPage>();
            }
        }

        /// <summary>
        /// One spoken line. Initialize copies the plain columns from a sheet row, and the loaders
        /// then set lipSyncData and the enum fields from the dictionary lookups.
        /// </summary>
        public class ConversationPage
        {
            public string actorName;
            public string text;
            public string fabricID;
            public float startDelay;
            public float endDelay;
            
            /// <summary>
            /// The loaders load this from Resources only when the row has a non-empty AudioID;
            /// otherwise it stays null.
            /// </summary>
            public LipSyncData lipSyncData;
            public int specialCamera;
            public int specialLightsetup;
            public InterrogationActor speaker;
            public InterrogationEmotion emotion;
            public InterrogationEmotion animEmotion;
            public InterrogationActor speakingToward;

            /// <summary>
            /// Overwrites the page's fields with this row's values, so if two rows land on the same
            /// page the later row wins. text takes the row's id column.
            /// </summary>
            public void Initialize(Google2u.InterrogationTextRow row)
            {
                actorName = row.Character;
                text = row.id;
                fabricID = row.AudioID;
                startDelay = row.StartDelay;
                endDelay = row.EndDelay;
                specialCamera = row.Special_Camera;
                specialLightsetup = row.Special_Light_Pos;
            }
        }

        /// <summary>
        /// Maps the sheet's Type strings for tiered rows to line types. LoadConversations skips a
        /// row whose Type is not a key here, and logs nothing.
        /// </summary>
        private Dictionary<string, InterrogationLineType> m_lineTypeDict = new Dictionary<string, InterrogationLineType>
        {
            { "GoodCopFinn", InterrogationLineType.GoodCopFinn },
            { "GoodCopJake", InterrogationLineType.GoodCopJake },
            { "BadCopFinn", InterrogationLineType.BadCopFinn },
            { "BadCopJake", InterrogationLineType.BadCopJake },
            { "RepeatFinn", InterrogationLineType.RepeatFinn },
            { "RepeatJake", InterrogationLineType.RepeatJake },
            { "HintFinn", InterrogationLineType.HintFinn },
            { "HintJake", InterrogationLineType.HintJake },
            { "WrongReply", InterrogationLineType.WrongReply },
            { "CorrectReply", InterrogationLineType.CorrectReply },
            { "NPCLine", InterrogationLineType.NPCLine },
            { "Fail", InterrogationLineType.Fail },
            { "Pass", InterrogationLineType.Pass },
        };

        /// <summary>
        /// Maps Character and Speaking_Toward cells to actors. Keys are compared case-sensitively
        /// and must match the sheet exactly, so "Ice King", with its space, maps to Ice_King.
        /// </summary>
        private Dictionary<string, InterrogationActor> m_actorDict = new Dictionary<string, InterrogationActor>
        {
            { "Finn", InterrogationActor.Finn },
            { "Jake", InterrogationActor.Jake },
            { "NPC", InterrogationActor.NPC },
            { "Ice King", InterrogationActor.Ice_King },
            { "ColonelCandycorn", InterrogationActor.ColonelCandycorn },
            { "PeppermintButler", InterrogationActor.PeppermintButler },
            { "CinnamonBun", InterrogationActor.CinnamonBun },
            { "Todd", InterrogationActor.Todd },
            { "BMO", InterrogationActor.BMO },
            { "Marceline", InterrogationActor.Marceline },
            { "Other", InterrogationActor.Other },
            { "LastSpoken", InterrogationActor.LastSpoken },
            { "None", InterrogationActor.None },
        };

        /// <summary>
        /// Maps the CorrectAnswer column. An empty cell is never looked up, so the conversation
        /// keeps whatever answer it already had.
        /// </summary>
        private Dictionary<string, InterrogationAnswer> m_answerDict = new Dictionary<string, InterrogationAnswer>
        {
            { "GoodCop", InterrogationAnswer.GoodCop },
            { "BadCop", InterrogationAnswer.BadCop },
            { "None", InterrogationAnswer.None },
        };

        /// <summary>
        /// Maps Emotion and Anim_Emotion cells. The empty-string key makes a blank cell resolve to
        /// None instead of logging an error.
        /// </summary>
        private Dictionary<string, InterrogationEmotion> m_emotionDict = new Dictionary<string, InterrogationEmotion>
        {
            { "Sad", InterrogationEmotion.Sad },
            { "Confused", InterrogationEmotion.Confused },
            { "Happy", InterrogationEmotion.Happy },
            { "Angry", InterrogationEmotion.Angry },
            { "Intro", InterrogationEmotion.Intro },
            { "Surprised", InterrogationEmotion.Surprised },
            { "Winning", InterrogationEmotion.Winning },
            { "Lossing", InterrogationEmotion.Lossing },
            { "Aggressive", InterrogationEmotion.Aggressive },
            { "Daydream", InterrogationEmotion.Daydream },
            { "Fart", InterrogationEmotion.Fart },
            { "Sleeping", InterrogationEmotion.Sleeping },
            { string.Empty, InterrogationEmotion.None },
        };

        private Google2u.InterrogationText m_interrogationText;
        /// <summary>
        /// Tiers are indexed by the sheet's Tier minus one. LoadConversations builds this list and
        /// fills any skipped tier numbers with empty tiers.
        /// </summary>
        private List<InterrogationTier> m_interrogationTiers;
        /// <summary>
        /// LoadEnd sets this to the last Pass group it sees, and m_failConversation to the last
        /// Fail group; GetEndDialog chooses between the two.
        /// </summary>
        private Conversation m_succeedConversation;
        private Conversation m_failConversation;

        /// <summary>
        /// Out-of-turn conversations for each speaker, in sheet order and not tied to any tier.
        /// GetDialog cycles through them for RepeatFinn, RepeatJake and RepeatNPC.
        /// </summary>
        private List<Conversation> m_outOfTurnFinn = new List<Conversation>();
        private List<Conversation> m_outOfTurnJake = new List<Conversation>();
        private List<Conversation> m_outOfTurnNPC = new List<Conversation>();

        /// <summary>
        /// Zero-based index into m_interrogationTiers. SetNextTier and SetCurrentTier change it,
        /// and so does GetDialog when asked to advance.
        /// </summary>
        private int m_currentTier;
        /// <summary>
        /// The NPC question handed out most recently, read by GetExpectedAnswer and
        /// GetNextPageAndSelectItAsCurrent.
        /// </summary>
        private Conversation m_currentConversation;
        private int m_currentPage;

        /// <summary>
        /// Per-line-type cursor into that type's conversation list, indexed by the line type cast
        /// to int. It is zeroed whenever the tier changes.
        /// </summary>
        private int[] m_lineTypeCount;

        /// <summary>
        /// Resource folder for lip-sync assets. Load appends the conversation ID, so ID 3 gives
        /// "LipSync/Interrogation3".
        /// </summary>
        private string m_lipSyncPath = "LipSync/Interrogation";

        /// <summary>
        /// Moves to the next tier and zeroes every cursor, so the new tier starts from the first
        /// conversation of each type. It needs m_lineTypeCount, which only exists after Load.
        /// </summary>
        public void SetNextTier()
        {
            m_currentTier++;
            for (int i = 0; i < m_lineTypeCount.Length; i++)
            {
                m_lineTypeCount[i] = 0;
            }
        }

        /// <summary>
        /// Builds one turn's dialog in a fixed order: the player's line, then the NPC's reaction,
        /// then, if asked, the next NPC question. Passing None skips either of the first two parts.
        /// The tier advances after the reaction but before the question, so the reaction comes from
        /// the old tier and the question from the new one. Each page becomes a new
        /// InterrogationNode holding a fresh DialogNode instance, and a new list is returned on
        /// every call.
        /// </summary>
        public List<InterrogationNode> GetDialog(InterrogationLineType playerText, InterrogationLineType npcReaction, bool shouldAskAnotherQuestion, bool shouldAdvanceTier)
        {
            List<InterrogationNode> currentDialog = new List<InterrogationNode>();

            if (playerText != InterrogationLineType.None)
            {
                Conversation conversation;
                // Repeat lines ignore the tier and draw from the out-of-turn lists, but they still
                // use the shared per-type cursor.
                if (playerText == InterrogationLineType.RepeatFinn)
                {
                    // Wraps the cursor: with two out-of-turn Finn conversations and the cursor at
                    // 2, it resets to 0 and the first one plays again.
                    if(m_outOfTurnFinn.Count <= m_lineTypeCount[(int) playerText])
                    {
                        m_lineTypeCount[(int)playerText] = 0;
                    }

                    conversation = m_outOfTurnFinn[m_lineTypeCount[(int)playerText]];
                }
                else if(playerText == InterrogationLineType.RepeatJake)
                {
                    if (m_outOfTurnJake.Count <= m_lineTypeCount[(int)playerText])
                    {
                        m_lineTypeCount[(int)playerText] = 0;
                    }
                    conversation = m_outOfTurnJake[m_lineTypeCount[(int)playerText]];
                }
                else
                {
                    // The same wrap for tiered lines, measured against the current tier's list for
                    // this line type.
                    if (m_interrogationTiers[m_currentTier].conversations[(int)playerText].Count <= m_lineTypeCount[(int)playerText])
                    {
                        m_lineTypeCount[(int)playerText] = 0;
                    }

                    conversation = m_interrogationTiers[m_currentTier].conversations[(int)playerText][m_lineTypeCount[(int)playerText]];
                }

                int pageCount = conversation.pages.Count;
                for (int j = 0; j < pageCount; j++)
                {
                    InterrogationNode interrogationNode = new InterrogationNode();
                    interrogationNode.dialog = ScriptableObject.CreateInstance<DialogNode>();
                    DialogNode dialogNode = interrogationNode.dialog;
                    ConversationPage page = conversation.pages[j];

                    // The node is added before it is filled; the list holds a reference to it, so
                    // the assignments below still show in the returned list.
                    currentDialog.Add(interrogationNode);

                    // The speaker is looked up again from the page's actor name. On a miss,
                    // TryGetValue leaves the enum's default value and only an error is logged.
                    if (!m_actorDict.TryGetValue(page.actorName, out dialogNode.speaker))
                    {
                        Debug.LogError("Could not convert: " + page.actorName + " to enum");
                    }

                    dialogNode.Initialize(page);

                    interrogationNode.emotion = page.emotion;
                }

                // The cursor advances after use, so the next request of this type takes the
                // following conversation.
                m_lineTypeCount[(int)playerText]++;
            }

            if (npcReaction != InterrogationLineType.None)
            {
                // RepeatNPC reactions come from the out-of-turn NPC list instead of the tier.
                if (npcReaction == InterrogationLineType.RepeatNPC)
                {
                    if (m_outOfTurnNPC.Count <= m_lineTypeCount[(int)npcReaction])
                    {
                        m_lineTypeCount[(int)npcReaction] = 0;
                    }

                    Conversation conversation = m_outOfTurnNPC[m_lineTypeCount[(int)npcReaction]];
                    int pageCount = conversation.pages.Count;

                    for (int j = 0; j < pageCount; j++)
                    {
                        InterrogationNode interrogationNode = new InterrogationNode();
                        interrogationNode.dialog = ScriptableObject.CreateInstance<DialogNode>();
                        DialogNode dialogNode = interrogationNode.dialog;
                        ConversationPage page = conversation.pages[j];

                        currentDialog.Add(interrogationNode);

                        if (!m_actorDict.TryGetValue(page.actorName, out dialogNode.speaker))
                        {
                            Debug.LogError("Could not convert: " + page.actorName + " to enum");
                        }

                        dialogNode.Initialize(page);

                        interrogationNode.emotion = page.emotion;
                    }
                }
                else
                {
                    // Any other reaction type is taken from the current tier, with the same
                    // wrap-around as above.
                    if (m_interrogationTiers[m_currentTier].conversations[(int)npcReaction].Count <= m_lineTypeCount[(int)npcReaction])
                    {
                        m_lineTypeCount[(int)npcReaction] = 0;
                    }

                    Conversation conversation = m_interrogationTiers[m_currentTier].conversations[(int)npcReaction][m_lineTypeCount[(int)npcReaction]];
                    int pageCount = conversation.pages.Count;

                    for (int j = 0; j < pageCount; j++)
                    {
                        InterrogationNode interrogationNode = new InterrogationNode();
                        interrogationNode.dialog = ScriptableObject.CreateInstance<DialogNode>();
                        DialogNode dialogNode = interrogationNode.dialog;
                        ConversationPage page = conversation.pages[j];

                        currentDialog.Add(interrogationNode);

                        if (!m_actorDict.TryGetValue(page.actorName, out dialogNode.speaker))
                        {
                            Debug.LogError("Could not convert: " + page.actorName + " to enum");
                        }

                        dialogNode.Initialize(page);

                        dialogNode.name = page.actorName;
                        interrogationNode.emotion = page.emotion;
                    }
                }

                // Counted once per reaction, whichever branch chose it.
                m_lineTypeCount[(int)npcReaction]++;
            }

            // Advancing here also zeroes all cursors, so the question comes from the start of the
            // new tier's NPCLine list.
            if (shouldAdvanceTier)
            {
                SetNextTier();
            }

            if (shouldAskAnotherQuestion)
            {
                // Wraps the NPCLine cursor the same way as the other line types.
                if (m_interrogationTiers[m_currentTier].conversations[(int)InterrogationLineType.NPCLine].Count <= m_lineTypeCount[(int)InterrogationLineType.NPCLine])
                {
                    m_lineTypeCount[(int)InterrogationLineType.NPCLine] = 0;
                }

                Conversation conversation = m_interrogationTiers[m_currentTier].conversations[(int)InterrogationLineType.NPCLine][m_lineTypeCount[(int)InterrogationLineType.NPCLine]];
                int pageCount = conversation.pages.Count;

                for (int j = 0; j < pageCount; j++)
                {
                    InterrogationNode interrogationNode = new InterrogationNode();
                    interrogationNode.dialog = ScriptableObject.CreateInstance<DialogNode>();
                    DialogNode dialogNode = interrogationNode.dialog;
                    ConversationPage page = conversation.pages[j];

                    currentDialog.Add(interrogationNode);

                    if (!m_actorDict.TryGetValue(page.actorName, out dialogNode.speaker))
                    {
                        Debug.LogError("Could not convert: " + page.actorName + " to enum");
                    }

                    dialogNode.Initialize(page);
                    dialogNode.name = page.actorName;
                    interrogationNode.emotion = page.emotion;
                }

                // Records the question for GetExpectedAnswer and resets paging to the first page
                // for GetNextPageAndSelectItAsCurrent.
                m_currentConversation = conversation;
                m_currentPage = 0;
                m_lineTypeCount[(int)InterrogationLineType.NPCLine]++;
            }

            return currentDialog;
        }

        /// <summary>
        /// Builds nodes for the closing conversation LoadEnd stored: the Pass group when the player
        /// won, the Fail group otherwise. It leaves the cursors and the tier unchanged.
        /// </summary>
        public List<InterrogationNode> GetEndDialog(bool hasPlayerWon)
        {
            List<InterrogationNode> currentDialog = new List<InterrogationNode>();
            Conversation conversation = hasPlayerWon ? m_succeedConversation : m_failConversation;

            int pageCount = conversation.pages.Count;

            for (int j = 0; j < pageCount; j++)
            {
                InterrogationNode interrogationNode = new InterrogationNode();
                interrogationNode.dialog = ScriptableObject.CreateInstance<DialogNode>();
                DialogNode dialogNode = interrogationNode.dialog;
                ConversationPage page = conversation.pages[j];

                currentDialog.Add(interrogationNode);

                if (!m_actorDict.TryGetValue(page.actorName, out dialogNode.speaker))
                {
                    Debug.LogError("Could not convert: " + page.actorName + " to enum");
                }

                dialogNode.Initialize(page);
                dialogNode.name = page.actorName;
                interrogationNode.emotion = page.emotion;
            }

            return currentDialog;
        }

        /// <summary>
        /// Returns the correct answer of the question GetDialog chose most recently, or, right
        /// after Load, of the current tier's first NPCLine conversation.
        /// </summary>
        public InterrogationAnswer GetExpectedAnswer()
        {
            return m_currentConversation.correctAnswer;
        }

        /// <summary>
        /// Jumps to a zero-based tier index and zeroes every cursor, as SetNextTier does.
        /// </summary>
        public void SetCurrentTier(int tier)
        {
            m_currentTier = tier;
            for (int i = 0; i < m_lineTypeCount.Length; i++)
            {
                m_lineTypeCount[i] = 0;
            }
        }

        /// <summary>
        /// The page index is incremented before the read, and GetDialog resets it with each new
        /// question. An empty string means the current conversation has no more pages.
        /// </summary>
        public string GetNextPageAndSelectItAsCurrent()
        {
            // After a new question, a three-page conversation returns page 1, then page 2, then an
            // empty string on every later call.
            m_currentPage ++;
            if (m_currentConversation.pages.Count > m_currentPage)
            {
                return m_currentConversation.pages[m_currentPage].text;
            }
            else
            {
                return string.Empty;
            }

        }

        /// <summary>
        /// Reads the shared sheet singleton and keeps only the rows whose ConversationID equals id.
        /// A positive Tier marks a tiered row whatever its Type. A row with Tier 0 or below goes to
        /// the end set if its Type is Fail or Pass, to the out-of-turn set if its Type starts with
        /// OutOfTurn, and is dropped otherwise. Row order is kept within each set, and the
        /// page-grouping loaders depend on it.
        /// </summary>
        public void Load(int id)
        {
            m_interrogationText = Google2u.InterrogationText.Instance;
            m_interrogationTiers = new List<InterrogationTier>();

            m_lipSyncPath += id.ToString();

            List<Google2u.InterrogationTextRow> outOfTurnRows = new List<Google2u.InterrogationTextRow>();
            List<Google2u.InterrogationTextRow> conversationRows = new List<Google2u.InterrogationTextRow>();
            List<Google2u.InterrogationTextRow> endConversationRows = new List<Google2u.InterrogationTextRow>();

            int count = Google2u.InterrogationText.Instance.Rows.Count;
            for (int i = 0; i < count; i++)
            {
                Google2u.InterrogationTextRow row = m_interrogationText.Rows[i];

                if (id == row.ConversationID)
                {
                    if(row.Tier > 0)
                    {
                        conversationRows.Add(row);
                    }
                    else if(row.Type == "Fail" || row.Type == "Pass")
                    {
                        endConversationRows.Add(row);
                    }
                    else if (row.Type.StartsWith("OutOfTurn"))
                    {
                        outOfTurnRows.Add(row);
                    }
                }
            }

            // m_lipSyncPath is complete before any loader runs. LoadConversations is the one that
            // allocates m_lineTypeCount and sets the first current conversation; the three loaders
            // fill separate fields.
            LoadOutOfTurnRows(outOfTurnRows);            
            LoadConversations(conversationRows);
            LoadEnd(endConversationRows);
        }

        private void LoadConversations(List<Google2u.InterrogationTextRow> conversationRows)
        {

            int count = conversationRows.Count;
            for (int i = 0; i < count; i++)
            {
                Google2u.InterrogationTextRow row = conversationRows[i];

                int tier = row.Tier;
                tier -= 1; // Move it so we get a 0 based system.

                // Fills skipped tier numbers with empty tiers so the index is valid.
                while (m_interrogationTiers.Count <= tier)
                {
                    m_interrogationTiers.Add(new InterrogationTier());
                }

                InterrogationTier tierData = m_interrogationTiers[tier];
                tierData.tier = tier;

                InterrogationLineType lineType;
                // A row whose Type is not in m_lineTypeDict is skipped entirely.
                if (m_lineTypeDict.TryGetValue(row.Type, out lineType))
                {
                    int lineNumber = row.Line;
                    lineNumber -= 1;// Move it so we get a 0 based system.

                    while (tierData.conversations[(int)lineType].Count <= lineNumber)
                    {
                        tierData.conversations[(int)lineType].Add(new Conversation());
                    }
                    Conversation conversation = tierData.conversations[(int)lineType][lineNumber];

                    // Only non-empty answers are looked up. Any page row of the conversation may
                    // carry the answer, and a later non-empty one overwrites an earlier one.
                    if(row.CorrectAnswer != string.Empty)
                    {
                        if(!m_answerDict.TryGetValue(row.CorrectAnswer, out conversation.correctAnswer))
                        {
                            Debug.LogError("Could not translate the correct answer: " + row.CorrectAnswer);
                        }
                    }

                    conversation.line = lineNumber;

                    int page = row.Page;
                    page -= 1; // Move it so we get a 0 based system.

                    while (conversation.pages.Count <= page)
                    {
                        conversation.pages.Add(new ConversationPage());
                    }
                    ConversationPage conversationPage = conversation.pages[page];

                    conversationPage.Initialize(row);

                    // Keeps the AudioID from the last '/' onward, slash included, so it appends
                    // straight onto the folder path: with ID 3, an AudioID of "vo/line01" loads
                    // "LipSync/Interrogation3/line01".
                    string audioID = row.AudioID;
                    if (row.AudioID != string.Empty)
                    {
                        int lastIndexOf = audioID.LastIndexOf('/');
                        audioID = audioID.Substring(lastIndexOf);

                        conversationPage.lipSyncData = Resources.Load<LipSyncData>(m_lipSyncPath + audioID);
                    }

                    // On a miss the speaker keeps the enum's default value and an error is logged.
                    if (!m_actorDict.TryGetValue(row.Character, out conversationPage.speaker))
                    {
                        Debug.LogError("Could not translate the character: " + row.Character);
                    }

                    if (!m_emotionDict.TryGetValue(row.Emotion, out conversationPage.emotion))
                    {
                        Debug.LogError("Could not convert emotion to enum: " + row.Emotion);
                    }

                    if (!m_emotionDict.TryGetValue(row.Anim_Emotion, out conversationPage.animEmotion))
                    {
                        Debug.LogError("Could not convert animator emotion to enum: " + row.Anim_Emotion);
                    }

                    // A miss here is not logged; TryGetValue sets the field to the enum's default
                    // value.
                    m_actorDict.TryGetValue(row.Speaking_Toward, out conversationPage.speakingToward);
                }
            }

            // This needs tier index m_currentTier, normally 0, to have at least one
            // NPCLine, or it throws.
            m_currentConversation = m_interrogationTiers[m_currentTier].conversations[(int) InterrogationLineType.NPCLine][0];
            // The array is sized to the numeric value of Fail. This only covers the line types
            // whose values are below it.
            m_lineTypeCount = new int[(int)InterrogationLineType.Fail];
        }

        /// <summary>
        /// Groups the Fail and Pass rows into conversations by page: a row with Page 1 starts a new
        /// conversation and later rows add pages to it, so rows must be in page order within each
        /// conversation. Each row reassigns the current conversation to the fail or success field
        /// by its own Type, so the last Fail group and the last Pass group seen are the ones kept.
        /// </summary>
        private void LoadEnd(List<Google2u.InterrogationTextRow> endConversationRows)
        {
            int count = endConversationRows.Count;

            // Rows that come before any Page 1 row add their pages to this first conversation.
            Conversation conversation = new Conversation();
            for (int i = 0; i < count; i++)
            {
                Google2u.InterrogationTextRow row = endConversationRows[i];

                int page = row.Page;

                if(page == 1)
                {
                    conversation = new Conversation();
                }

                page -= 1; // Move it so we get a 0 based system.

                while (conversation.pages.Count <= page)
                {
                    conversation.pages.Add(new ConversationPage());
                }
                ConversationPage conversationPage = conversation.pages[page];

                conversationPage.Initialize(row);

                string audioID = row.AudioID;
                if (row.AudioID != string.Empty)
                {
                    int lastIndexOf = audioID.LastIndexOf('/');
                    audioID = audioID.Substring(lastIndexOf);

                    conversationPage.lipSyncData = Resources.Load<LipSyncData>(m_lipSyncPath + audioID);
                }

                if (!m_actorDict.TryGetValue(row.Character, out conversationPage.speaker))
                {
                    Debug.LogError("Could not convert character to enum: " + row.Character);
                }

                if (!m_emotionDict.TryGetValue(row.Emotion, out conversationPage.emotion))
                {
                    Debug.LogError("Could not convert emotion to enum: " + row.Emotion);
                }

                if (!m_emotionDict.TryGetValue(row.Anim_Emotion, out conversationPage.animEmotion))
                {
                    Debug.LogError("Could not convert animator emotion to enum: " + row.Anim_Emotion);
                }

                if (!m_actorDict.TryGetValue(row.Speaking_Toward, out conversationPage.speakingToward))
                {
                    Debug.LogError("Could not convert speaking toward to enum: " + row.Speaking_Toward);
                }

                // Any Type other than Fail goes to the success field; Load passes only Fail and
                // Pass rows here.
                if(row.Type == "Fail")
                {
                    m_failConversation = conversation;
                }
                else
                {
                    m_succeedConversation = conversation;
                }
            }
        }

        /// <summary>
        /// Groups out-of-turn rows into conversations the same way, starting a new one at each Page
        /// 1 row, but files a conversation only when its last row is reached. The Type of that last
        /// row decides the list: OutOfTurnFinn, OutOfTurnJake or OutOfTurnNPC. A group ending in
        /// any other OutOfTurn type is not added to any list.
        /// </summary>
        private void LoadOutOfTurnRows(List<Google2u.InterrogationTextRow> outOfTurnRows)
        {
            
            int count = outOfTurnRows.Count;

            Conversation conversation = new Conversation();
            for (int i = 0; i < count; i++)
            {
                Google2u.InterrogationTextRow row = outOfTurnRows[i];
                
                int page = row.Page;

                if(page == 1)
                {
                    conversation = new Conversation();
                }
                
                page -= 1; // Move it so we get a 0 based system.

                while (conversation.pages.Count <= page)
                {
                    conversation.pages.Add(new ConversationPage());
                }
                ConversationPage conversationPage = conversation.pages[page];

                conversationPage.Initialize(row);

                string audioID = row.AudioID;
                if (row.AudioID != string.Empty)
                {
                    int lastIndexOf = audioID.LastIndexOf('/');
                    audioID = audioID.Substring(lastIndexOf);

                    conversationPage.lipSyncData = Resources.Load<LipSyncData>(m_lipSyncPath + audioID);
                }

                if (!m_actorDict.TryGetValue(row.Character, out conversationPage.speaker))
                {
                    Debug.LogError("Could not convert character to enum: " + row.Character);
                }

                if (!m_emotionDict.TryGetValue(row.Emotion, out conversationPage.emotion))
                {
                    Debug.LogError("Could not convert emotion to enum: " + row.Emotion);
                }

                if (!m_emotionDict.TryGetValue(row.Anim_Emotion, out conversationPage.animEmotion))
                {
                    Debug.LogError("Could not convert animator emotion to enum: " + row.Anim_Emotion);
                }

                // A miss here is not logged; the field takes the enum's default value.
                m_actorDict.TryGetValue(row.Speaking_Toward, out conversationPage.speakingToward);

                // A conversation ends at the final row or where the next row is Page 1. For pages
                // 1, 2, 1, the first group is filed at row 2 and the second at row 3.
                if((i + 1) == count || outOfTurnRows[i + 1].Page == 1)
                {
                    if(row.Type == "OutOfTurnFinn")
                    {
                        m_outOfTurnFinn.Add(conversation);
                    }
                    else if(row.Type == "OutOfTurnJake")
                    {
                        m_outOfTurnJake.Add(conversation);
                    }
                    else if(row.Type == "OutOfTurnNPC")
                    {
                        m_outOfTurnNPC.Add(conversation);
                    }
                }

            }
        }
    }
}
