/*
 * Holds one row of interrogation dialogue data and turns it back into text. The constructor
 * receives every column as a string. It copies the text columns and parses the numeric ones with
 * the invariant culture; a failed parse logs an error and leaves that field at zero. The indexer,
 * the index lookup and the name lookup all return a column's value as a string, with an empty
 * string for any unknown index or name. The index order and the count reported by Length both
 * cover the same sixteen columns, and id is not one of them.
 */
using UnityEngine;
using System;
using System.Globalization;

namespace Google2u
{
	[Serializable]
	public class InterrogationTextRow : IGoogle2uRow
	{
		/// <summary>
		/// Set only by the constructor; the indexer, both lookups and ToString never read it.
		/// </summary>
		public string id; //Identifier for the row
		public int ConversationID;
		public int Tier;
		public string Character;
		public string Type;
		public int Line;
		public int Page;
		public string CorrectAnswer;
		public string AudioID;
		public string Emotion;
		public string Anim_Emotion;
		public string Speaking_Toward;
		public int Special_Camera;
		public int Special_Light_Pos;
		public float StartDelay;
		public float EndDelay;
		public string Note;
		
		/// <summary>
		/// Each numeric column is parsed on its own, so one bad cell does not stop the others. A
		/// failed int or float stays at its default of 0 or 0f, the error is logged, and
		/// construction still completes.
		/// </summary>
		public InterrogationTextRow(string _id, string _ConversationID, string _Tier, string _Character, string _Type, string _Line, string _Page, string _CorrectAnswer, string _AudioID, string _Emotion, string _Anim_Emotion, string _Speaking_Toward, string _Special_Camera, string _Special_Light_Pos, string _StartDelay, string _EndDelay, string _Note)
		{
			id = _id;
			int _ConversationID_INT;
			// NumberStyles.Any with the invariant culture allows surrounding whitespace, a sign
			// and comma group separators, so " 1,200 " gives 1200. A null or empty string fails
			// and takes the error branch.
			if (int.TryParse(_ConversationID, NumberStyles.Any, CultureInfo.InvariantCulture, out _ConversationID_INT))
			{
				ConversationID = _ConversationID_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert ConversationID string: " + _ConversationID + " to int");
			}
			int _Tier_INT;
			if (int.TryParse(_Tier, NumberStyles.Any, CultureInfo.InvariantCulture, out _Tier_INT))
			{
				Tier = _Tier_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert Tier string: " + _Tier + " to int");
			}
			Character = _Character;
			Type = _Type;
			int _Line_INT;
			if (int.TryParse(_Line, NumberStyles.Any, CultureInfo.InvariantCulture, out _Line_INT))
			{
				Line = _Line_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert Line string: " + _Line + " to int");
			}
			int _Page_INT;
			if (int.TryParse(_Page, NumberStyles.Any, CultureInfo.InvariantCulture, out _Page_INT))
			{
				Page = _Page_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert Page string: " + _Page + " to int");
			}
			CorrectAnswer = _CorrectAnswer;
			AudioID = _AudioID;
			Emotion = _Emotion;
			Anim_Emotion = _Anim_Emotion;
			Speaking_Toward = _Speaking_Toward;
			int _Special_Camera_INT;
			if (int.TryParse(_Special_Camera, NumberStyles.Any, CultureInfo.InvariantCulture, out _Special_Camera_INT))
			{
				Special_Camera = _Special_Camera_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert Special_Camera string: " + _Special_Camera + " to int");
			}
			int _Special_Light_Pos_INT;
			if (int.TryParse(_Special_Light_Pos, NumberStyles.Any, CultureInfo.InvariantCulture, out _Special_Light_Pos_INT))
			{
				Special_Light_Pos = _Special_Light_Pos_INT;
			}
			else
			{
				Debug.LogError("Failed To Convert Special_Light_Pos string: " + _Special_Light_Pos + " to int");
			}
			float _StartDelay_FLOAT;
			// Invariant parsing means "0.5" gives 0.5f whatever the device locale is; a comma is
			// read as a group separator, not a decimal point.
			if (float.TryParse(_StartDelay, NumberStyles.Any, CultureInfo.InvariantCulture, out _StartDelay_FLOAT))
			{
				StartDelay = _StartDelay_FLOAT;
			}
			else
			{
				Debug.LogError("Failed To Convert StartDelay string: " + _StartDelay + " to float");
			}
			float _EndDelay_FLOAT;
			if (float.TryParse(_EndDelay, NumberStyles.Any, CultureInfo.InvariantCulture, out _EndDelay_FLOAT))
			{
				EndDelay = _EndDelay_FLOAT;
			}
			else
			{
				Debug.LogError("Failed To Convert EndDelay string: " + _EndDelay + " to float");
			}
			Note = _Note;
		}
		
		#region ALF
		//Default accessor by string index
		public string this[int i]
		{
			get
			{
				// Returns the same value as GetStringDataByIndex for the same index, including an
				// empty string when the index is out of range.
				return GetStringDataByIndex(i);
			}
		}
		
