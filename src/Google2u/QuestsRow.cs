namespace Google2u
{
	using System;

	/// <summary>Row in the spreadsheet table: a text key and its six translations.</summary>
	[Serializable]
	public class QuestsRow : IGoogle2uRow
	{
		/// <summary>The key; not a column, so index and column lookups never return it.</summary>
		public string id;
		public string en;
		public string fr;
		public string de;
		public string it;
		public string es;
		public string es_419;

		/// <summary>Columns in the order the table passes them: key, en, fr, de, it, es, es_419.</summary>
		public QuestsRow(string _id, string _en, string _fr, string _de, string _it, string _es, string _es_419)
		{
			id = _id;
			en = _en;
			fr = _fr;
			de = _de;
			it = _it;
			es = _es;
			es_419 = _es_419;
		}

		/// <summary>Language codes match exactly; an unknown code gives an empty string.</summary>
		public string GetStringData(string colID)
		{
			string result = string.Empty;
			switch (colID)
			{
			case "en":
				result = en.ToString();
				break;
			case "fr":
				result = fr.ToString();
				break;
			case "de":
				result = de.ToString();
				break;
			case "it":
				result = it.ToString();
				break;
			case "es":
				result = es.ToString();
				break;
			case "es_419":
				result = es_419.ToString();
				break;
			}
			return result;
		}
	}
}
