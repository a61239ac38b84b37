/*
 * Turns one table row of entity data, passed in entirely as strings, into typed fields: text
 * columns are trimmed, numeric columns are parsed with the invariant culture, and pipe-separated
 * columns are split into lists. After construction the row is read back as text through a
 * 26-column view, by position through the indexer and GetStringDataByIndex or by column name
 * through GetStringData. ToString renders every column at once. The index order, the name set and
 * ToString all list the same fields the same way, so they must be kept in step with the field
 * list. ID is stored but left out of all three read paths.
 */
using System.Collections.Generic;
using System.Globalization; 
using UnityEngine;

namespace Google2u
{
    /// <summary>
    /// Marked serializable, so Unity's serializer can store the public fields, both lists included,
    /// wherever rows are held.
    /// </summary>
    [System.Serializable]
    public class EntitiesRow : IGoogle2uRow
    {
    	/// <summary>
    	/// Stored exactly as given, without the Trim applied to the other text columns, and not
    	/// reachable through the index or name lookups.
    	/// </summary>
    	public string ID;
    	public string name;
    	public string tip;
    	public string group;
    	public int level;
    	public int HP;
    	/// <summary>
    	/// One of only two float columns (with Speed); every other numeric column is an int.
    	/// </summary>
    	public float strength;
    	public int Accuracy;
    	public int Agility;
    	public int EXP_Enemy;
    	public int Dosh_Drop;
    	public int Defence;
    	public int MagicDefence;
    	public float Speed;
    	public int Hearts;
    	/// <summary>
    	/// The Technical_ columns are kept as trimmed text and are not parsed into numbers here.
    	/// </summary>
    	public string Technical_Physical;
    	public string Technical_Ice;
    	public string Technical_Flames;
    	public string Technical_Electro;
    	public string Technical_Speedy;
    	public string Technical_Righteousness;
    	public string Technical_Jinx;
    	public string Technical_Support;
    	public string Technical_Ultimate;
    	/// <summary>
    	/// Created at declaration, so the constructor appends into an empty list rather than
    	/// replacing it.
    	/// </summary>
    	public List<string> Behaviour = new List<string>();
    	public int Handicap;
    	public List<string> Immune = new List<string>();
    
     
        /// <summary>
        /// Every argument must be non-null, because each one is either trimmed, split or parsed,
        /// and Trim or Split on null throws. Numeric columns never throw: a value that fails to
        /// parse is logged and the field stays at its default of zero.
        /// </summary>
        public EntitiesRow(string _ID, string _name, string _tip, string _group, string _level, string _HP, string _strength, string _Accuracy, string _Agility, string _EXP_Enemy, string _Dosh_Drop, string _Defence, string _MagicDefence, string _Speed, string _Hearts, string _Technical_Physical, string _Technical_Ice, string _Technical_Flames, string _Technical_Electro, string _Technical_Speedy, string _Technical_Righteousness, string _Technical_Jinx, string _Technical_Support, string _Technical_Ultimate, string _Behaviour, string _Handicap, string _Immune)
        {
             ID = _ID;
    		name = _name.Trim();
    		tip = _tip.Trim();
    		group = _group.Trim();
    
             int level_int;
             // NumberStyles.Any accepts thousands separators, signs, parentheses and surrounding
             // whitespace, so "1,200" gives 1200 and "(5)" gives -5. An empty cell fails, logs an
             // error, and leaves level at 0.
             if(int.TryParse(_level, NumberStyles.Any, CultureInfo.InvariantCulture, out level_int)){
            level = level_int;
            }
            else
            {
                Debug.LogError("Failed To Convert level string: " + _level +" to int");
            } 
    
             int HP_int;
             if(int.TryParse(_HP, NumberStyles.Any, CultureInfo.InvariantCulture, out HP_int)){
            HP = HP_int;
            }
            else
            {
                Debug.LogError("Failed To Convert HP string: " + _HP +" to int");
            } 
    
             float strength_float;
             // The invariant culture reads '.' as the decimal point and ',' as a group separator,
             // so "0.75" gives 0.75, but "0,75" parses as 75.
             if(float.TryParse(_strength, NumberStyles.Any, CultureInfo.InvariantCulture, out strength_float)){
            strength = strength_float;
            }
            else
            {
                Debug.LogError("Failed To Convert strength string: " + _strength +" to float");
            } 
    
             int Accuracy_int;
             if(int.TryParse(_Accuracy, NumberStyles.Any, CultureInfo.InvariantCulture, out Accuracy_int)){
            Accuracy = Accuracy_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Accuracy string: " + _Accuracy +" to int");
            } 
    
             int Agility_int;
             if(int.TryParse(_Agility, NumberStyles.Any, CultureInfo.InvariantCulture, out Agility_int)){
            Agility = Agility_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Agility string: " + _Agility +" to int");
            } 
    
             int EXP_Enemy_int;
             if(int.TryParse(_EXP_Enemy, NumberStyles.Any, CultureInfo.InvariantCulture, out EXP_Enemy_int)){
            EXP_Enemy = EXP_Enemy_int;
            }
            else
            {
                Debug.LogError("Failed To Convert EXP_Enemy string: " + _EXP_Enemy +" to int");
            } 
    
             int Dosh_Drop_int;
             if(int.TryParse(_Dosh_Drop, NumberStyles.Any, CultureInfo.InvariantCulture, out Dosh_Drop_int)){
            Dosh_Drop = Dosh_Drop_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Dosh_Drop string: " + _Dosh_Drop +" to int");
            } 
    
             int Defence_int;
             if(int.TryParse(_Defence, NumberStyles.Any, CultureInfo.InvariantCulture, out Defence_int)){
            Defence = Defence_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Defence string: " + _Defence +" to int");
            } 
    
             int MagicDefence_int;
             if(int.TryParse(_MagicDefence, NumberStyles.Any, CultureInfo.InvariantCulture, out MagicDefence_int)){
            MagicDefence = MagicDefence_int;
            }
            else
            {
                Debug.LogError("Failed To Convert MagicDefence string: " + _MagicDefence +" to int");
            } 
    
             float Speed_float;
             if(float.TryParse(_Speed, NumberStyles.Any, CultureInfo.InvariantCulture, out Speed_float)){
            Speed = Speed_float;
            }
            else
            {
                Debug.LogError("Failed To Convert Speed string: " + _Speed +" to float");
            } 
    
             int Hearts_int;
             if(int.TryParse(_Hearts, NumberStyles.Any, CultureInfo.InvariantCulture, out Hearts_int)){
            Hearts = Hearts_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Hearts string: " + _Hearts +" to int");
            } 
    
    		Technical_Physical = _Technical_Physical.Trim();
    		Technical_Ice = _Technical_Ice.Trim();
    		Technical_Flames = _Technical_Flames.Trim();
    		Technical_Electro = _Technical_Electro.Trim();
    		Technical_Speedy = _Technical_Speedy.Trim();
    		Technical_Righteousness = _Technical_Righteousness.Trim();
    		Technical_Jinx = _Technical_Jinx.Trim();
    		Technical_Support = _Technical_Support.Trim();
    		Technical_Ultimate = _Technical_Ultimate.Trim();
    		// Empty pieces are dropped before trimming, so "Aggro||Flee|" gives ["Aggro", "Flee"],
    		// while "A| |B" keeps the whitespace-only piece and gives ["A", "", "B"].
    		string[] BehaviourSplit = _Behaviour.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
    		for(int i = 0; i < BehaviourSplit.Length; i++)
    		{
    			Behaviour.Add(BehaviourSplit[i].Trim());
    		}
    
             // Parsed after the Behaviour split, matching the column order, though each column is
             // handled independently and the order has no effect on the result.
             int Handicap_int;
             if(int.TryParse(_Handicap, NumberStyles.Any, CultureInfo.InvariantCulture, out Handicap_int)){
            Handicap = Handicap_int;
            }
            else
            {
                Debug.LogError("Failed To Convert Handicap string: " + _Handicap +" to int");
            } 
    
    		// Split the same way as Behaviour, so an empty Immune cell yields an empty list rather
    		// than a list holding one empty string.
    		string[] ImmuneSplit = _Immune.Split("|".ToCharArray(), System.StringSplitOptions.RemoveEmptyEntries);
    		for(int i = 0; i < ImmuneSplit.Length; i++)
    		{
    			Immune.Add(ImmuneSplit[i].Trim());
    		}
        }
        
