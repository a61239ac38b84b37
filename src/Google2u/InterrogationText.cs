/*
 * Holds the lines of interrogation conversation 1 as a lazily built singleton table. The
 * constructor maps each row name to its rowIds value, then appends one InterrogationTextRow per
 * name in the same order, so a name, its enum value and its list position agree. GetGenRow turns a
 * name into its row through that map. All cells are strings, giving in order the conversation
 * number, the tier, the speaker, the line type, a voice-over path and further per-line values.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// Interrogation lines. InterrogationDialog.Load keeps the rows of one ConversationID; Tier 0
	/// holds the out-of-turn lines and the Pass/Fail endings, Tier 1 and up the question (NPCLine) and
	/// the answers and replies. The row id is also the LocalizationData id of the displayed text.
	/// </summary>
	public sealed class InterrogationText : IGoogle2uDB
	{
		/// <summary>
		/// Grouped by tier: three out-of-turn lines come first, then seven rows for tier 1 and
		/// seven for tier 2, then Pass and Fail. Each tier's seven rows are the question, four Good
		/// Cop and Bad Cop answers split between Finn and Jake, and a correct and a wrong reply.
		/// Every name here also appears in LocalizationData's rowNames, so a line added here needs
		/// a matching text row there too.
		/// </summary>
		public string[] rowNames = new string[] {
			"TID_Interrogation_01_OutOfTurnFinn_1",
			"TID_Interrogation_01_OutOfTurnJake_1",
			"TID_Interrogation_01_OutOfTurnNPC_1",
			"TID_Interrogation_01_T1_NPCLine_1",
			"TID_Interrogation_01_T1_GoodCopFinn_1",
			"TID_Interrogation_01_T1_GoodCopJake_1",
			"TID_Interrogation_01_T1_BadCopFinn_1",
			"TID_Interrogation_01_T1_BadCopJake_1",
			"TID_Interrogation_01_T1_CorrectReply_1",
			"TID_Interrogation_01_T1_WrongReply_1",
			"TID_Interrogation_01_T2_NPCLine_1",
			"TID_Interrogation_01_T2_GoodCopFinn_1",
			"TID_Interrogation_01_T2_GoodCopJake_1",
			"TID_Interrogation_01_T2_BadCopFinn_1",
			"TID_Interrogation_01_T2_BadCopJake_1",
			"TID_Interrogation_01_T2_CorrectReply_1",
			"TID_Interrogation_01_T2_WrongReply_1",
			"TID_Interrogation_01_Pass_1",
			"TID_Interrogation_01_Fail_1",
		};
		/// <summary>
		/// A repeated name in rowNames would make Dictionary.Add throw ArgumentException during
		/// type initialization and leave Instance unusable.
		/// </summary>
		private InterrogationText()
		{
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// The second cell is the ConversationID (1 in every row) and the third is the Tier (0
			// for the out-of-turn lines and the endings). In every row the ninth cell is
			// "VO/Interrogation_01/" followed by the row's own name.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_OutOfTurnFinn_1", "1", "0", "Finn", "OutOfTurnFinn", "0", "1", "", "VO/Interrogation_01/TID_Interrogation_01_OutOfTurnFinn_1", "", "", "Jake", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_OutOfTurnJake_1", "1", "0", "Jake", "OutOfTurnJake", "0", "1", "", "VO/Interrogation_01/TID_Interrogation_01_OutOfTurnJake_1", "", "", "Finn", "0", "0", "0", "0", ""));
			// The out-of-turn rows refer to each other in the twelfth cell: Finn's row names Jake,
			// Jake's row names Finn, and the NPC's row holds LastSpoken.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_OutOfTurnNPC_1", "1", "0", "NPC", "OutOfTurnNPC", "0", "1", "", "VO/Interrogation_01/TID_Interrogation_01_OutOfTurnNPC_1", "Confused", "Confused", "LastSpoken", "0", "0", "0", "0", ""));
			// Only the NPCLine rows fill the eighth cell, with GoodCop for tier 1 and BadCop for
			// tier 2; every other row leaves it empty.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_NPCLine_1", "1", "1", "NPC", "NPCLine", "1", "1", "GoodCop", "VO/Interrogation_01/TID_Interrogation_01_T1_NPCLine_1", "", "", "None", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_GoodCopFinn_1", "1", "1", "Finn", "GoodCopFinn", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_GoodCopFinn_1", "Happy", "Happy", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_GoodCopJake_1", "1", "1", "Jake", "GoodCopJake", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_GoodCopJake_1", "Happy", "Happy", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_BadCopFinn_1", "1", "1", "Finn", "BadCopFinn", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_BadCopFinn_1", "Angry", "Angry", "NPC", "0", "0", "0", "0", ""));
			// The BadCopJake rows leave the tenth cell empty and put Aggressive in the eleventh,
			// while the matching BadCopFinn rows have Angry in both cells.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_BadCopJake_1", "1", "1", "Jake", "BadCopJake", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_BadCopJake_1", "", "Aggressive", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_CorrectReply_1", "1", "1", "NPC", "CorrectReply", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_CorrectReply_1", "", "Sad", "LastSpoken", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T1_WrongReply_1", "1", "1", "NPC", "WrongReply", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T1_WrongReply_1", "Angry", "Angry", "LastSpoken", "0", "0", "0", "0", ""));
			// Tier 2 starts here and repeats tier 1's layout row for row, with the third cell set
			// to 2.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_NPCLine_1", "1", "2", "NPC", "NPCLine", "1", "1", "BadCop", "VO/Interrogation_01/TID_Interrogation_01_T2_NPCLine_1", "", "", "None", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_GoodCopFinn_1", "1", "2", "Finn", "GoodCopFinn", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_GoodCopFinn_1", "Happy", "Happy", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_GoodCopJake_1", "1", "2", "Jake", "GoodCopJake", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_GoodCopJake_1", "Happy", "Happy", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_BadCopFinn_1", "1", "2", "Finn", "BadCopFinn", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_BadCopFinn_1", "Angry", "Angry", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_BadCopJake_1", "1", "2", "Jake", "BadCopJake", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_BadCopJake_1", "", "Aggressive", "NPC", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_CorrectReply_1", "1", "2", "NPC", "CorrectReply", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_CorrectReply_1", "", "Sad", "LastSpoken", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_T2_WrongReply_1", "1", "2", "NPC", "WrongReply", "1", "1", "", "VO/Interrogation_01/TID_Interrogation_01_T2_WrongReply_1", "Angry", "Angry", "LastSpoken", "0", "0", "0", "0", ""));
			// Pass and Fail are tier 0 rows with NPC as the speaker and None in the twelfth cell,
			// the same as the NPCLine rows.
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_Pass_1", "1", "0", "NPC", "Pass", "0", "1", "", "VO/Interrogation_01/TID_Interrogation_01_Pass_1", "", "Lossing", "None", "0", "0", "0", "0", ""));
			Rows.Add(new InterrogationTextRow("TID_Interrogation_01_Fail_1", "1", "0", "NPC", "Fail", "0", "1", "", "VO/Interrogation_01/TID_Interrogation_01_Fail_1", "", "Winning", "None", "0", "0", "0", "0", ""));
		}
		/// <summary>
		/// The first read runs NestedInterrogationText's initializer, which builds the table once;
		/// every later read returns that same object.
		/// </summary>
		public static InterrogationText Instance
		{
			get { return NestedInterrogationText.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedInterrogationText
		{
			static NestedInterrogationText() { }
			internal static readonly InterrogationText instance = new InterrogationText();
		}
		/// <summary>
		/// Each value must equal the name's position in rowNames; for example,
		/// TID_Interrogation_01_T2_BadCopJake_1 is 14, the fifteenth name and the fifteenth Add.
		/// </summary>
		public enum rowIds
		{
			TID_Interrogation_01_OutOfTurnFinn_1 = 0,
			TID_Interrogation_01_OutOfTurnJake_1 = 1,
			TID_Interrogation_01_OutOfTurnNPC_1 = 2,
			TID_Interrogation_01_T1_NPCLine_1 = 3,
			TID_Interrogation_01_T1_GoodCopFinn_1 = 4,
			TID_Interrogation_01_T1_GoodCopJake_1 = 5,
			TID_Interrogation_01_T1_BadCopFinn_1 = 6,
			TID_Interrogation_01_T1_BadCopJake_1 = 7,
			TID_Interrogation_01_T1_CorrectReply_1 = 8,
			TID_Interrogation_01_T1_WrongReply_1 = 9,
			TID_Interrogation_01_T2_NPCLine_1 = 10,
			TID_Interrogation_01_T2_GoodCopFinn_1 = 11,
			TID_Interrogation_01_T2_GoodCopJake_1 = 12,
			TID_Interrogation_01_T2_BadCopFinn_1 = 13,
			TID_Interrogation_01_T2_BadCopJake_1 = 14,
			TID_Interrogation_01_T2_CorrectReply_1 = 15,
			TID_Interrogation_01_T2_WrongReply_1 = 16,
			TID_Interrogation_01_Pass_1 = 17,
			TID_Interrogation_01_Fail_1 = 18,
		}
		/// <summary>
		/// This map is filled only in the constructor, and it is the only route from a row name to
		/// Rows, since this class has no GetRow methods.
		/// </summary>
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();
		public List<InterrogationTextRow> Rows = new List<InterrogationTextRow>();
		/// <summary>
		/// Uses the map's indexer, so an id that is not in rowNames throws KeyNotFoundException and
		/// a null id throws ArgumentNullException instead of returning null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
	}
}
