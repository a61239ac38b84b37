using System.Collections.Generic;

namespace Google2u
{
	/// <summary>
	/// The lookup half of the cutscene text table: the row ids (in the order of rowNames) and the
	/// Instance and GetRow members of the other tables. The rows are in Cutscenes.cs.
	/// </summary>
	public sealed partial class Cutscenes
	{
		public static Cutscenes Instance
		{
			get { return NestedCutscenes.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedCutscenes
		{
			static NestedCutscenes() { }
			internal static readonly Cutscenes instance = new Cutscenes();
		}
		public enum rowIds
		{
			TID_Cinematic_01_BMO_1 = 0,
			TID_Cinematic_01_BMO_2a = 1,
			TID_Cinematic_01_BMO_3 = 2,
			TID_Cinematic_01_BMO_4 = 3,
			TID_Cinematic_01_BMO_5a = 4,
			TID_Cinematic_01_Finn_1a = 5,
			TID_Cinematic_01_Finn_10 = 6,
			TID_Cinematic_01_Finn_11a = 7,
			TID_Cinematic_01_Finn_12b = 8,
			TID_Cinematic_01_Finn_13 = 9,
			TID_Cinematic_01_Finn_2 = 10,
			TID_Cinematic_01_Finn_3 = 11,
			TID_Cinematic_01_Finn_4 = 12,
			TID_Cinematic_01_Finn_5 = 13,
			TID_Cinematic_01_Finn_6a = 14,
			TID_Cinematic_01_Finn_7 = 15,
			TID_Cinematic_01_Finn_8 = 16,
			TID_Cinematic_01_Finn_9 = 17,
			TID_Cinematic_01_Jake_1 = 18,
			TID_Cinematic_01_Jake_10a = 19,
			TID_Cinematic_01_Jake_11a = 20,
			TID_Cinematic_01_Jake_12a = 21,
			TID_Cinematic_01_Jake_13 = 22,
			TID_Cinematic_01_Jake_14 = 23,
			TID_Cinematic_01_Jake_15 = 24,
			TID_Cinematic_01_Jake_2 = 25,
			TID_Cinematic_01_Jake_3 = 26,
			TID_Cinematic_01_Jake_4 = 27,
			TID_Cinematic_01_Jake_5a = 28,
			TID_Cinematic_01_Jake_6 = 29,
			TID_Cinematic_01_Jake_7 = 30,
			TID_Cinematic_01_Jake_8 = 31,
			TID_Cinematic_01_Jake_9a = 32,
			TID_Cinematic_02_Finn_1 = 33,
			TID_Cinematic_02_Finn_2 = 34,
			TID_Cinematic_02_Finn_3 = 35,
			TID_Cinematic_02_Finn_4 = 36,
			TID_Cinematic_02_IceKing_1 = 37,
			TID_Cinematic_02_IceKing_2 = 38,
			TID_Cinematic_02_IceKing_3 = 39,
			TID_Cinematic_02_IceKing_4 = 40,
			TID_Cinematic_02_Jake_1 = 41,
			TID_Cinematic_02_Jake_2 = 42,
			TID_Cinematic_02_Jake_3 = 43,
			TID_Cinematic_02_Jake_4 = 44,
			TID_Cinematic_02_Jake_5 = 45,
			TID_Cinematic_03_Finn_1 = 46,
			TID_Cinematic_03_Finn_2 = 47,
			TID_Cinematic_03_Finn_3 = 48,
			TID_Cinematic_03_IceKing_1 = 49,
			TID_Cinematic_03_IceKing_2 = 50,
			TID_Cinematic_03_IceKing_3 = 51,
			TID_Cinematic_03_Jake_1 = 52,
			TID_Cinematic_04_ColonelCandyCorn_1 = 53,
			TID_Cinematic_04_ColonelCandyCorn_2 = 54,
			TID_Cinematic_04_Finn_1 = 55,
			TID_Cinematic_04_Finn_2 = 56,
			TID_Cinematic_04_Jake_1 = 57,
			TID_Cinematic_04_Jake_2 = 58,
			TID_Cinematic_04_Jake_3 = 59,
			TID_Cinematic_05_Finn_1a = 60,
			TID_Cinematic_05_Finn_2 = 61,
			TID_Cinematic_05_Finn_3a = 62,
			TID_Cinematic_05_Jake_1 = 63,
			TID_Cinematic_05_Jake_2a = 64,
			TID_Cinematic_05_Marceline_1 = 65,
			TID_Cinematic_05_Marceline_2a = 66,
			TID_Cinematic_05_Marceline_3 = 67,
			TID_Cinematic_05_Marceline_4a = 68,
			TID_Cinematic_06_Finn_1a = 69,
			TID_Cinematic_06_Finn_2a = 70,
			TID_Cinematic_06_Finn_3 = 71,
			TID_Cinematic_06_Finn_4 = 72,
			TID_Cinematic_06_Jake_1 = 73,
			TID_Cinematic_06_Marceline_1a = 74,
			TID_Cinematic_06_Marceline_2 = 75,
			TID_Cinematic_06_Marceline_3 = 76,
			TID_Cinematic_07_Finn_1 = 77,
			TID_Cinematic_07_Finn_2a = 78,
			TID_Cinematic_07_Finn_3c = 79,
			TID_Cinematic_07_Finn_4a = 80,
			TID_Cinematic_07_Jake_1a = 81,
			TID_Cinematic_07_Jake_2 = 82,
			TID_Cinematic_07_Jake_3a = 83,
			TID_Cinematic_07_PeppermintButler_1c = 84,
			TID_Cinematic_07_PeppermintButler_2b = 85,
			TID_Cinematic_07_PeppermintButler_3a = 86,
			TID_Cinematic_07_PeppermintButler_4 = 87,
			TID_Cinematic_07_PeppermintButler_5 = 88,
			TID_Cinematic_07_Todd_1b = 89,
			TID_Cinematic_08_Finn_1a = 90,
			TID_Cinematic_08_Finn_2 = 91,
			TID_Cinematic_08_Finn_3 = 92,
			TID_Cinematic_08_Jake_1 = 93,
			TID_Cinematic_08_Jake_2 = 94,
			TID_Cinematic_08_Jake_3 = 95,
			TID_Cinematic_08_Jake_4 = 96,
			TID_Cinematic_08_PeppermintButler_1 = 97,
			TID_Cinematic_08_PeppermintButler_2b = 98,
			TID_Cinematic_08_PeppermintButler_3 = 99,
			TID_Cinematic_08_PeppermintButler_4a = 100,
			TID_Cinematic_08_Todd_1 = 101,
			TID_Cinematic_09A_Finn_1 = 102,
			TID_Cinematic_09A_Finn_2 = 103,
			TID_Cinematic_09A_Finn_3b = 104,
			TID_Cinematic_09A_Finn_4a = 105,
			TID_Cinematic_09A_Jake_1 = 106,
			TID_Cinematic_09A_Jake_2a = 107,
			TID_Cinematic_09A_Marceline_1a = 108,
			TID_Cinematic_09A_Marceline_2a = 109,
			TID_Cinematic_09A_PrincessBubblegum_1 = 110,
			TID_Cinematic_09A_PrincessBubblegum_2 = 111,
			TID_Cinematic_09A_PrincessBubblegum_3 = 112,
			TID_Cinematic_09B_Fern_1a = 113,
			TID_Cinematic_09B_Fern_2 = 114,
			TID_Cinematic_09B_Fern_3 = 115,
			TID_Cinematic_09B_Finn_1a = 116,
			TID_Cinematic_09B_Finn_2a = 117,
			TID_Cinematic_09B_Finn_3a = 118,
			TID_Cinematic_09B_Finn_4a = 119,
			TID_Cinematic_09B_Jake_1 = 120,
			TID_Cinematic_10_Finn_1 = 121,
			TID_Cinematic_10_Finn_2a = 122,
			TID_Cinematic_10_Finn_3 = 123,
			TID_Cinematic_10_Finn_4 = 124,
			TID_Cinematic_10_Finn_5a = 125,
			TID_Cinematic_10_Finn_6a = 126,
			TID_Cinematic_10_Jake_1 = 127,
			TID_Cinematic_10_Jake_2 = 128,
			TID_Cinematic_10_Jake_3c = 129,
			TID_Cinematic_10_Marceline_1a = 130,
			TID_Cinematic_10_Marceline_2 = 131,
			TID_Cinematic_10_PrincessBubblegum_4 = 132,
			TID_Cinematic_10_PrincessBubblegum_5 = 133,
			TID_Cinematic_10_PrincessBubblegum_6a = 134,
			TID_Cinematic_10_PrincessBubblegum_7a = 135,
			TID_Cinematic_10_PrincessBubblegum_8a = 136,
			TID_Cinematic_10_PrincessBubblegum_9a = 137,
			TID_Cinematic_11_Finn_1 = 138,
			TID_Cinematic_11_Finn_2a = 139,
			TID_Cinematic_11_Finn_3 = 140,
			TID_Cinematic_11_IceKing_1a = 141,
			TID_Cinematic_11_IceKing_2 = 142,
			TID_Cinematic_11_IceKing_3 = 143,
			TID_Cinematic_11_IceKing_4 = 144,
			TID_Cinematic_11_IceKing_5 = 145,
			TID_Cinematic_11_Jake_1 = 146,
			TID_Cinematic_11_PrincessBubblegum_10 = 147,
			TID_Cinematic_12_Finn_1a = 148,
			TID_Cinematic_12_Finn_2 = 149,
			TID_Cinematic_12_Jake_1 = 150,
			TID_Cinematic_12_Jake_2 = 151,
			TID_Cinematic_12_PrincessBubblegum_11 = 152,
			TID_Cinematic_12_PrincessBubblegum_12a = 153,
			TID_Cinematic_12_PrincessBubblegum_13 = 154,
			TID_Cinematic_12_PrincessBubblegum_14 = 155,
			TID_Cinematic_13_BMO_1 = 156,
			TID_Cinematic_13_Finn_1 = 157,
			TID_Cinematic_13_Finn_2a = 158,
			TID_Cinematic_13_Jake_1 = 159,
			TID_Cinematic_13_Jake_2 = 160,
			TID_Cinematic_13_LSP_0 = 161,
			TID_Cinematic_13_LSP_1b = 162,
			TID_Cinematic_13_LSP_2a = 163,
			TID_Cinematic_14_BMO_1a = 164,
			TID_Cinematic_14_BMO_2 = 165,
			TID_Cinematic_14_BMO_3a = 166,
			TID_Cinematic_14_BMO_4 = 167,
			TID_Cinematic_14_BMO_5 = 168,
			TID_Cinematic_14_BMO_6 = 169,
			TID_Cinematic_14_BMO_7b = 170,
			TID_Cinematic_14_Finn_1 = 171,
			TID_Cinematic_14_Finn_2 = 172,
			TID_Cinematic_14_Finn_3 = 173,
			TID_Cinematic_14_Finn_4 = 174,
			TID_Cinematic_14_Finn_5 = 175,
			TID_Cinematic_14_Jake_1 = 176,
			TID_Cinematic_14_Jake_2a = 177,
			TID_Cinematic_14_LSP_1 = 178,
			TID_Cinematic_14_LSP_2 = 179,
			TID_Cinematic_14_Marceline_1 = 180,
			TID_Cinematic_14_Marceline_2 = 181,
			TID_Cinematic_15_Finn_1 = 182,
			TID_Cinematic_15_Jake_1 = 183,
			TID_Cinematic_15_MotherVarmint_1 = 184,
			TID_Cinematic_16_BMO_1 = 185,
			TID_Cinematic_16_Finn_1a = 186,
			TID_Cinematic_16_Finn_2a = 187,
			TID_Cinematic_16_Finn_3 = 188,
			TID_Cinematic_16_Finn_4 = 189,
			TID_Cinematic_16_Jake_1b = 190,
			TID_Cinematic_16_PrincessBubblegum_15c = 191,
			TID_Cinematic_16_PrincessBubblegum_16 = 192,
			TID_Cinematic_17_CinnamonBun_1 = 193,
			TID_Cinematic_17_CinnamonBun_2 = 194,
			TID_Cinematic_17_CinnamonBun_3a = 195,
			TID_Cinematic_17_CinnamonBun_3b = 196,
			TID_Cinematic_17_CinnamonBun_4 = 197,
			TID_Cinematic_17_CinnamonBun_5 = 198,
			TID_Cinematic_17_BMO_1 = 199,
			TID_Cinematic_17_Finn_1 = 200,
			TID_Cinematic_17_Finn_2 = 201,
			TID_Cinematic_17_Finn_2a = 202,
			TID_Cinematic_17_Finn_3 = 203,
			TID_Cinematic_17_Finn_4 = 204,
			TID_Cinematic_17_Jake_1a = 205,
			TID_Cinematic_17_Jake_2a = 206,
			TID_Cinematic_17_Jake_3a = 207,
			TID_Cinematic_18_Finn_1 = 208,
			TID_Cinematic_18_Finn_2 = 209,
			TID_Cinematic_18_FlamePrincess_1a = 210,
			TID_Cinematic_18_FlamePrincess_2 = 211,
			TID_Cinematic_18_FlamePrincess_3 = 212,
			TID_Cinematic_18_Jake_1 = 213,
			TID_Cinematic_19_Finn_1 = 214,
			TID_Cinematic_19_Finn_2 = 215,
			TID_Cinematic_19_FlamePrincess_1 = 216,
			TID_Cinematic_19_Jake_1 = 217,
			TID_Cinematic_20_Fern_1 = 218,
			TID_Cinematic_20_Fern_2 = 219,
			TID_Cinematic_20_Fern_3 = 220,
			TID_Cinematic_20_Fern_4 = 221,
			TID_Cinematic_20_Fern_5 = 222,
			TID_Cinematic_20_Fern_6 = 223,
			TID_Cinematic_20_Finn_1 = 224,
			TID_Cinematic_20_Finn_2 = 225,
			TID_Cinematic_20_Finn_3 = 226,
			TID_Cinematic_20_Finn_4 = 227,
			TID_Cinematic_20_Jake_1 = 228,
			TID_Cinematic_20_Jake_2 = 229,
			TID_Cinematic_20b_Finn_1 = 230,
			TID_Cinematic_20b_Finn_2 = 231,
			TID_Cinematic_20b_FlamePrincess_1 = 232,
			TID_Cinematic_20b_FlamePrincess_2 = 233,
			TID_Cinematic_20b_FlamePrincess_3 = 234,
			TID_Cinematic_20b_Jake_1 = 235,
			TID_Cinematic_20b_Jake_2 = 236,
			TID_Cinematic_21_Finn_1 = 237,
			TID_Cinematic_21_Finn_2 = 238,
			TID_Cinematic_21_Finn_3a = 239,
			TID_Cinematic_21_Jake_1b = 240,
			TID_Cinematic_21_Jake_2 = 241,
			TID_Cinematic_21_Jake_3 = 242,
			TID_Cinematic_21_Torcho_1b = 243,
			TID_Cinematic_21_Torcho_2 = 244,
			TID_Cinematic_21_Torcho_3c = 245,
			TID_Cinematic_21_Torcho_4 = 246,
			TID_Cinematic_21_Torcho_5 = 247,
			TID_Cinematic_21_Torcho_6 = 248,
			TID_Cinematic_22_Finn_1 = 249,
			TID_Cinematic_22_Finn_2 = 250,
			TID_Cinematic_22_Finn_3 = 251,
			TID_Cinematic_22_Finn_4 = 252,
			TID_Cinematic_22_Finn_5 = 253,
			TID_Cinematic_22_FlamePrincess_1a = 254,
			TID_Cinematic_22_FlamePrincess_2 = 255,
			TID_Cinematic_22_FlamePrincess_3 = 256,
			TID_Cinematic_22_Jake_1 = 257,
			TID_Cinematic_22_Jake_2b = 258,
			TID_Cinematic_22_Jake_3 = 259,
			TID_Cinematic_22_Torcho_7a = 260,
			TID_Cinematic_23_Chicle_1 = 261,
			TID_Cinematic_23_Chicle_2b = 262,
			TID_Cinematic_23_Chicle_3b = 263,
			TID_Cinematic_23_Fern_1a = 264,
			TID_Cinematic_23_Finn_1 = 265,
			TID_Cinematic_23_Finn_10 = 266,
			TID_Cinematic_23_Finn_11 = 267,
			TID_Cinematic_23_Finn_2 = 268,
			TID_Cinematic_23_Finn_3 = 269,
			TID_Cinematic_23_Finn_4 = 270,
			TID_Cinematic_23_Finn_5 = 271,
			TID_Cinematic_23_Finn_6 = 272,
			TID_Cinematic_23_Finn_7 = 273,
			TID_Cinematic_23_Finn_8 = 274,
			TID_Cinematic_23_Finn_9a = 275,
			TID_Cinematic_23_Gumbald_1 = 276,
			TID_Cinematic_23_Gumbald_2a = 277,
			TID_Cinematic_23_Gumbald_3a = 278,
			TID_Cinematic_23_Gumbald_4a = 279,
			TID_Cinematic_23_IceKing_1a = 280,
			TID_Cinematic_23_IceKing_10 = 281,
			TID_Cinematic_23_IceKing_2 = 282,
			TID_Cinematic_23_IceKing_3 = 283,
			TID_Cinematic_23_IceKing_4a = 284,
			TID_Cinematic_23_IceKing_5a = 285,
			TID_Cinematic_23_IceKing_6 = 286,
			TID_Cinematic_23_IceKing_7 = 287,
			TID_Cinematic_23_IceKing_8 = 288,
			TID_Cinematic_23_IceKing_9b = 289,
			TID_Cinematic_23_Jake_1 = 290,
			TID_Cinematic_23_Jake_2 = 291,
			TID_Cinematic_23_Jake_3 = 292,
			TID_Cinematic_23_Jake_4 = 293,
			TID_Cinematic_23_Jake_5 = 294,
			TID_Cinematic_23_Jake_6 = 295,
			TID_Cinematic_24_BananaGuard_1 = 296,
			TID_Cinematic_24_BMO_1 = 297,
			TID_Cinematic_24_BMO_2 = 298,
			TID_Cinematic_24_Finn_1 = 299,
			TID_Cinematic_24_Finn_2 = 300,
			TID_Cinematic_24_Finn_3 = 301,
			TID_Cinematic_24_Finn_4 = 302,
			TID_Cinematic_24_Jake_1 = 303,
			TID_Cinematic_24_Jake_2 = 304,
			TID_Cinematic_24_Jake_3 = 305,
			TID_Cinematic_25_Jake_liftlite_03 = 306,
			TID_Cinematic_25_BananaGuard_1 = 307,
			TID_Cinematic_25_BananaGuard_2 = 308,
			TID_Cinematic_25_Chicle_1 = 309,
			TID_Cinematic_25_Fern_1a = 310,
			TID_Cinematic_25_Finn_1 = 311,
			TID_Cinematic_25_Finn_2 = 312,
			TID_Cinematic_25_Gumbald_SlapHarmonica_08 = 313,
			TID_Cinematic_25_Gumbald_1 = 314,
			TID_Cinematic_25_Gumbald_Laughter_01 = 315,
			TID_Cinematic_25_IceKing_1 = 316,
			TID_Cinematic_25_IceKing_2 = 317,
			TID_Cinematic_25_Jake_1 = 318,
			TID_Cinematic_25_Jake_2 = 319,
			TID_Cinematic_25_Jake_3 = 320,
			TID_Cinematic_25_QGEN_jake003 = 321,
			TID_Cinematic_25_PrincessBubblegum_17c = 322,
			TID_Cinematic_25_PrincessBubblegum_18 = 323,
		}
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow l_ret = null;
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
		public CutscenesRow GetRow(rowIds in_RowID)
		{
			CutscenesRow l_ret = null;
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
		public CutscenesRow GetRow(string in_RowString)
		{
			CutscenesRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// Tries the id, then the id + "_PC", then the id + "_All_Platforms"; null when none is a row.
		/// </summary>
		public CutscenesRow GetSafeRow(string in_RowString)
		{
			CutscenesRow l_ret = null;
			try
			{
				l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			}
			catch (System.Exception)
			{
				try
				{
					l_ret = Rows[(int)m_lookUpTable[in_RowString + "_PC"]];
				}
				catch (System.Exception)
				{
					try
					{
						l_ret = Rows[(int)m_lookUpTable[in_RowString + "_All_Platforms"]];
					}
					catch (System.Exception)
					{
					}
				}
			}
			return l_ret;
		}
		public bool HasRow(string in_RowString)
		{
			return m_lookUpTable.ContainsKey(in_RowString);
		}
	}
}