        /// <summary>
        /// Counts the columns reachable by index, 0 through 25; ID is not among them, so this is
        /// one less than the number of constructor arguments.
        /// </summary>
        public int Length
        {
            get
            {
                return 26;
            }
        }

        /// <summary>
        /// Read-only positional access that delegates entirely to GetStringDataByIndex, so callers
        /// can loop i from 0 to Length - 1.
        /// </summary>
        public string this[int i] // Indexer declaration
        {
            get
            {
                return GetStringDataByIndex(i);
            }

        }

        /// <summary>
        /// Any index outside 0–25, negative ones included, matches no case and returns an empty
        /// string instead of throwing.
        /// </summary>
        public string GetStringDataByIndex(int index)
        {
            string returnStr = string.Empty;
            switch(index)
            {
                    case 0:// name (string)
                    // Numbers below are formatted with ToString() in the current culture, whereas
                    // parsing used the invariant culture, so a Speed of 1.5 can come back as "1,5"
                    // under a culture that uses a decimal comma.
                    returnStr = name.ToString(); 
                    break;
                    case 1:// tip (string)
                    returnStr = tip.ToString(); 
                    break;
                    case 2:// group (string)
                    returnStr = group.ToString(); 
                    break;
                    case 3:// level (int)
                    returnStr = level.ToString(); 
                    break;
                    case 4:// HP (int)
                    returnStr = HP.ToString(); 
                    break;
                    case 5:// strength (float)
                    returnStr = strength.ToString(); 
                    break;
                    case 6:// Accuracy (int)
                    returnStr = Accuracy.ToString(); 
                    break;
                    case 7:// Agility (int)
                    returnStr = Agility.ToString(); 
                    break;
                    case 8:// EXP_Enemy (int)
                    returnStr = EXP_Enemy.ToString(); 
                    break;
                    case 9:// Dosh_Drop (int)
                    returnStr = Dosh_Drop.ToString(); 
                    break;
                    case 10:// Defence (int)
                    returnStr = Defence.ToString(); 
                    break;
                    case 11:// MagicDefence (int)
                    returnStr = MagicDefence.ToString(); 
                    break;
                    case 12:// Speed (float)
                    returnStr = Speed.ToString(); 
                    break;
                    case 13:// Hearts (int)
                    returnStr = Hearts.ToString(); 
                    break;
                    case 14:// Technical_Physical (string)
                    returnStr = Technical_Physical.ToString(); 
                    break;
                    case 15:// Technical_Ice (string)
                    returnStr = Technical_Ice.ToString(); 
                    break;
                    case 16:// Technical_Flames (string)
                    returnStr = Technical_Flames.ToString(); 
                    break;
                    case 17:// Technical_Electro (string)
                    returnStr = Technical_Electro.ToString(); 
                    break;
                    case 18:// Technical_Speedy (string)
                    returnStr = Technical_Speedy.ToString(); 
                    break;
                    case 19:// Technical_Righteousness (string)
                    returnStr = Technical_Righteousness.ToString(); 
                    break;
                    case 20:// Technical_Jinx (string)
                    returnStr = Technical_Jinx.ToString(); 
                    break;
                    case 21:// Technical_Support (string)
                    returnStr = Technical_Support.ToString(); 
                    break;
                    case 22:// Technical_Ultimate (string)
                    returnStr = Technical_Ultimate.ToString(); 
                    break;
                    case 23:// Behaviour (list<string>)
                    // Joining with '|' mirrors the constructor's split, but only loosely: entries
                    // come back trimmed and without empty pieces, so "A||B " returns as "A|B".
                    returnStr = string.Join("|", Behaviour.ToArray()); 
                    break;
                    case 24:// Handicap (int)
                    returnStr = Handicap.ToString(); 
                    break;
                    case 25:// Immune (list<string>)
                    returnStr = string.Join("|", Immune.ToArray()); 
                    break;
            }
            return returnStr;
        }

