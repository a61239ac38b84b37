/*
 * Declares the text table's row ids and fills the table. The private constructor creates the
 * name-to-rowIds map and the row list, registers each id in rowNames under its position, then
 * appends one LocalizationDataRow per id in the same order. As a result, an id string, its rowIds
 * value and its index in Rows always denote the same row, so a lookup by string and a lookup by
 * enum reach the same text. Ids used by other tables, such as the hero speaker names in Entities
 * and every InterrogationText row name, must exist here with the same spelling.
 */
using System.Collections.Generic;

namespace Google2u
{
	/// <summary>
	/// Rows of the generic text table: prompts, popups, speaker names and interrogation lines.
	/// English only so far; "[[tag]]" marks a button that TextUtils replaces with its sprite.
	/// </summary>
	public sealed partial class LocalizationData
	{
		/// <summary>
		/// There are 92 ids, valued 0 to 91. Their order is the contract for both rowIds and the
		/// constructor's Adds: appending at the end keeps every existing value, while inserting in
		/// the middle shifts all later ones.
		/// </summary>
		public string[] rowNames = new string[] {
			"ID_TIME_DATA",
			"TID_User_UserChanged_Title",
			"TID_User_UserChanged_Body",
			"TID_MapNames_LevelNumber",
			"TID_CorruptData_SaveDelete",
			"TID_CorruptData_SettingDelete",
			"TID_SaveCorruptData_Progress",
			"TID_SaveCorruptData_Settings",
			"TID_SaveSpace_Progress",
			"TID_SaveSpace_Settings",
			"TID_Defeated_Message",
			"TID_New_Ability_Unlocked",
			"TID_InputAction_Board_Boat",
			"TID_InputAction_Disembark_Boat",
			"TID_InputAction_Collect_Loot",
			"TID_InputAction_Shop",
			"TID_InputAction_Talk",
			"TID_InputAction_Trigger_Ability",
			"TID_InputAction_Wait_Here",
			"TID_InputAction_ControllerDisconnected_Title_All_Platforms",
			"TID_InputAction_ControllerDisconnected_Body",
			"TID_Reward_Dosh",
			"TID_Reward_Energy",
			"TID_Reward_Item",
			"TID_Reward_Ability",
			"TID_Reward_Hero",
			"TID_Finn",
			"TID_Jake",
			"TID_IceKing",
			"TID_DetectiveFinn",
			"TID_DetectiveJake",
			"TID_BMO",
			"TID_Marceline",
			"TID_CandyPerson1",
			"TID_CandyPerson2",
			"TID_CandyPerson3",
			"TID_ChooseGoose",
			"TID_CinnamonBun",
			"TID_ColonelCandycorn",
			"TID_Fern",
			"TID_FlamePrincess",
			"TID_GumballGuardian",
			"TID_LSP",
			"TID_MotherVarmint",
			"TID_MushroomPerson",
			"TID_PeppermintButler",
			"TID_PrincessBubblegum",
			"TID_Prismo",
			"TID_Todd",
			"TID_Torcho",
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
			"TID_MainMenu_NewGame",
			"TID_MainMenu_Continue",
			"TID_MainMenu_Quit",
			"TID_Popup_Ok",
			"TID_Popup_Yes",
			"TID_Popup_No",
			"TID_Pause_Resume",
			"TID_Pause_QuitToMain",
			"TID_Pause_QuitTitle",
			"TID_Pause_QuitBody",
			"TID_Tutorial_BoatAcceleration",
			"TID_MapNames_Ocean",
			"TID_MapNames_IceKingdom",
			"TID_MapNames_CandyKingdom",
			"TID_MapNames_EvilForest",
			"TID_MapNames_FireKingdom",
			"TID_MapNames_FirebreakIsland",
			"TID_MapNames_MatchbookIsland",
			"TID_MapNames_Badlands",
			"TID_MapNames_GelatoIsland",
			"TID_MapNames_MushroomIsland",
			"TID_MapNames_PrismoRoom",
			"TID_MapNames_Grasslands",
		};
		/// <summary>
		/// Private, so the table can only be created from inside the class; the map and the list
		/// are built fresh on each construction.
		/// </summary>
		private LocalizationData()
		{
			// Both collections must exist before the loop and the Adds below write into them.
			m_lookUpTable = new Dictionary<string, rowIds>();
			Rows = new List<LocalizationDataRow>();
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				// A repeated id in rowNames makes Add throw ArgumentException and aborts
				// construction.
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// Key, then en, fr, de, it, es, es_419. Empty cells are untranslated: TextUtils then shows the id.
			Rows.Add(new LocalizationDataRow("ID_TIME_DATA", "{0}m {1}s", "", "", "", "", ""));
			// The user-change and save-error popups start here, each given either as a title and
			// body pair or as a progress and settings pair.
			Rows.Add(new LocalizationDataRow("TID_User_UserChanged_Title", "User changed", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_User_UserChanged_Body", "The signed-in user has changed. Unsaved progress will be lost.", "", "", "", "", ""));
			// "{n}" is a named token, not a numeric slot, so string.Format would throw
			// FormatException on this text. It needs a plain text replacement instead, e.g. "Level
			// {n}" with 4 becomes "Level 4".
			Rows.Add(new LocalizationDataRow("TID_MapNames_LevelNumber", "Level {n}", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_CorruptData_SaveDelete", "The saved game is corrupted and will be deleted.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_CorruptData_SettingDelete", "The saved settings are corrupted and will be reset.", "", "", "", "", ""));
			// The SaveCorruptData_* rows report a failed write, while the CorruptData_* rows above
			// report data that will be deleted or reset.
			Rows.Add(new LocalizationDataRow("TID_SaveCorruptData_Progress", "The game could not be saved.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_SaveCorruptData_Settings", "The settings could not be saved.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_SaveSpace_Progress", "There is not enough space to save the game.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_SaveSpace_Settings", "There is not enough space to save the settings.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Defeated_Message", "Your heroes were defeated.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_New_Ability_Unlocked", "New ability unlocked! Check it out in Training.", "", "", "", "", ""));
			// The input-action prompts are one or two words each, unlike the full-sentence
			// controller-disconnected body that follows them.
			Rows.Add(new LocalizationDataRow("TID_InputAction_Board_Boat", "Board", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Disembark_Boat", "Disembark", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Collect_Loot", "Collect", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Shop", "Shop", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Talk", "Talk", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Trigger_Ability", "Use ability", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_Wait_Here", "Wait here", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_InputAction_ControllerDisconnected_Title_All_Platforms", "Controller disconnected", "", "", "", "", ""));
			// The only row in this table with a [[tag]] in its text, so it is the one to check
			// whenever the way tags are written changes.
			Rows.Add(new LocalizationDataRow("TID_InputAction_ControllerDisconnected_Body", "Reconnect your controller and press [[Confirm]] to continue.", "", "", "", "", ""));
			// One reward label per reward kind: Dosh, Energy, Item, Ability and Hero.
			Rows.Add(new LocalizationDataRow("TID_Reward_Dosh", "Dosh", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Reward_Energy", "Energy", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Reward_Item", "Item", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Reward_Ability", "New ability", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Reward_Hero", "New hero", "", "", "", "", ""));
			// Speaker names run from here to TID_Torcho. TID_Finn, TID_Jake, TID_BMO and
			// TID_Marceline are the ids the hero rows in Entities carry, so renaming one of them
			// means changing that table too.
			Rows.Add(new LocalizationDataRow("TID_Finn", "Finn", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Jake", "Jake", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_IceKing", "Ice King", "", "", "", "", ""));
			// Detective Finn and Detective Jake use ids separate from TID_Finn and TID_Jake, each
			// with its own text.
			Rows.Add(new LocalizationDataRow("TID_DetectiveFinn", "Detective Finn", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_DetectiveJake", "Detective Jake", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_BMO", "BMO", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Marceline", "Marceline", "", "", "", "", ""));
			// Three ids share the English text "Candy Person"; each still needs its own row,
			// because lookups go by id and not by text.
			Rows.Add(new LocalizationDataRow("TID_CandyPerson1", "Candy Person", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_CandyPerson2", "Candy Person", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_CandyPerson3", "Candy Person", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_ChooseGoose", "Choose Goose", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_CinnamonBun", "Cinnamon Bun", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_ColonelCandycorn", "Colonel Candycorn", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Fern", "Fern", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_FlamePrincess", "Flame Princess", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_GumballGuardian", "Gumball Guardian", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_LSP", "LSP", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MotherVarmint", "Mother Varmint", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MushroomPerson", "Mushroom Person", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_PeppermintButler", "Peppermint Butler", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_PrincessBubblegum", "Princess Bubblegum", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Prismo", "Prismo", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Todd", "Todd", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Torcho", "Torcho", "", "", "", "", ""));
			// The next 19 rows use exactly the InterrogationText row names as ids, in the same
			// order, tiers 1 and 2 included.
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_OutOfTurnFinn_1", "Hey, I just asked something. Let Jake have a go!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_OutOfTurnJake_1", "Dude, it's your turn, not mine.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_OutOfTurnNPC_1", "You two can't even agree who's asking the questions!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_NPCLine_1", "Where were you when the water came in?", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_GoodCopFinn_1", "It's okay, we just want to help. Take your time.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_GoodCopJake_1", "Relax, buddy. Nobody's in trouble here.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_BadCopFinn_1", "Quit stalling and tell us what you know!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_BadCopJake_1", "Talk, or I'm gonna get real stretchy in here!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_CorrectReply_1", "Okay, okay! I'll tell you what I saw.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T1_WrongReply_1", "Hmph. I'm not saying anything to you.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_NPCLine_1", "Why should I tell you where they went?", "", "", "", "", ""));
			// Tier 2's answers and replies carry the same English text as tier 1's, and only the
			// two NPCLine rows differ. They are still separate rows, so editing one tier's line
			// leaves the other unchanged.
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_GoodCopFinn_1", "It's okay, we just want to help. Take your time.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_GoodCopJake_1", "Relax, buddy. Nobody's in trouble here.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_BadCopFinn_1", "Quit stalling and tell us what you know!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_BadCopJake_1", "Talk, or I'm gonna get real stretchy in here!", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_CorrectReply_1", "Okay, okay! I'll tell you what I saw.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_T2_WrongReply_1", "Hmph. I'm not saying anything to you.", "", "", "", "", ""));
			// Pass and Fail close the interrogation block; after them the ids return to menu,
			// popup and pause text.
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_Pass_1", "Fine, you win. They went toward the old docks.", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Interrogation_01_Fail_1", "Ha! You'll get nothing out of me today.", "", "", "", "", ""));
			// TID_MainMenu_Quit and TID_Pause_QuitTitle both read "Quit" but remain separate ids,
			// so each can change without affecting the other.
			Rows.Add(new LocalizationDataRow("TID_MainMenu_NewGame", "New game", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MainMenu_Continue", "Continue", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MainMenu_Quit", "Quit", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Popup_Ok", "OK", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Popup_Yes", "Yes", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Popup_No", "No", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Pause_Resume", "Resume", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Pause_QuitToMain", "Quit to main menu", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Pause_QuitTitle", "Quit", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_Pause_QuitBody", "Quit to the main menu? Progress since the last save will be lost.", "", "", "", "", ""));
			// The only tutorial text in the table, placed between the pause strings and the map
			// names.
			Rows.Add(new LocalizationDataRow("TID_Tutorial_BoatAcceleration", "Push the stick forward to speed up the boat.", "", "", "", "", ""));
			// The map names run to the end of the list. TID_MapNames_LevelNumber shares their
			// prefix but sits at index 3, so the MapNames ids do not form one contiguous block of
			// rowIds values.
			Rows.Add(new LocalizationDataRow("TID_MapNames_Ocean", "Ocean", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_IceKingdom", "Ice Kingdom", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_CandyKingdom", "Candy Kingdom", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_EvilForest", "Evil Forest", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_FireKingdom", "Fire Kingdom", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_FirebreakIsland", "Firebreak Island", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_MatchbookIsland", "Matchbook Island", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_Badlands", "Badlands", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_GelatoIsland", "Gelato Island", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_MushroomIsland", "Mushroom Island", "", "", "", "", ""));
			Rows.Add(new LocalizationDataRow("TID_MapNames_PrismoRoom", "Prismo's Room", "", "", "", "", ""));
			// This is the last Add, so after construction Rows holds 92 entries, matching
			// rowNames.Length.
			Rows.Add(new LocalizationDataRow("TID_MapNames_Grasslands", "Grasslands", "", "", "", "", ""));
		}
		/// <summary>
		/// Each value must equal the id's position in rowNames and in the Adds; for example,
		/// TID_Popup_Ok = 72 means its text comes from the 73rd Add, "OK". If a value and a
		/// position disagree, a lookup by enum and a lookup by string reach different rows.
		/// </summary>
		public enum rowIds
		{
			/// <summary>
			/// ID_TIME_DATA has value 0, so default(rowIds) and an uninitialised rowIds field both
			/// refer to this row.
			/// </summary>
			ID_TIME_DATA = 0,
			TID_User_UserChanged_Title = 1,
			TID_User_UserChanged_Body = 2,
			TID_MapNames_LevelNumber = 3,
			TID_CorruptData_SaveDelete = 4,
			TID_CorruptData_SettingDelete = 5,
			TID_SaveCorruptData_Progress = 6,
			TID_SaveCorruptData_Settings = 7,
			TID_SaveSpace_Progress = 8,
			TID_SaveSpace_Settings = 9,
			TID_Defeated_Message = 10,
			TID_New_Ability_Unlocked = 11,
			TID_InputAction_Board_Boat = 12,
			TID_InputAction_Disembark_Boat = 13,
			TID_InputAction_Collect_Loot = 14,
			TID_InputAction_Shop = 15,
			TID_InputAction_Talk = 16,
			TID_InputAction_Trigger_Ability = 17,
			TID_InputAction_Wait_Here = 18,
			TID_InputAction_ControllerDisconnected_Title_All_Platforms = 19,
			TID_InputAction_ControllerDisconnected_Body = 20,
			TID_Reward_Dosh = 21,
			TID_Reward_Energy = 22,
			TID_Reward_Item = 23,
			TID_Reward_Ability = 24,
			TID_Reward_Hero = 25,
			/// <summary>
			/// The speaker-name ids take values 26 to 49.
			/// </summary>
			TID_Finn = 26,
			TID_Jake = 27,
			TID_IceKing = 28,
			TID_DetectiveFinn = 29,
			TID_DetectiveJake = 30,
			TID_BMO = 31,
			TID_Marceline = 32,
			TID_CandyPerson1 = 33,
			TID_CandyPerson2 = 34,
			TID_CandyPerson3 = 35,
			TID_ChooseGoose = 36,
			TID_CinnamonBun = 37,
			TID_ColonelCandycorn = 38,
			TID_Fern = 39,
			TID_FlamePrincess = 40,
			TID_GumballGuardian = 41,
			TID_LSP = 42,
			TID_MotherVarmint = 43,
			TID_MushroomPerson = 44,
			TID_PeppermintButler = 45,
			TID_PrincessBubblegum = 46,
			TID_Prismo = 47,
			TID_Todd = 48,
			TID_Torcho = 49,
			/// <summary>
			/// The interrogation ids occupy values 50 to 68 here but 0 to 18 in
			/// InterrogationText.rowIds. The two enums share names, not values, so converting
			/// between them has to go through the name string.
			/// </summary>
			TID_Interrogation_01_OutOfTurnFinn_1 = 50,
			TID_Interrogation_01_OutOfTurnJake_1 = 51,
			TID_Interrogation_01_OutOfTurnNPC_1 = 52,
			TID_Interrogation_01_T1_NPCLine_1 = 53,
			TID_Interrogation_01_T1_GoodCopFinn_1 = 54,
			TID_Interrogation_01_T1_GoodCopJake_1 = 55,
			TID_Interrogation_01_T1_BadCopFinn_1 = 56,
			TID_Interrogation_01_T1_BadCopJake_1 = 57,
			TID_Interrogation_01_T1_CorrectReply_1 = 58,
			TID_Interrogation_01_T1_WrongReply_1 = 59,
			TID_Interrogation_01_T2_NPCLine_1 = 60,
			TID_Interrogation_01_T2_GoodCopFinn_1 = 61,
			TID_Interrogation_01_T2_GoodCopJake_1 = 62,
			TID_Interrogation_01_T2_BadCopFinn_1 = 63,
			TID_Interrogation_01_T2_BadCopJake_1 = 64,
			TID_Interrogation_01_T2_CorrectReply_1 = 65,
			TID_Interrogation_01_T2_WrongReply_1 = 66,
			TID_Interrogation_01_Pass_1 = 67,
			TID_Interrogation_01_Fail_1 = 68,
			/// <summary>
			/// The menu ids start at 69, right after the interrogation block ends at 68.
			/// </summary>
			TID_MainMenu_NewGame = 69,
			TID_MainMenu_Continue = 70,
			TID_MainMenu_Quit = 71,
			TID_Popup_Ok = 72,
			TID_Popup_Yes = 73,
			TID_Popup_No = 74,
			TID_Pause_Resume = 75,
			TID_Pause_QuitToMain = 76,
			TID_Pause_QuitTitle = 77,
			TID_Pause_QuitBody = 78,
			TID_Tutorial_BoatAcceleration = 79,
			TID_MapNames_Ocean = 80,
			TID_MapNames_IceKingdom = 81,
			TID_MapNames_CandyKingdom = 82,
			TID_MapNames_EvilForest = 83,
			TID_MapNames_FireKingdom = 84,
			TID_MapNames_FirebreakIsland = 85,
			TID_MapNames_MatchbookIsland = 86,
			TID_MapNames_Badlands = 87,
			TID_MapNames_GelatoIsland = 88,
			TID_MapNames_MushroomIsland = 89,
			TID_MapNames_PrismoRoom = 90,
			/// <summary>
			/// The last value, 91, is one less than the rowNames length of 92.
			/// </summary>
			TID_MapNames_Grasslands = 91,
		}
	}
}