		public int Length
		{
			get
			{
				//Full Row Length
				return 16;
			}
		}
		
		/// <summary>
		/// Index 0 is ConversationID, not id, and each later index follows the constructor's
		/// parameter order minus id. Example: index 4 gives Line, so a row built with "7" for _Line
		/// returns "7". Negative or larger indices fall to default and return string.Empty.
		/// </summary>
		public string GetStringDataByIndex(int index)
		{
			string retVal = string.Empty;
			switch(index)
			{
				case 0:
					retVal = ConversationID.ToString();
					break;
				case 1:
					retVal = Tier.ToString();
					break;
				case 2:
					retVal = Character.ToString();
					break;
				case 3:
					retVal = Type.ToString();
					break;
				case 4:
					retVal = Line.ToString();
					break;
				case 5:
					retVal = Page.ToString();
					break;
				case 6:
					retVal = CorrectAnswer.ToString();
					break;
				case 7:
					retVal = AudioID.ToString();
					break;
				case 8:
					retVal = Emotion.ToString();
					break;
				case 9:
					retVal = Anim_Emotion.ToString();
					break;
				case 10:
					retVal = Speaking_Toward.ToString();
					break;
				case 11:
					retVal = Special_Camera.ToString();
					break;
				case 12:
					retVal = Special_Light_Pos.ToString();
					break;
				case 13:
					// The float is formatted with the current culture, while the constructor
					// parsed it with the invariant culture, so the text can differ from the source
					// cell on some locales.
					retVal = StartDelay.ToString();
					break;
				case 14:
					retVal = EndDelay.ToString();
					break;
				case 15:
					retVal = Note.ToString();
					break;
				default:
					break;
			}
			return retVal;
		}
		
		/// <summary>
		/// The switch compares names exactly and is case-sensitive, so "tier" or "id" return
		/// string.Empty rather than a value.
		/// </summary>
		public string GetStringData(string colID)
		{
			string retVal = string.Empty;
			switch(colID)
			{
				case "ConversationID":
					retVal = ConversationID.ToString();
					break;
				case "Tier":
					retVal = Tier.ToString();
					break;
				case "Character":
					retVal = Character.ToString();
					break;
				case "Type":
					retVal = Type.ToString();
					break;
				case "Line":
					retVal = Line.ToString();
					break;
				case "Page":
					retVal = Page.ToString();
					break;
				case "CorrectAnswer":
					retVal = CorrectAnswer.ToString();
					break;
				case "AudioID":
					retVal = AudioID.ToString();
					break;
				case "Emotion":
					retVal = Emotion.ToString();
					break;
				case "Anim_Emotion":
					retVal = Anim_Emotion.ToString();
					break;
				case "Speaking_Toward":
					retVal = Speaking_Toward.ToString();
					break;
				case "Special_Camera":
					retVal = Special_Camera.ToString();
					break;
				case "Special_Light_Pos":
					retVal = Special_Light_Pos.ToString();
					break;
				case "StartDelay":
					retVal = StartDelay.ToString();
					break;
				case "EndDelay":
					retVal = EndDelay.ToString();
					break;
				case "Note":
					retVal = Note.ToString();
					break;
				default:
					break;
			}
			return retVal;
		}
		
		/// <summary>
		/// Builds one line with a "{Name : value} " block for each indexed column, in index order,
		/// with a trailing space. Example: a row with ConversationID 3 and Tier 1 begins with
		/// "{ConversationID : 3} {Tier : 1} ".
		/// </summary>
		public override string ToString()
		{
			string retVal = string.Empty;
			retVal += "{ConversationID : " + ConversationID.ToString() + "} ";
			retVal += "{Tier : " + Tier.ToString() + "} ";
			retVal += "{Character : " + Character.ToString() + "} ";
			retVal += "{Type : " + Type.ToString() + "} ";
			retVal += "{Line : " + Line.ToString() + "} ";
			retVal += "{Page : " + Page.ToString() + "} ";
			retVal += "{CorrectAnswer : " + CorrectAnswer.ToString() + "} ";
			retVal += "{AudioID : " + AudioID.ToString() + "} ";
			retVal += "{Emotion : " + Emotion.ToString() + "} ";
			retVal += "{Anim_Emotion : " + Anim_Emotion.ToString() + "} ";
			retVal += "{Speaking_Toward : " + Speaking_Toward.ToString() + "} ";
			retVal += "{Special_Camera : " + Special_Camera.ToString() + "} ";
			retVal += "{Special_Light_Pos : " + Special_Light_Pos.ToString() + "} ";
			retVal += "{StartDelay : " + StartDelay.ToString() + "} ";
			retVal += "{EndDelay : " + EndDelay.ToString() + "} ";
			retVal += "{Note : " + Note.ToString() + "} ";
			return retVal;
		}
		#endregion
	}
}
