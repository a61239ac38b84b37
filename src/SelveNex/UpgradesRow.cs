/*
 * Holds one row of upgrade data: the constructor turns text cells into typed fields, and the two
 * getters turn those fields back into text. Every scalar cell goes through ParseInt or ParseFloat,
 * and every list cell goes through ParseIntList or ParseFloatList, which split it on "|" and parse
 * each piece the same way, so one failure rule covers both. GetStringData maps a column name to a
 * position, GetStringDataByIndex formats the field at that position with the invariant culture,
 * and lists are rebuilt with Join, so the text goes back in the same form the constructor reads.
 */
using System.Collections.Generic;
using System.Globalization;
using Google2u;

namespace Sellaren.SelveNex
{
    /// <summary>
    /// One row of the Upgrades table. List cells are "|"-separated ("1|1|2"); an empty cell gives an
    /// empty list. A cell that does not parse is logged and leaves its field at 0.
    /// </summary>
    [System.Serializable]
    public class UpgradesRow : IGoogle2uRow
    {
        public string ID;
        public int StartingValue;
        public int UpgradesPerLevel;
        public float StartingPower;
        public float StartingPower2;
        public float StartingPower3;
        public List<int> ValueIncrement = new List<int>();
        public List<float> PowerIncrement = new List<float>();
        public List<float> PowerIncrement2 = new List<float>();
        public List<float> PowerIncrement3 = new List<float>();
        public List<int> DoshCost = new List<int>();
        public int Sub_1;
        public int Sub_2;
        public int Sub_3;

        /// <summary>
        /// Arguments come in column order with ID first, and ID is stored exactly as given. A null
        /// list cell throws from Split, while a null scalar cell fails TryParse and is logged like
        /// any other bad text.
        /// </summary>
        public UpgradesRow(string _ID, string _StartingValue, string _UpgradesPerLevel, string _StartingPower, string _StartingPower2, string _StartingPower3, string _ValueIncrement, string _PowerIncrement, string _PowerIncrement2, string _PowerIncrement3, string _DoshCost, string _Sub_1, string _Sub_2, string _Sub_3)
        {
            ID = _ID;
            StartingValue = ParseInt("StartingValue", _StartingValue);
            UpgradesPerLevel = ParseInt("UpgradesPerLevel", _UpgradesPerLevel);
            StartingPower = ParseFloat("StartingPower", _StartingPower);
            StartingPower2 = ParseFloat("StartingPower2", _StartingPower2);
            StartingPower3 = ParseFloat("StartingPower3", _StartingPower3);
            // The list fields are filled in place. They are new and empty at this point, so each
            // ends with one entry per non-empty piece of its cell.
            ParseIntList("ValueIncrement", _ValueIncrement, ValueIncrement);
            ParseFloatList("PowerIncrement", _PowerIncrement, PowerIncrement);
            ParseFloatList("PowerIncrement2", _PowerIncrement2, PowerIncrement2);
            ParseFloatList("PowerIncrement3", _PowerIncrement3, PowerIncrement3);
            ParseIntList("DoshCost", _DoshCost, DoshCost);
            Sub_1 = ParseInt("Sub_1", _Sub_1);
            Sub_2 = ParseInt("Sub_2", _Sub_2);
            Sub_3 = ParseInt("Sub_3", _Sub_3);
        }

        static int ParseInt(string column, string cell)
        {
            int value;
            // NumberStyles.Any with the invariant culture accepts more than plain digits: "1,000"
            // gives 1000 and "(5)" gives -5, while "2.5" fails because its fraction is not zero.
            // When parsing fails, TryParse sets value to 0, and that is what the caller gets.
            if (!int.TryParse(cell, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                UnityEngine.Debug.LogError("Failed To Convert " + column + " string: " + cell + " to int");
            }
            return value;
        }

        static float ParseFloat(string column, string cell)
        {
            float value;
            // Comma is the invariant group separator and its position is not checked, so "1,5"
            // reads as 15, not 1.5; only "." marks a fraction.
            if (!float.TryParse(cell, NumberStyles.Any, CultureInfo.InvariantCulture, out value))
            {
                UnityEngine.Debug.LogError("Failed To Convert " + column + " string: " + cell + " to float");
            }
            return value;
        }

        static void ParseIntList(string column, string cell, List<int> list)
        {
            // RemoveEmptyEntries drops only zero-length pieces. "1||2" gives [1, 2], but in "1|
            // |2" the blank piece is kept, trims to "", fails, is logged and adds 0, giving [1, 0,
            // 2].
            string[] parts = cell.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                list.Add(ParseInt(column, parts[i].Trim()));
            }
        }

