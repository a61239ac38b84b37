/*
 * Holds one row of a localized cutscene text table: an ID plus one string per language column. The
 * language strings can be read by numeric index, by column name, or together as one debug string.
 * Index and name lookups cover only the six language columns, never Text_ID.
 */
using UnityEngine; 
using System; 
using Google2u;

namespace Google2u { 
[Serializable]
public class CutscenesRow : IGoogle2uRow { 
	public string Text_ID;
	public string en;
	public string fr;
	public string de;
	public string it;
	public string es;
	public string es_419;

	public CutscenesRow(string _Text_ID, string _en, string _fr, string _de, string _it, string _es, string _es_419 )
	{ 
		Text_ID = _Text_ID;
		en = _en;
		fr = _fr;
		de = _de;
		it = _it;
		es = _es;
		es_419 = _es_419;
	}

	/// <summary>
	/// Counts only the six language columns, so valid indexes run 0 (en) through 5 (es_419).
	/// </summary>
	public int Length { get { return 6; } }

	public string this[int i]
	{
		get { 
			return GetStringDataByIndex(i);
		}
	}

	/// <summary>
	/// Any index outside 0 to 5, such as 6 or -1, matches no case and returns string.Empty.
	/// </summary>
	public string GetStringDataByIndex(int index){
		string stringData = string.Empty;

		switch(index) { 
			case 0:
				stringData = en.ToString();
				break;
			case 1:
				stringData = fr.ToString();
				break;
			case 2:
				stringData = de.ToString();
				break;
			case 3:
				stringData = it.ToString();
				break;
			case 4:
				stringData = es.ToString();
				break;
			case 5:
				stringData = es_419.ToString();
				break;
		}
		return stringData;
	}

	/// <summary>
	/// Matching is exact and case-sensitive, so "EN" or "Text_ID" returns string.Empty.
	/// </summary>
	public string GetStringData(string colID){
		string stringData = string.Empty;

		switch(colID) { 
			case "en":
				stringData = en.ToString();
				break;
			case "fr":
				stringData = fr.ToString();
				break;
			case "de":
				stringData = de.ToString();
				break;
			case "it":
				stringData = it.ToString();
				break;
			case "es":
				stringData = es.ToString();
				break;
			case "es_419":
				stringData = es_419.ToString();
				break;
		}
		return stringData;
	}

	/// <summary>
	/// Produces text like "{en : Hi} {fr : Salut} ", with a trailing space after each pair and no
	/// Text_ID.
	/// </summary>
	public override string ToString()
	{ 
		string rowString = string.Empty;
		rowString += "{en : " + en.ToString() + "} ";
		rowString += "{fr : " + fr.ToString() + "} ";
		rowString += "{de : " + de.ToString() + "} ";
		rowString += "{it : " + it.ToString() + "} ";
		rowString += "{es : " + es.ToString() + "} ";
		rowString += "{es_419 : " + es_419.ToString() + "} ";
		return rowString;
	}

} 
}