        /// <summary>
        /// Matching is exact and case-sensitive, so "hp" or "ID" finds nothing and returns an empty
        /// string, the same result as an unknown column name.
        /// </summary>
        public string GetStringData(string colID)
        {
            string returnStr = string.Empty;
            switch(colID)
            {
                    case "name":
                    returnStr = name.ToString(); 
                    break;
                    case "tip":
                    returnStr = tip.ToString(); 
                    break;
                    case "group":
                    returnStr = group.ToString(); 
                    break;
                    case "level":
                    returnStr = level.ToString(); 
                    break;
                    case "HP":
                    returnStr = HP.ToString(); 
                    break;
                    case "strength":
                    returnStr = strength.ToString(); 
                    break;
                    case "Accuracy":
                    returnStr = Accuracy.ToString(); 
                    break;
                    case "Agility":
                    returnStr = Agility.ToString(); 
                    break;
                    case "EXP_Enemy":
                    returnStr = EXP_Enemy.ToString(); 
                    break;
                    case "Dosh_Drop":
                    returnStr = Dosh_Drop.ToString(); 
                    break;
                    case "Defence":
                    returnStr = Defence.ToString(); 
                    break;
                    case "MagicDefence":
                    returnStr = MagicDefence.ToString(); 
                    break;
                    case "Speed":
                    returnStr = Speed.ToString(); 
                    break;
                    case "Hearts":
                    returnStr = Hearts.ToString(); 
                    break;
                    case "Technical_Physical":
                    returnStr = Technical_Physical.ToString(); 
                    break;
                    case "Technical_Ice":
                    returnStr = Technical_Ice.ToString(); 
                    break;
                    case "Technical_Flames":
                    returnStr = Technical_Flames.ToString(); 
                    break;
                    case "Technical_Electro":
                    returnStr = Technical_Electro.ToString(); 
                    break;
                    case "Technical_Speedy":
                    returnStr = Technical_Speedy.ToString(); 
                    break;
                    case "Technical_Righteousness":
                    returnStr = Technical_Righteousness.ToString(); 
                    break;
                    case "Technical_Jinx":
                    returnStr = Technical_Jinx.ToString(); 
                    break;
                    case "Technical_Support":
                    returnStr = Technical_Support.ToString(); 
                    break;
                    case "Technical_Ultimate":
                    returnStr = Technical_Ultimate.ToString(); 
                    break;
                    case "Behaviour":
                    // Produces the same pipe-joined text as index 23, so a lookup by name and by
                    // position agree for the list columns.
                    returnStr = string.Join("|", Behaviour.ToArray()); 
                    break;
                    case "Handicap":
                    returnStr = Handicap.ToString(); 
                    break;
                    case "Immune":
                    returnStr = string.Join("|", Immune.ToArray()); 
                    break;
            }
            return returnStr;
        }

