/*
 * Builds one fixed in-memory table of upgrade rows the first time Instance is read. The
 * constructor maps each name in rowNames to its position and adds the rows in that same order, so
 * a name, a rowIds value and an index in Rows all point to the same row. Rows can be looked up by
 * enum with GetRow(rowIds), by name with GetRow(string), which returns null for unknown names, or
 * through the IGoogle2uRow interface with GetGenRow. Adding a row means adding its name, its enum
 * value and its UpgradesRow at matching positions.
 */
using System.Collections.Generic;
using UnityEngine;
using Google2u;
namespace Sellaren.SelveNex
{
	/// <summary>
	/// Hero levelling and training data, one row per "HERO_<Name>_<Stat>". The Level row lists the
	/// experience span of each level (0 ends levelling); stat rows give the starting value and power,
	/// the increments per level slot (UpgradesPerLevel upgrades share a slot) and the dosh cost per
	/// slot; Ability rows also give the hero level that unlocks each sub-ability (Sub_1 to Sub_3).
	/// </summary>
	public sealed class Upgrades : IGoogle2uDB
	{
		/// <summary>
		/// Order matters here: each name's index must equal its rowIds value and the position of
		/// its row in the constructor. There are 44 names, eleven per hero.
		/// </summary>
		public string[] rowNames = new string[] {
			"HERO_Finn_Level",
			"HERO_Finn_BasicAttack",
			"HERO_Finn_Defence",
			"HERO_Finn_Ability1",
			"HERO_Finn_Ability2",
			"HERO_Finn_Ability3",
			"HERO_Finn_Ultimate",
			"HERO_Finn_Accuracy",
			"HERO_Finn_Dodge",
			"HERO_Finn_HP",
			"HERO_Finn_Strength",
			"HERO_Jake_Level",
			"HERO_Jake_BasicAttack",
			"HERO_Jake_Defence",
			"HERO_Jake_Ability1",
			"HERO_Jake_Ability2",
			"HERO_Jake_Ability3",
			"HERO_Jake_Ultimate",
			"HERO_Jake_Accuracy",
			"HERO_Jake_Dodge",
			"HERO_Jake_HP",
			"HERO_Jake_Strength",
			"HERO_BMO_Level",
			"HERO_BMO_BasicAttack",
			"HERO_BMO_Defence",
			"HERO_BMO_Ability1",
			"HERO_BMO_Ability2",
			"HERO_BMO_Ability3",
			"HERO_BMO_Ultimate",
			"HERO_BMO_Accuracy",
			"HERO_BMO_Dodge",
			"HERO_BMO_HP",
			"HERO_BMO_Strength",
			"HERO_Marceline_Level",
			"HERO_Marceline_BasicAttack",
			"HERO_Marceline_Defence",
			"HERO_Marceline_Ability1",
			"HERO_Marceline_Ability2",
			"HERO_Marceline_Ability3",
			"HERO_Marceline_Ultimate",
			"HERO_Marceline_Accuracy",
			"HERO_Marceline_Dodge",
			"HERO_Marceline_HP",
			"HERO_Marceline_Strength",
		};
		/// <summary>
		/// The constructor is private, so the only instance is the one NestedUpgrades creates.
		/// </summary>
		private Upgrades()
		{
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				// Dictionary.Add throws on a repeated name, so a duplicate in rowNames stops
				// construction instead of quietly mapping two names to one row.
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// Every value is passed as a string, so UpgradesRow does the parsing. The span list in
			// a Level row ends in 0; the nine spans before it, 100 to 500 in steps of 50, add up
			// to 2700, and every hero's Level row repeats this list.
			Rows.Add(new UpgradesRow("HERO_Finn_Level", "0", "1", "0", "0", "0", "100|150|200|250|300|350|400|450|500|0", "", "", "", "", "0", "0", "0"));
			// Cost lists, where present, rise by 50 per slot from 50 to 500, so buying every slot
			// of one stat costs 2750 in total.
			Rows.Add(new UpgradesRow("HERO_Finn_BasicAttack", "0", "3", "10", "0", "0", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			// Defence rows pass two starting values, 50 and 10, and two increment lists, stepping
			// by 2 and by 1, leaving the third of each empty.
			Rows.Add(new UpgradesRow("HERO_Finn_Defence", "0", "3", "50", "10", "0", "1|1|1|1|1|1|1|1|1", "2|2|2|2|2|2|2|2|2", "1|1|1|1|1|1|1|1|1", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			// Only Ability rows have three starting values and three increment lists. Their last
			// three arguments, 3, 5 and 7, are the unlock levels for Sub_1 to Sub_3, while every
			// other row passes 0 in those places.
			Rows.Add(new UpgradesRow("HERO_Finn_Ability1", "0", "3", "15", "20", "25", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Finn_Ability2", "0", "3", "20", "25", "30", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Finn_Ability3", "0", "3", "25", "30", "35", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			// With a start of 40 and nine increments of 5, taking every step reaches 85. Ultimate
			// rows, like Strength rows, pass an empty cost list and 1 as their second argument,
			// where costed rows pass 3.
			Rows.Add(new UpgradesRow("HERO_Finn_Ultimate", "0", "1", "40", "0", "0", "1|1|1|1|1|1|1|1|1", "5|5|5|5|5|5|5|5|5", "", "", "", "0", "0", "0"));
			// Accuracy and Dodge step by 0.5, so after nine steps Accuracy goes from 8 to 12.5 and
			// Dodge from 5 to 9.5.
			Rows.Add(new UpgradesRow("HERO_Finn_Accuracy", "0", "3", "8", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Finn_Dodge", "0", "3", "5", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			// HP steps by 0.25 from 3, so nine steps add 2.25 and reach 5.25.
			Rows.Add(new UpgradesRow("HERO_Finn_HP", "0", "3", "3", "0", "0", "1|1|1|1|1|1|1|1|1", "0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			// Nine steps of 0.1 take Strength from 1 to 1.9.
			Rows.Add(new UpgradesRow("HERO_Finn_Strength", "0", "1", "1", "0", "0", "1|1|1|1|1|1|1|1|1", "0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1", "", "", "", "0", "0", "0"));
			// Each hero's block starts with its Level row at index 0, 11, 22 or 33, so that hero's
			// stat rows follow at fixed offsets from the start.
			Rows.Add(new UpgradesRow("HERO_Jake_Level", "0", "1", "0", "0", "0", "100|150|200|250|300|350|400|450|500|0", "", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_BasicAttack", "0", "3", "10", "0", "0", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_Defence", "0", "3", "50", "10", "0", "1|1|1|1|1|1|1|1|1", "2|2|2|2|2|2|2|2|2", "1|1|1|1|1|1|1|1|1", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_Ability1", "0", "3", "15", "20", "25", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			// Jake's Ability2 starts at 30, 35 and 40, where the other heroes use 20, 25 and 30.
			Rows.Add(new UpgradesRow("HERO_Jake_Ability2", "0", "3", "30", "35", "40", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Jake_Ability3", "0", "3", "25", "30", "35", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Jake_Ultimate", "0", "1", "40", "0", "0", "1|1|1|1|1|1|1|1|1", "5|5|5|5|5|5|5|5|5", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_Accuracy", "0", "3", "8", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_Dodge", "0", "3", "5", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_HP", "0", "3", "3", "0", "0", "1|1|1|1|1|1|1|1|1", "0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Jake_Strength", "0", "1", "1", "0", "0", "1|1|1|1|1|1|1|1|1", "0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_Level", "0", "1", "0", "0", "0", "100|150|200|250|300|350|400|450|500|0", "", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_BasicAttack", "0", "3", "10", "0", "0", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_Defence", "0", "3", "50", "10", "0", "1|1|1|1|1|1|1|1|1", "2|2|2|2|2|2|2|2|2", "1|1|1|1|1|1|1|1|1", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			// BMO's Ability1 starts lower than the other heroes', at 12, 17 and 22 instead of 15,
			// 20 and 25.
			Rows.Add(new UpgradesRow("HERO_BMO_Ability1", "0", "3", "12", "17", "22", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_BMO_Ability2", "0", "3", "20", "25", "30", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_BMO_Ability3", "0", "3", "25", "30", "35", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_BMO_Ultimate", "0", "1", "40", "0", "0", "1|1|1|1|1|1|1|1|1", "5|5|5|5|5|5|5|5|5", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_Accuracy", "0", "3", "8", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_Dodge", "0", "3", "5", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_HP", "0", "3", "3", "0", "0", "1|1|1|1|1|1|1|1|1", "0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_BMO_Strength", "0", "1", "1", "0", "0", "1|1|1|1|1|1|1|1|1", "0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Level", "0", "1", "0", "0", "0", "100|150|200|250|300|350|400|450|500|0", "", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_BasicAttack", "0", "3", "10", "0", "0", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Defence", "0", "3", "50", "10", "0", "1|1|1|1|1|1|1|1|1", "2|2|2|2|2|2|2|2|2", "1|1|1|1|1|1|1|1|1", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Ability1", "0", "3", "15", "20", "25", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Ability2", "0", "3", "20", "25", "30", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Ability3", "0", "3", "25", "30", "35", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "1|1|1|1|1|1|1|1|1", "50|100|150|200|250|300|350|400|450|500", "3", "5", "7"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Ultimate", "0", "1", "40", "0", "0", "1|1|1|1|1|1|1|1|1", "5|5|5|5|5|5|5|5|5", "", "", "", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Accuracy", "0", "3", "8", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Dodge", "0", "3", "5", "0", "0", "1|1|1|1|1|1|1|1|1", "0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5|0.5", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_HP", "0", "3", "3", "0", "0", "1|1|1|1|1|1|1|1|1", "0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25|0.25", "", "", "50|100|150|200|250|300|350|400|450|500", "0", "0", "0"));
			Rows.Add(new UpgradesRow("HERO_Marceline_Strength", "0", "1", "1", "0", "0", "1|1|1|1|1|1|1|1|1", "0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1|0.1", "", "", "", "0", "0", "0"));
		}
		/// <summary>
		/// The first read runs the NestedUpgrades static initializer, which builds the whole table
		/// once, and later reads return the same object.
		/// </summary>
		public static Upgrades Instance
		{
			get { return NestedUpgrades.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedUpgrades
		{
			static NestedUpgrades() { }
			/// <summary>
			/// The instance is created on first access to NestedUpgrades, which only Instance
			/// reads.
			/// </summary>
			internal static readonly Upgrades instance = new Upgrades();
		}
		/// <summary>
		/// These values must match positions in rowNames and Rows, because GetRow(rowIds) uses them
		/// directly as indexes into Rows.
		/// </summary>
		public enum rowIds
		{
			HERO_Finn_Level = 0,
			HERO_Finn_BasicAttack = 1,
			HERO_Finn_Defence = 2,
			HERO_Finn_Ability1 = 3,
			HERO_Finn_Ability2 = 4,
			HERO_Finn_Ability3 = 5,
			HERO_Finn_Ultimate = 6,
			HERO_Finn_Accuracy = 7,
			HERO_Finn_Dodge = 8,
			HERO_Finn_HP = 9,
			HERO_Finn_Strength = 10,
			HERO_Jake_Level = 11,
			HERO_Jake_BasicAttack = 12,
			HERO_Jake_Defence = 13,
			HERO_Jake_Ability1 = 14,
			HERO_Jake_Ability2 = 15,
			HERO_Jake_Ability3 = 16,
			HERO_Jake_Ultimate = 17,
			HERO_Jake_Accuracy = 18,
			HERO_Jake_Dodge = 19,
			HERO_Jake_HP = 20,
			HERO_Jake_Strength = 21,
			HERO_BMO_Level = 22,
			HERO_BMO_BasicAttack = 23,
			HERO_BMO_Defence = 24,
			HERO_BMO_Ability1 = 25,
			HERO_BMO_Ability2 = 26,
			HERO_BMO_Ability3 = 27,
			HERO_BMO_Ultimate = 28,
			HERO_BMO_Accuracy = 29,
			HERO_BMO_Dodge = 30,
			HERO_BMO_HP = 31,
			HERO_BMO_Strength = 32,
			HERO_Marceline_Level = 33,
			HERO_Marceline_BasicAttack = 34,
			HERO_Marceline_Defence = 35,
			HERO_Marceline_Ability1 = 36,
			HERO_Marceline_Ability2 = 37,
			HERO_Marceline_Ability3 = 38,
			HERO_Marceline_Ultimate = 39,
			HERO_Marceline_Accuracy = 40,
			HERO_Marceline_Dodge = 41,
			HERO_Marceline_HP = 42,
			HERO_Marceline_Strength = 43,
		}
		/// <summary>
		/// Only the constructor fills this map, from rowNames, and it maps each row name to its
		/// rowIds value.
		/// </summary>
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();
		/// <summary>
		/// Index i holds the row named rowNames[i].
		/// </summary>
		public List<UpgradesRow> Rows = new List<UpgradesRow>();
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			// Unlike GetRow(string), this throws from the dictionary indexer for an unknown or
			// null name instead of returning null.
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		public UpgradesRow GetRow(rowIds in_RowID)
		{
			UpgradesRow l_ret = null;
			try
			{
				// For example, rowIds.HERO_BMO_Ability1 is 25, so this returns Rows[25], the BMO
				// Ability1 row.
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
		public UpgradesRow GetRow(string in_RowString)
		{
			UpgradesRow l_ret = null;
			rowIds l_id;
			// A null name and an unknown name both fall through with l_ret still null.
			if (in_RowString != null && m_lookUpTable.TryGetValue(in_RowString, out l_id))
			{
				l_ret = Rows[(int)l_id];
			}
			return l_ret;
		}
	}
}
