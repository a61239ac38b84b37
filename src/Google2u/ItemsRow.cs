namespace Google2u
{
using System;
using UnityEngine;

	/// <summary>
	/// ItemsRow
	/// </summary>
	[Serializable]
	public class ItemsRow : IGoogle2uRow
	{
		/// <summary>
		/// id is not a column: index lookups, language-code lookups and ToString never return or
		/// print it.
		/// </summary>
		public string id;
		public string en;
		public string fr;
		public string de;
		public string it;
		public string es;
		public string es_419;

		/// <summary>
		/// Initializes a new instance of the <see cref="ItemsRow"/> class.
		/// </summary>
		/// <param name="_id">_id.</param>
		/// <param name="_en">_en.</param>
		/// <param name="_fr">_fr.</param>
		/// <param name="_de">_de.</param>
		/// <param name="_it">_it.</param>
		/// <param name="_es">_es.</param>
		/// <param name="_es_419">_es 419.</param>
		public ItemsRow(string _id, string _en, string _fr, string _de, string _it, string _es, string _es_419)
		{
			this.id = _id;
			this.en = _en;
			this.fr = _fr;
			this.de = _de;
			this.it = _it;
			this.es = _es;
			this.es_419 = _es_419;
		}


		/// <summary>
		/// Gets the length.
		/// </summary>
		/// <value>The length.</value>
		public int Length { get { return 6; } }

		/// <summary>
		/// Gets the <see cref="Google2u.ItemsRow"/> with the specified i.
		/// </summary>
		/// <param name="i">The index.</param>
		public string this[int i] { get { return GetStringDataByIndex(i); } }

		/// <summary>
		/// Get the value as string for given column index
		/// </summary>
		/// <returns>The string value.</returns>
		/// <param name="index">Index.</param>
		public string GetStringDataByIndex(int index)
		{
			// Any index outside 0 to 5, negative included, falls through the switch and returns
			// this empty string.
			var item = string.Empty;
			switch(index)
			{
				// Column 0 is en, not id, so indices 0 to 5 follow the field order from en to
				// es_419.
				case 0:
					// Each translation must be non-null, since calling ToString on a null field
					// throws.
					item = en.ToString();
					break;
				case 1:
					item = fr.ToString();
					break;
				case 2:
					item = de.ToString();
					break;
				case 3:
					item = it.ToString();
					break;
				case 4:
					item = es.ToString();
					break;
				case 5:
					item = es_419.ToString();
					break;
			}			
			return item;
		}
		/// <summary>
		/// Get the value as string for given column id
		/// </summary>
		/// <param name="colID">Col ID.</param>
		/// <returns>The string value.</returns>		
		public string GetStringData(string colID)
		{
			// An unknown or null colID leaves this empty string as the result.
			var item = string.Empty;
			switch(colID)
			{
				// Codes match exactly and case-sensitively, so "EN" or "es-419" return an empty
				// string.
				case "en":
					item = en.ToString();
					break;
				case "fr":
					item = fr.ToString();
					break;
				case "de":
					item = de.ToString();
					break;
				case "it":
					item = it.ToString();
					break;
				case "es":
					item = es.ToString();
					break;
				case "es_419":
					item = es_419.ToString();
					break;
			}			
			return item;
		}
		/// <summary>
		/// Returns a <see cref="System.String"/> that represents the current <see cref="Google2u.ItemsRow"/>.
		/// </summary>
		/// <returns>A <see cref="System.String"/> that represents the current <see cref="Google2u.ItemsRow"/>.</returns>
		public override string ToString()
		{
			// Every pair ends with a space, so the result has a trailing space, e.g. "{en : Sword}
			// {fr : Épée} ".
			var content = string.Empty;
			content += "{en : "+en.ToString()+"} ";
			content += "{fr : "+fr.ToString()+"} ";
			content += "{de : "+de.ToString()+"} ";
			content += "{it : "+it.ToString()+"} ";
			content += "{es : "+es.ToString()+"} ";
			content += "{es_419 : "+es_419.ToString()+"} ";
			return content;
		}
	}
}
