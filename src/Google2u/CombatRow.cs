namespace Google2u
{
	using System; // System.
	using System.Globalization; // CultureInfo

	/// <summary>Row in the spreadsheet table.</summary>
	[Serializable]
	public class CombatRow : IGoogle2uRow
	{	
		// Columns.
		public string id;
		/// <summary>
		/// The id column is not counted in Length, so the six language columns are indexes 0 to 5
		/// in this order.
		/// </summary>
		public string en;
		public string fr;
		public string es;
		public string de;
		public string it;
		public string es_419;

		/// <summary>Initializes a new instance of the <see cref="CombatRow"/> class.</summary>
		// All columns are initialized, in order.
		public CombatRow(string _id, string _en, string _fr, string _es, string _de, string _it, string _es_419)
		{
			id = _id;
			en = _en;
			fr = _fr;
			es = _es;
			de = _de;
			it = _it;
			es_419 = _es_419;
		}
		
		/// <summary>Gets the length.</summary>
		public int Length { get {return 6;} }
		/// <summary> Indexer to get items within this collection using array index syntax.</summary>
		public string this[int i] { get{return GetStringDataByIndex(i);} }

		/// <summary>Gets the string data by index.</summary>
		public string GetStringDataByIndex(int index)
		{
			string result = string.Empty;
			
			// The index order must match the field order above and Length of 6. Any other index
			// gives an empty string.
			switch (index) {
			case 0:
				// A null cell throws here, because ToString() is called on the field rather than
				// on a checked value.
				result = en.ToString();
				break;
			case 1:
				result = fr.ToString();
				break;
			case 2:
				result = es.ToString();
				break;
			case 3:
				result = de.ToString();
				break;
			case 4:
				result = it.ToString();
				break;
			case 5:
				result = es_419.ToString();
				break;
			}

			return result;
		}
	
		/// <summary>Gets the string data.</summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			
			// Column names are matched exactly and case-sensitively, so "ES_419" or "id" give an
			// empty string.
			switch (colID) {
			case "en":
				result = en.ToString();
				break;
			case "fr":
				result = fr.ToString();
				break;
			case "es":
				result = es.ToString();
				break;
			case "de":
				result = de.ToString();
				break;
			case "it":
				result = it.ToString();
				break;
			case "es_419":
				result = es_419.ToString();
				break;
			}

			return result;
		}

		/// <summary>For debug purpose.</summary>
		public override string ToString() {
			string s = string.Empty;
			// Every language is included, so a single null field makes this debug string throw.
			s += "{en : " + en.ToString() + "} ";
			s += "{fr : " + fr.ToString() + "} ";
			s += "{es : " + es.ToString() + "} ";
			s += "{de : " + de.ToString() + "} ";
			s += "{it : " + it.ToString() + "} ";
			s += "{es_419 : " + es_419.ToString() + "} ";
			return s;
		}
	}
}