        static void ParseFloatList(string column, string cell, List<float> list)
        {
            string[] parts = cell.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parts.Length; i++)
            {
                list.Add(ParseFloat(column, parts[i].Trim()));
            }
        }

        /// <summary>
        /// Index 0 is StartingValue, not ID. Lists come back "|"-separated. Any other index gives an
        /// empty string.
        /// </summary>
        public string GetStringDataByIndex(int index)
        {
            // Positions follow the constructor's order with ID left out, so ID cannot be read back
            // here or through GetStringData. A cell that failed to parse comes back as "0", not as
            // its original text.
            switch (index)
            {
                case 0: return StartingValue.ToString(CultureInfo.InvariantCulture);
                case 1: return UpgradesPerLevel.ToString(CultureInfo.InvariantCulture);
                case 2: return StartingPower.ToString(CultureInfo.InvariantCulture);
                case 3: return StartingPower2.ToString(CultureInfo.InvariantCulture);
                case 4: return StartingPower3.ToString(CultureInfo.InvariantCulture);
                case 5: return Join(ValueIncrement);
                case 6: return Join(PowerIncrement);
                case 7: return Join(PowerIncrement2);
                case 8: return Join(PowerIncrement3);
                case 9: return Join(DoshCost);
                case 10: return Sub_1.ToString(CultureInfo.InvariantCulture);
                case 11: return Sub_2.ToString(CultureInfo.InvariantCulture);
                case 12: return Sub_3.ToString(CultureInfo.InvariantCulture);
            }
            return string.Empty;
        }

        /// <summary>
        /// Column names match exactly; UpgradeManager reads "Sub_1" to "Sub_3" (the hero level that
        /// unlocks each sub-ability). An unknown name gives an empty string.
        /// </summary>
        public string GetStringData(string colID)
        {
            // The match is case-sensitive, so "sub_1" or "ID" gives an empty string.
            switch (colID)
            {
                case "StartingValue": return GetStringDataByIndex(0);
                case "UpgradesPerLevel": return GetStringDataByIndex(1);
                case "StartingPower": return GetStringDataByIndex(2);
                case "StartingPower2": return GetStringDataByIndex(3);
                case "StartingPower3": return GetStringDataByIndex(4);
                case "ValueIncrement": return GetStringDataByIndex(5);
                case "PowerIncrement": return GetStringDataByIndex(6);
                case "PowerIncrement2": return GetStringDataByIndex(7);
                case "PowerIncrement3": return GetStringDataByIndex(8);
                case "DoshCost": return GetStringDataByIndex(9);
                case "Sub_1": return GetStringDataByIndex(10);
                case "Sub_2": return GetStringDataByIndex(11);
                case "Sub_3": return GetStringDataByIndex(12);
            }
            return string.Empty;
        }

        static string Join<T>(List<T> list)
        {
            // [1, 2, 3] gives "1|2|3", and an empty list gives an empty string, which is the text
            // that parses back to an empty list.
            string s = string.Empty;
            for (int i = 0; i < list.Count; i++)
            {
                if (i > 0)
                {
                    s += "|";
                }
                // The invariant culture writes a float element such as 0.5 as "0.5", which
                // ParseFloatList reads back unchanged.
                s += System.Convert.ToString(list[i], CultureInfo.InvariantCulture);
            }
            return s;
        }
    }
}
