/*
 * Holds one row of an abilities table built from ten raw cell strings: the constructor trims text
 * cells and parses number and boolean cells. The indexer, GetStringDataByIndex, GetStringData and
 * ToString all return the nine non-ID fields as strings in one fixed column order, from Owner (0)
 * to Size (8); ID is stored but none of them return it.
 */
namespace Google2u {
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class AbilitiesRow : IGoogle2uRow {
  public string ID;
  public string Owner;
  public string Name;
  public float Power;
  public int APCost;
  public string AttackType;
  public bool IsMelee;
  public string Effect;
  public int EffectChance;
  public int Size;

  /// <summary>
  /// A typed field is set only when its parse succeeds; otherwise an error is logged and the field
  /// keeps its default (0 or false), so a bad cell never stops construction. Owner, Name,
  /// AttackType and Effect must not be null, since Trim is called on them.
  /// </summary>
  public AbilitiesRow(string _ID, string _Owner, string _Name, string _Power, string _APCost, string _AttackType, string _IsMelee, string _Effect, string _EffectChance, string _Size) { 
    // ID is stored as given, without the trimming applied to the other text cells.
    this.ID = _ID;
    this.Owner = _Owner.Trim();
    this.Name = _Name.Trim();

    float pPower;
    // NumberStyles.Any with the invariant culture accepts thousands separators and signs, so
    // "1,000.5" parses to 1000.5 on any machine locale.
    if (float.TryParse(_Power, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pPower)) {
      this.Power = pPower;
    } else {
      Debug.LogError("Failed To Convert Power string: " + _Power + " to float");
    };

    int pAPCost;
    if (int.TryParse(_APCost, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pAPCost)) {
      this.APCost = pAPCost;
    } else {
      Debug.LogError("Failed To Convert APCost string: " + _APCost + " to int");
    };

    this.AttackType = _AttackType.Trim();

    bool pIsMelee;
    // bool.TryParse accepts "True" or "false" in any letter case; "1" or "yes" fail and leave
    // IsMelee false.
    if (bool.TryParse(_IsMelee, out pIsMelee)) {
      this.IsMelee = pIsMelee;
    } else {
      Debug.LogError("Failed To Convert IsMelee string: " + _IsMelee + " to bool");
    };

    this.Effect = _Effect.Trim();

    int pEffectChance;
    if (int.TryParse(_EffectChance, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pEffectChance)) {
      this.EffectChance = pEffectChance;
    } else {
      Debug.LogError("Failed To Convert EffectChance string: " + _EffectChance + " to int");
    };

    int pSize;
    if (int.TryParse(_Size, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out pSize)) {
      this.Size = pSize;
    } else {
      Debug.LogError("Failed To Convert Size string: " + _Size + " to int");
    };

  }

  /// <summary>
  /// Counts the columns reachable through the indexer, which excludes ID.
  /// </summary>
  public int Length {
    get {
      return 9;
    }
  }

  public string this[int i] {
    get {
      return GetStringDataByIndex(i);
    }
  }

  private static Dictionary<string, int> COLUMN_NAME_TO_INDEX = null;

    /// <summary>
    /// An index outside 0 to 8 matches no case and returns an empty string rather than throwing.
    /// </summary>
    public string GetStringDataByIndex(int index) {
      string data = string.Empty;
      switch(index)
      {
        case 0: 
          data = this.Owner.ToString();
          break;
        case 1: 
          data = this.Name.ToString();
          break;
        case 2: 
          // Formatting uses the current culture, so 1.5 may appear as "1,5" even though parsing
          // was invariant.
          data = this.Power.ToString();
          break;
        case 3: 
          data = this.APCost.ToString();
          break;
        case 4: 
          data = this.AttackType.ToString();
          break;
        case 5: 
          data = this.IsMelee.ToString();
          break;
        case 6: 
          data = this.Effect.ToString();
          break;
        case 7: 
          data = this.EffectChance.ToString();
          break;
        case 8: 
          data = this.Size.ToString();
          break;
      }
      return data;
    }
    

  /// <summary>
  /// Matching is exact and case-sensitive; an unknown name, or "ID", returns an empty string.
  /// </summary>
  public string GetStringData(string colID) {
    string data = string.Empty;
    switch(colID)
    {
      case "Owner": 
        data = this.Owner.ToString();
        break;
      case "Name": 
        data = this.Name.ToString();
        break;
      case "Power": 
        data = this.Power.ToString();
        break;
      case "APCost": 
        data = this.APCost.ToString();
        break;
      case "AttackType": 
        data = this.AttackType.ToString();
        break;
      case "IsMelee": 
        data = this.IsMelee.ToString();
        break;
      case "Effect": 
        data = this.Effect.ToString();
        break;
      case "EffectChance": 
        data = this.EffectChance.ToString();
        break;
      case "Size": 
        data = this.Size.ToString();
        break;
    }
    return data;
  }


  /// <summary>
  /// Each column becomes "{Name : value} " in index order, so the result ends with a space.
  /// </summary>
  public override string ToString() {
    string output = string.Empty;
    output += "{Owner : " + this.Owner.ToString() + "} ";
    output += "{Name : " + this.Name.ToString() + "} ";
    output += "{Power : " + this.Power.ToString() + "} ";
    output += "{APCost : " + this.APCost.ToString() + "} ";
    output += "{AttackType : " + this.AttackType.ToString() + "} ";
    output += "{IsMelee : " + this.IsMelee.ToString() + "} ";
    output += "{Effect : " + this.Effect.ToString() + "} ";
    output += "{EffectChance : " + this.EffectChance.ToString() + "} ";
    output += "{Size : " + this.Size.ToString() + "} ";
    return output;
  }
}
}
