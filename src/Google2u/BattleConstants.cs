/*
 * Static table of named battle constants, built once on first use of Instance. The constructor
 * maps each name in rowNames to its position and appends one BattleConstantsRow per name in the
 * same order, each value held as text. A row is found either by rowIds, which indexes Rows
 * directly, or by name through the lookup dictionary, where an unknown name gives null.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// Battle tuning values. Rows 7 to 27 are the chance-to-hit percentages PawnInfo reads by index
	/// (accuracy minus agility, 0 for below, 1 for equal); the rows named after DefenceType hold the
	/// fraction of attack power added (or, when negative, removed) against that defence.
	/// </summary>
	public sealed class BattleConstants : IGoogle2uDB
	{
		/// <summary>
		/// Position here fixes both the rowIds value and the Rows index. The ChanceToHit rows must
		/// stay contiguous and in numeric order, because they are read by index.
		/// </summary>
		public string[] rowNames = new string[] {
			"HealthPerHeart",
			"SegmentsPerHeart",
			"RandomDamageModifier",
			"PooBrainAttackModifier",
			"ShockedAttackModifier",
			"OverheatAttackModifier",
			"FreezedSpeedModifier",
			"ChanceToHit_0",
			"ChanceToHit_1",
			"ChanceToHit_2",
			"ChanceToHit_3",
			"ChanceToHit_4",
			"ChanceToHit_5",
			"ChanceToHit_6",
			"ChanceToHit_7",
			"ChanceToHit_8",
			"ChanceToHit_9",
			"ChanceToHit_10",
			"ChanceToHit_11",
			"ChanceToHit_12",
			"ChanceToHit_13",
			"ChanceToHit_14",
			"ChanceToHit_15",
			"ChanceToHit_16",
			"ChanceToHit_17",
			"ChanceToHit_18",
			"ChanceToHit_19",
			"ChanceToHit_20",
			"FlumpedDamageMultiplier",
			"ReviveAfterBattleHealth",
			"ExtremlyWeak",
			"VeryWeak",
			"Weak",
			"SomeEffect",
			"Strong",
			"VeryStrong",
		};
		private BattleConstants()
		{
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// HealthPerHeart and SegmentsPerHeart are both 4; like every value in this table, they
			// are stored as text strings.
			Rows.Add(new BattleConstantsRow("HealthPerHeart", "4"));
			Rows.Add(new BattleConstantsRow("SegmentsPerHeart", "4"));
			Rows.Add(new BattleConstantsRow("RandomDamageModifier", "0.1"));
			Rows.Add(new BattleConstantsRow("PooBrainAttackModifier", "0.5"));
			Rows.Add(new BattleConstantsRow("ShockedAttackModifier", "0.1"));
			Rows.Add(new BattleConstantsRow("OverheatAttackModifier", "0.1"));
			Rows.Add(new BattleConstantsRow("FreezedSpeedModifier", "1"));
			// ChanceToHit_0 is 50 and _1 jumps to 70. Each later step then adds 2 up to 94 at _13,
			// then 1 per step up to 100 at _19, and _20 repeats 100. Example: _5 is 70 + 4 × 2 =
			// 78.
			Rows.Add(new BattleConstantsRow("ChanceToHit_0", "50"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_1", "70"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_2", "72"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_3", "74"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_4", "76"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_5", "78"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_6", "80"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_7", "82"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_8", "84"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_9", "86"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_10", "88"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_11", "90"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_12", "92"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_13", "94"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_14", "95"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_15", "96"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_16", "97"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_17", "98"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_18", "99"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_19", "100"));
			Rows.Add(new BattleConstantsRow("ChanceToHit_20", "100"));
			Rows.Add(new BattleConstantsRow("FlumpedDamageMultiplier", "0.5"));
			Rows.Add(new BattleConstantsRow("ReviveAfterBattleHealth", "0.25"));
			// Ordered from largest bonus to largest reduction: 1, 0.5, 0.25, 0, -0.25, -0.5. Read
			// as the class summary describes, an attack of power 12 gains 12 × 0.5 = 6 against
			// VeryWeak for 18, and loses 12 × 0.25 = 3 against Strong for 9; SomeEffect leaves it
			// at 12.
			Rows.Add(new BattleConstantsRow("ExtremlyWeak", "1"));
			Rows.Add(new BattleConstantsRow("VeryWeak", "0.5"));
			Rows.Add(new BattleConstantsRow("Weak", "0.25"));
			Rows.Add(new BattleConstantsRow("SomeEffect", "0"));
			Rows.Add(new BattleConstantsRow("Strong", "-0.25"));
			Rows.Add(new BattleConstantsRow("VeryStrong", "-0.5"));
		}
		public static BattleConstants Instance
		{
			get { return NestedBattleConstants.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedBattleConstants
		{
			static NestedBattleConstants() { }
			internal static readonly BattleConstants instance = new BattleConstants();
		}
		public enum rowIds
		{
			HealthPerHeart = 0,
			SegmentsPerHeart = 1,
			RandomDamageModifier = 2,
			PooBrainAttackModifier = 3,
			ShockedAttackModifier = 4,
			OverheatAttackModifier = 5,
			FreezedSpeedModifier = 6,
			ChanceToHit_0 = 7,
			ChanceToHit_1 = 8,
			ChanceToHit_2 = 9,
			ChanceToHit_3 = 10,
			ChanceToHit_4 = 11,
			ChanceToHit_5 = 12,
			ChanceToHit_6 = 13,
			ChanceToHit_7 = 14,
			ChanceToHit_8 = 15,
			ChanceToHit_9 = 16,
			ChanceToHit_10 = 17,
			ChanceToHit_11 = 18,
			ChanceToHit_12 = 19,
			ChanceToHit_13 = 20,
			ChanceToHit_14 = 21,
			ChanceToHit_15 = 22,
			ChanceToHit_16 = 23,
			ChanceToHit_17 = 24,
			ChanceToHit_18 = 25,
			ChanceToHit_19 = 26,
			ChanceToHit_20 = 27,
			FlumpedDamageMultiplier = 28,
			ReviveAfterBattleHealth = 29,
			ExtremlyWeak = 30,
			VeryWeak = 31,
			Weak = 32,
			SomeEffect = 33,
			Strong = 34,
			VeryStrong = 35,
		}
		/// <summary>
		/// Case-sensitive name lookup built by the constructor, holding one key per rowNames entry,
		/// 36 in all.
		/// </summary>
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();
		public List<BattleConstantsRow> Rows = new List<BattleConstantsRow>();
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// Indexes Rows straight by the enum value, with no dictionary lookup, so each rowIds
		/// member from 0 to 35 maps to its row.
		/// </summary>
		public BattleConstantsRow GetRow(rowIds in_RowID)
		{
			BattleConstantsRow l_ret = null;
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
		public BattleConstantsRow GetRow(string in_RowString)
		{
			BattleConstantsRow l_ret = null;
			rowIds l_id;
			if (in_RowString != null && m_lookUpTable.TryGetValue(in_RowString, out l_id))
			{
				l_ret = Rows[(int)l_id];
			}
			return l_ret;
		}
		/// <summary>
		/// Checks names only; a null name throws ArgumentNullException from the dictionary.
		/// </summary>
		public bool HasRow(string in_RowString)
		{
			return m_lookUpTable.ContainsKey(in_RowString);
		}
	}
}
