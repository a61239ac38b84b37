/*
 * Holds the battle-pawn table as a lazily built singleton. The private constructor maps every row
 * name to its rowIds value, then appends one EntitiesRow per name in the same order, so a name,
 * its enum value and its index in Rows always point at the same row. Lookups go from name to
 * rowIds to list index through GetGenRow or GetRow(string), or straight from an enum value through
 * GetRow(rowIds). Adding a pawn takes three matching edits at the same position: a name in
 * rowNames, an Add in the constructor and an enum member.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// Battle pawns: the four heroes (starting level and base stats) and the enemies the code names.
	/// Technical_* cells name a BattleConstants defence row (or "Normal" for none); Behaviour and
	/// Immune are "|"-separated lists.
	/// </summary>
	public sealed class Entities : IGoogle2uDB
	{
		/// <summary>
		/// Order here is the contract: entry i becomes rowIds value i, and the constructor's i-th
		/// Add must describe the same pawn. Heroes take values 0 to 3 and enemies 4 to 14.
		/// </summary>
		public string[] rowNames = new string[] {
			"HERO_Finn",
			"HERO_Jake",
			"HERO_BMO",
			"HERO_Marceline",
			"NME_FireGiant_1",
			"NME_Pirates_1",
			"NME_Gumbalt_1",
			"NME_BananaGuard_1",
			"NME_MotherVarmint_1",
			"NME_MotherVarmint_Arm_1",
			"NME_Varmint_1",
			"NME_FlameGuard_1",
			"NME_Fern_1",
			"NME_Gnome_1",
			"NME_BattleCube_1",
		};
		/// <summary>
		/// The field initializers for rowNames, m_lookUpTable and Rows run before this body, so all
		/// three already exist when the loop and the Adds use them.
		/// </summary>
		private Entities()
		{
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// Every cell is passed as a string, and EntitiesRow's parameter order fixes what each
			// one means. Hero rows carry TID_ ids such as TID_Finn in the second cell, which are
			// the ids LocalizationData keeps speaker names under, and leave the third cell empty.
			// Enemy rows instead use their own name there and in the third cell add a _Tip suffix.
			Rows.Add(new EntitiesRow("HERO_Finn", "TID_Finn", "", "Hero", "1", "3", "1", "8", "5", "0", "0", "25", "25", "10", "3", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "", "0", ""));
			Rows.Add(new EntitiesRow("HERO_Jake", "TID_Jake", "", "Hero", "1", "3", "1", "8", "4", "0", "0", "25", "25", "8", "3", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "", "0", ""));
			Rows.Add(new EntitiesRow("HERO_BMO", "TID_BMO", "", "Hero", "1", "3", "1", "8", "6", "0", "0", "25", "25", "12", "3", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "", "0", ""));
			Rows.Add(new EntitiesRow("HERO_Marceline", "TID_Marceline", "", "Hero", "1", "3", "1", "8", "6", "0", "0", "25", "25", "11", "3", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "", "0", ""));
			// Values such as VeryStrong and ExtremlyWeak are row names, not numbers, and each has
			// to match a BattleConstants row name exactly as written.
			Rows.Add(new EntitiesRow("NME_FireGiant_1", "NME_FireGiant_1", "NME_FireGiant_1_Tip", "FireGiant", "5", "1", "0.05", "8", "3", "60", "25", "25", "40", "6", "2", "SomeEffect", "ExtremlyWeak", "VeryStrong", "Weak", "SomeEffect", "Strong", "SomeEffect", "Normal", "Normal", "Normal", "0", "PooBrain|Sleepy|Shocked|Flumped|FlipOut|Overheat"));
			Rows.Add(new EntitiesRow("NME_Pirates_1", "NME_Pirates_1", "NME_Pirates_1_Tip", "Pirates", "3", "1", "0.05", "8", "4", "30", "15", "20", "20", "7", "1", "Normal", "Normal", "Normal", "Weak", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal|Opportunist|Retaliater|PowerMaker|SelfishBooster", "0", ""));
			Rows.Add(new EntitiesRow("NME_Gumbalt_1", "NME_Gumbalt_1", "NME_Gumbalt_1_Tip", "Gumbalt", "8", "2", "0.05", "9", "4", "200", "100", "40", "40", "7", "4", "Normal", "Normal", "Normal", "Normal", "Normal", "Weak", "Strong", "Normal", "Normal", "Normal|Guarded|BossBooster|ExtendInputWindow", "0", "Sleepy"));
			Rows.Add(new EntitiesRow("NME_BananaGuard_1", "NME_BananaGuard_1", "NME_BananaGuard_1_Tip", "BananaGuard", "6", "1", "0.05", "8", "3", "40", "10", "30", "20", "5", "1", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Weak", "Normal", "Normal", "Normal|Avenger", "0", ""));
			// MotherVarmint_1, MotherVarmint_Arm_1 and Varmint_1 all carry MotherVarmint in the
			// fourth cell, so that cell groups rows rather than identifying a single one.
			Rows.Add(new EntitiesRow("NME_MotherVarmint_1", "NME_MotherVarmint_1", "NME_MotherVarmint_1_Tip", "MotherVarmint", "10", "3", "0.05", "8", "3", "300", "150", "50", "30", "4", "5", "Normal", "Weak", "Strong", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal|Grudge|PartyBooster", "0", "Freeze"));
			Rows.Add(new EntitiesRow("NME_MotherVarmint_Arm_1", "NME_MotherVarmint_Arm_1", "NME_MotherVarmint_Arm_1_Tip", "MotherVarmint", "10", "1", "0.05", "8", "0", "0", "0", "30", "30", "4", "2", "Normal", "Weak", "Strong", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "0", ""));
			Rows.Add(new EntitiesRow("NME_Varmint_1", "NME_Varmint_1", "NME_Varmint_1_Tip", "MotherVarmint", "8", "1", "0.05", "8", "4", "20", "5", "20", "20", "6", "1", "Normal", "Weak", "Strong", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "0", ""));
			Rows.Add(new EntitiesRow("NME_FlameGuard_1", "NME_FlameGuard_1", "NME_FlameGuard_1_Tip", "FlameGuard", "6", "1", "0.05", "8", "3", "45", "20", "30", "30", "5", "2", "Normal", "Weak", "Strong", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "Normal", "0", "Overheat"));
			Rows.Add(new EntitiesRow("NME_Fern_1", "NME_Fern_1", "NME_Fern_1_Tip", "Fern", "9", "2", "0.05", "8", "4", "250", "120", "40", "35", "7", "3", "Normal", "Normal", "Weak", "Normal", "Normal", "Normal", "Strong", "Normal", "Normal", "Normal|Retaliater", "0", "Sleepy"));
			Rows.Add(new EntitiesRow("NME_Gnome_1", "NME_Gnome_1", "NME_Gnome_1_Tip", "Gnome", "7", "1", "0.05", "8", "5", "30", "12", "20", "35", "7", "1", "Normal", "Normal", "Normal", "Normal", "Weak", "Weak", "Strong", "Normal", "Normal", "Normal|Opportunist", "0", ""));
			Rows.Add(new EntitiesRow("NME_BattleCube_1", "NME_BattleCube_1", "NME_BattleCube_1_Tip", "BattleCube", "8", "1", "0.05", "9", "2", "45", "20", "45", "20", "5", "2", "Strong", "Normal", "Normal", "Weak", "Normal", "Normal", "Strong", "Normal", "Normal", "Normal", "0", "Sleepy|PooBrain"));
		}
		/// <summary>
		/// The first read of Instance is what first touches NestedEntities and so builds the table;
		/// later reads return the same object.
		/// </summary>
		public static Entities Instance
		{
			get { return NestedEntities.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedEntities
		{
			static NestedEntities() { }
			/// <summary>
			/// The runtime's type initializer builds this once. If the constructor throws, for
			/// example with ArgumentException on a repeated row name, every later Instance read
			/// throws TypeInitializationException.
			/// </summary>
			internal static readonly Entities instance = new Entities();
		}
		public enum rowIds
		{
			HERO_Finn = 0,
			HERO_Jake = 1,
			HERO_BMO = 2,
			HERO_Marceline = 3,
			NME_FireGiant_1 = 4,
			NME_Pirates_1 = 5,
			NME_Gumbalt_1 = 6,
			NME_BananaGuard_1 = 7,
			NME_MotherVarmint_1 = 8,
			NME_MotherVarmint_Arm_1 = 9,
			NME_Varmint_1 = 10,
			NME_FlameGuard_1 = 11,
			NME_Fern_1 = 12,
			NME_Gnome_1 = 13,
			NME_BattleCube_1 = 14,
		}
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();
		/// <summary>
		/// Anything that adds, removes or reorders entries here breaks the rule that a list index
		/// equals the enum value, which all three lookups rely on.
		/// </summary>
		public List<EntitiesRow> Rows = new List<EntitiesRow>();
		/// <summary>
		/// Uses the map's indexer directly, so an unknown name throws KeyNotFoundException and a
		/// null name throws ArgumentNullException, where GetRow(string) returns null.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// There is no name lookup here: the enum value is used as the list index, so NME_Gumbalt_1
		/// (6) returns the seventh row added.
		/// </summary>
		public EntitiesRow GetRow(rowIds in_RowID)
		{
			EntitiesRow l_ret = null;
			try
			{
				l_ret = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException keyEx)
			{
				UnityEngine.Debug.LogError( in_RowID + " not found: " + keyEx.Message );
			}
			return l_ret;
		}
		/// <summary>
		/// Looks a row up by id. An unknown id gives null rather than an exception, because
		/// callers test the result for null (an id that has no row keeps their defaults).
		/// </summary>
		public EntitiesRow GetRow(string in_RowString)
		{
			EntitiesRow l_ret = null;
			rowIds l_id;
			// The null test comes first because Dictionary.TryGetValue throws on a null key. For
			// example, "NME_Fern_1" maps to 12 and returns Rows[12], while "NME_Fern_2" leaves
			// l_ret null.
			if (in_RowString != null && m_lookUpTable.TryGetValue(in_RowString, out l_id))
			{
				l_ret = Rows[(int)l_id];
			}
			return l_ret;
		}
	}
}
