namespace Google2u
{
	using System; // System.
	using System.Globalization; // CultureInfo

    using UnityEngine; // Debug

	/// <summary>Row in the spreadsheet table.</summary>
	[Serializable]
	public class BattleConstantsRow : IGoogle2uRow
	{	
		// Columns.
		public string id;
		/// <summary>
		/// Stays 0 when parsing fails, since the constructor only logs the error and does not
		/// assign.
		/// </summary>
		public float value;

		/// <summary>Initializes a new instance of the <see cref="BattleConstantsRow"/> class.</summary>
		// All columns are initialized, in order.
		public BattleConstantsRow(string _id, string _value)
		{
			id = _id;
			
			float valueParsed;
			// NumberStyles.Any with the invariant culture reads "1.5" the same on every device
			// locale, and also accepts thousands separators and currency symbols.
			if (float.TryParse(_value, NumberStyles.Any, CultureInfo.InvariantCulture, out valueParsed)) {
				value = valueParsed;
			} else {
				// Construction goes on after a bad value, so the row keeps a value of 0 instead of
				// throwing.
				UnityEngine.Debug.LogError("Failed To Convert value string: " + _value + " to float");
			}
		}
		
		/// <summary>Gets the length.</summary>
		public int Length { get {return 1;} }
		/// <summary> Indexer to get items within this collection using array index syntax.</summary>
		public string this[int i] { get{return GetStringDataByIndex(i);} }

		/// <summary>Gets the string data by index.</summary>
		public string GetStringDataByIndex(int index)
		{
			string result = string.Empty;
			
			// The id column has no index here, so index 0 is value. Out-of-range indexes give an
			// empty string.
			switch (index) {
			case 0:
				// ToString() with no culture uses the device locale, so 1.5 may come out as "1,5".
				result = value.ToString();
				break;
			}

			return result;
		}
	
		/// <summary>Gets the string data.</summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			
			// Only "value" matches, and the match is case-sensitive. "id" and unknown names give
			// an empty string.
			switch (colID) {
			case "value":
				result = value.ToString();
				break;
			}

			return result;
		}

		/// <summary>For debug purpose.</summary>
		public override string ToString() {
			string s = string.Empty;
			s += "{value : " + value.ToString() + "} ";
			return s;
		}
	}
}