    private static Dictionary<string, int> s_columnIndexMap;
        /// <summary>
        /// Builds one "{column : value} " entry for each of the 26 indexed columns, in index order,
        /// leaving a trailing space after the last one. List columns appear pipe-joined. Because
        /// the string is grown by repeated concatenation, each step copies everything built so far.
        /// </summary>
        public override string ToString()
        {
            string output = string.Empty;
            output += "{name : " + name.ToString() + "} ";
            output += "{tip : " + tip.ToString() + "} ";
            output += "{group : " + group.ToString() + "} ";
            output += "{level : " + level.ToString() + "} ";
            output += "{HP : " + HP.ToString() + "} ";
            output += "{strength : " + strength.ToString() + "} ";
            output += "{Accuracy : " + Accuracy.ToString() + "} ";
            output += "{Agility : " + Agility.ToString() + "} ";
            output += "{EXP_Enemy : " + EXP_Enemy.ToString() + "} ";
            output += "{Dosh_Drop : " + Dosh_Drop.ToString() + "} ";
            output += "{Defence : " + Defence.ToString() + "} ";
            output += "{MagicDefence : " + MagicDefence.ToString() + "} ";
            output += "{Speed : " + Speed.ToString() + "} ";
            output += "{Hearts : " + Hearts.ToString() + "} ";
            output += "{Technical_Physical : " + Technical_Physical.ToString() + "} ";
            output += "{Technical_Ice : " + Technical_Ice.ToString() + "} ";
            output += "{Technical_Flames : " + Technical_Flames.ToString() + "} ";
            output += "{Technical_Electro : " + Technical_Electro.ToString() + "} ";
            output += "{Technical_Speedy : " + Technical_Speedy.ToString() + "} ";
            output += "{Technical_Righteousness : " + Technical_Righteousness.ToString() + "} ";
            output += "{Technical_Jinx : " + Technical_Jinx.ToString() + "} ";
            output += "{Technical_Support : " + Technical_Support.ToString() + "} ";
            output += "{Technical_Ultimate : " + Technical_Ultimate.ToString() + "} ";
            output += "{Behaviour : " + string.Join("|", Behaviour.ToArray()) + "} ";
            output += "{Handicap : " + Handicap.ToString() + "} ";
            // Ends with the Immune entry, index 25; the ID field, which has no index, is never
            // printed.
            output += "{Immune : " + string.Join("|", Immune.ToArray()) + "} ";
            return output;
        }
    }

}
