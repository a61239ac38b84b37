/*
 * Static table of battle abilities, built once. The constructor maps each name in rowNames to its
 * position as a rowIds value and appends one AbilitiesRow per name in the same order, so a name,
 * its enum value and its index in Rows all point at the same entry. Instance hands out the single
 * table, created on first access. GetRow resolves a name through the lookup dictionary and returns
 * null for unknown or null names, while GetGenRow indexes straight through and throws instead.
 * Nothing here changes Rows after construction.
 */
using System.Collections.Generic;
using UnityEngine;
namespace Google2u
{
	/// <summary>
	/// Battle abilities, one row per pawn id + "_" + action name (e.g. "HERO_Finn_BasicAttack").
	/// Power is the base power of non-hero pawns (heroes take theirs from Upgrades), APCost the
	/// action points a special costs, EffectChance a percentage, Size the number of targets (0 aims
	/// at the user itself, as PlayerBattleDirector reads it; 4, a full party, covers a whole side).
	/// </summary>
	public sealed class Abilities : IGoogle2uDB
	{
		/// <summary>
		/// Order is the contract: a name's position here must equal its rowIds value and the
		/// position of its row in the constructor. New abilities therefore go at the end of all
		/// three lists, not beside their pawn's other rows, which would shift every later id.
		/// </summary>
		public string[] rowNames = new string[] {
			"HERO_Finn_BasicAttack",
			"HERO_Finn_Ability1_Sub1",
			"HERO_Finn_Ability1_Sub2",
			"HERO_Finn_Ability1_Sub3",
			"HERO_Finn_Ability2_Sub1",
			"HERO_Finn_Ability2_Sub2",
			"HERO_Finn_Ability2_Sub3",
			"HERO_Finn_Ability3_Sub1",
			"HERO_Finn_Ability3_Sub2",
			"HERO_Finn_Ability3_Sub3",
			"HERO_Finn_SuperAbility",
			"HERO_Jake_BasicAttack",
			"HERO_Jake_Ability1_Sub1",
			"HERO_Jake_Ability1_Sub2",
			"HERO_Jake_Ability1_Sub3",
			"HERO_Jake_Ability2_Sub1",
			"HERO_Jake_Ability2_Sub2",
			"HERO_Jake_Ability2_Sub3",
			"HERO_Jake_Ability3_Sub1",
			"HERO_Jake_Ability3_Sub2",
			"HERO_Jake_Ability3_Sub3",
			"HERO_Jake_SuperAbility",
			"HERO_BMO_BasicAttack",
			"HERO_BMO_Ability1_Sub1",
			"HERO_BMO_Ability1_Sub2",
			"HERO_BMO_Ability1_Sub3",
			"HERO_BMO_Ability2_Sub1",
			"HERO_BMO_Ability2_Sub2",
			"HERO_BMO_Ability2_Sub3",
			"HERO_BMO_Ability3_Sub1",
			"HERO_BMO_Ability3_Sub2",
			"HERO_BMO_Ability3_Sub3",
			"HERO_BMO_SuperAbility",
			"HERO_Marceline_BasicAttack",
			"HERO_Marceline_Ability1_Sub1",
			"HERO_Marceline_Ability1_Sub2",
			"HERO_Marceline_Ability1_Sub3",
			"HERO_Marceline_Ability2_Sub1",
			"HERO_Marceline_Ability2_Sub2",
			"HERO_Marceline_Ability2_Sub3",
			"HERO_Marceline_Ability3_Sub1",
			"HERO_Marceline_Ability3_Sub2",
			"HERO_Marceline_Ability3_Sub3",
			"HERO_Marceline_SuperAbility",
			"NME_FireGiant_1_BasicAttack",
			"NME_FireGiant_1_Ability1",
			"NME_Pirates_1_BasicAttack",
			"NME_Gumbalt_1_BasicAttack",
			"NME_Gumbalt_1_Ability1",
			"NME_Gumbalt_1_Ability2",
			"NME_BananaGuard_1_BasicAttack",
			"NME_MotherVarmint_1_BasicAttack",
			"NME_MotherVarmint_1_Ability1",
			"NME_MotherVarmint_1_Ability2",
			"NME_MotherVarmint_1_Ability3",
			"NME_MotherVarmint_1_Ability4",
			"NME_Varmint_1_BasicAttack",
			"NME_Gumbalt_1_Ability3",
			"NME_FlameGuard_1_BasicAttack",
			"NME_FlameGuard_1_Ability1",
			"NME_FlameGuard_1_Ability2",
			"NME_Fern_1_BasicAttack",
			"NME_Fern_1_Ability1",
			"NME_Fern_1_Ability2",
			"NME_Fern_1_Ability3",
			"NME_Gnome_1_BasicAttack",
			"NME_Gnome_1_Ability1",
			"NME_BattleCube_1_BasicAttack",
			"NME_BattleCube_1_Ability1",
			"NME_Pirates_1_Ability1",
			"NME_Gumbalt_1_Ability4",
			"NME_BananaGuard_1_Ability1",
			"NME_Varmint_1_Ability1",
			"NME_FireGiant_1_Ability2",
		};
		/// <summary>
		/// Private, so the only instance is the one NestedAbilities builds; callers cannot create a
		/// second table.
		/// </summary>
		private Abilities()
		{
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				// Dictionary.Add throws ArgumentException on a name listed twice, so a duplicate
				// in rowNames makes building the table throw instead of silently hiding a row.
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// Cells, all text: row id, pawn, action, power, AP cost, type (Physical, Flames,
			// Support and so on), a true or false flag, status effect (empty for none), effect
			// chance and size. This basic attack has hero power 0, costs 0 AP, carries no effect
			// at chance 0, and has size 1.
			Rows.Add(new AbilitiesRow("HERO_Finn_BasicAttack", "Finn", "BasicAttack", "0", "0", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability1_Sub1", "Finn", "Ability1_Sub1", "0", "1", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability1_Sub2", "Finn", "Ability1_Sub2", "0", "2", "Physical", "true", "", "0", "1"));
			// AP cost rises 1, 2, 3 from Sub1 to Sub3 across every hero special. This Sub3 adds a
			// 25 percent Flumped chance with size 4, a whole side.
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability1_Sub3", "Finn", "Ability1_Sub3", "0", "3", "Physical", "true", "Flumped", "25", "4"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability2_Sub1", "Finn", "Ability2_Sub1", "0", "1", "Righteousness", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability2_Sub2", "Finn", "Ability2_Sub2", "0", "2", "Righteousness", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability2_Sub3", "Finn", "Ability2_Sub3", "0", "3", "Righteousness", "true", "", "0", "4"));
			// The first hero row with the flag false; the flag varies between one hero's
			// abilities, so it is set row by row rather than per hero.
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability3_Sub1", "Finn", "Ability3_Sub1", "0", "1", "Speedy", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability3_Sub2", "Finn", "Ability3_Sub2", "0", "2", "Speedy", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Finn_Ability3_Sub3", "Finn", "Ability3_Sub3", "0", "3", "Speedy", "false", "", "0", "4"));
			// Ultimates cost 0 AP and use the type Ultimate. Otherwise they look like a basic
			// attack, with size 1 and no effect.
			Rows.Add(new AbilitiesRow("HERO_Finn_SuperAbility", "Finn", "SuperAbility", "0", "0", "Ultimate", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_BasicAttack", "Jake", "BasicAttack", "0", "0", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability1_Sub1", "Jake", "Ability1_Sub1", "0", "1", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability1_Sub2", "Jake", "Ability1_Sub2", "0", "2", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability1_Sub3", "Jake", "Ability1_Sub3", "0", "3", "Physical", "true", "", "0", "4"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability2_Sub1", "Jake", "Ability2_Sub1", "0", "1", "Support", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability2_Sub2", "Jake", "Ability2_Sub2", "0", "2", "Support", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability2_Sub3", "Jake", "Ability2_Sub3", "0", "3", "Support", "true", "", "0", "4"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability3_Sub1", "Jake", "Ability3_Sub1", "0", "1", "Jinx", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability3_Sub2", "Jake", "Ability3_Sub2", "0", "2", "Jinx", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Jake_Ability3_Sub3", "Jake", "Ability3_Sub3", "0", "3", "Jinx", "true", "Boggled", "25", "4"));
			Rows.Add(new AbilitiesRow("HERO_Jake_SuperAbility", "Jake", "SuperAbility", "0", "0", "Ultimate", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_BasicAttack", "BMO", "BasicAttack", "0", "0", "Electro", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability1_Sub1", "BMO", "Ability1_Sub1", "0", "1", "Electro", "false", "", "0", "1"));
			// The only hero Sub2 tier with an effect: Shocked at 30 percent on a single target.
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability1_Sub2", "BMO", "Ability1_Sub2", "0", "2", "Electro", "false", "Shocked", "30", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability1_Sub3", "BMO", "Ability1_Sub3", "0", "3", "Electro", "false", "", "0", "4"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability2_Sub1", "BMO", "Ability2_Sub1", "0", "1", "Support", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability2_Sub2", "BMO", "Ability2_Sub2", "0", "2", "Support", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability2_Sub3", "BMO", "Ability2_Sub3", "0", "3", "Support", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability3_Sub1", "BMO", "Ability3_Sub1", "0", "1", "Ice", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability3_Sub2", "BMO", "Ability3_Sub2", "0", "2", "Ice", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_BMO_Ability3_Sub3", "BMO", "Ability3_Sub3", "0", "3", "Ice", "false", "Freeze", "30", "4"));
			Rows.Add(new AbilitiesRow("HERO_BMO_SuperAbility", "BMO", "SuperAbility", "0", "0", "Ultimate", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_BasicAttack", "Marceline", "BasicAttack", "0", "0", "Jinx", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability1_Sub1", "Marceline", "Ability1_Sub1", "0", "1", "Jinx", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability1_Sub2", "Marceline", "Ability1_Sub2", "0", "2", "Jinx", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability1_Sub3", "Marceline", "Ability1_Sub3", "0", "3", "Jinx", "true", "PooBrain", "25", "4"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability2_Sub1", "Marceline", "Ability2_Sub1", "0", "1", "Flames", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability2_Sub2", "Marceline", "Ability2_Sub2", "0", "2", "Flames", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability2_Sub3", "Marceline", "Ability2_Sub3", "0", "3", "Flames", "false", "Overheat", "30", "4"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability3_Sub1", "Marceline", "Ability3_Sub1", "0", "1", "Ice", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability3_Sub2", "Marceline", "Ability3_Sub2", "0", "2", "Ice", "false", "", "0", "1"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_Ability3_Sub3", "Marceline", "Ability3_Sub3", "0", "3", "Ice", "false", "", "0", "4"));
			Rows.Add(new AbilitiesRow("HERO_Marceline_SuperAbility", "Marceline", "SuperAbility", "0", "0", "Ultimate", "false", "", "0", "1"));
			// Enemy rows start here. The pawn cell is the full enemy id, such as NME_FireGiant_1,
			// rather than a short hero name, and power is set per row: 10 for this basic attack,
			// which also carries a 20 percent Overheat chance.
			Rows.Add(new AbilitiesRow("NME_FireGiant_1_BasicAttack", "NME_FireGiant_1", "BasicAttack", "10", "0", "Flames", "true", "Overheat", "20", "1"));
			Rows.Add(new AbilitiesRow("NME_FireGiant_1_Ability1", "NME_FireGiant_1", "Ability1", "15", "2", "Flames", "false", "Overheat", "30", "4"));
			Rows.Add(new AbilitiesRow("NME_Pirates_1_BasicAttack", "NME_Pirates_1", "BasicAttack", "8", "0", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("NME_Gumbalt_1_BasicAttack", "NME_Gumbalt_1", "BasicAttack", "12", "0", "Electro", "false", "", "0", "1"));
			// Type Support with size 0, read as aiming at the user; this one has 0 power and costs
			// 2 AP.
			Rows.Add(new AbilitiesRow("NME_Gumbalt_1_Ability1", "NME_Gumbalt_1", "Ability1", "0", "2", "Support", "false", "", "0", "0"));
			Rows.Add(new AbilitiesRow("NME_Gumbalt_1_Ability2", "NME_Gumbalt_1", "Ability2", "18", "3", "Electro", "false", "Shocked", "30", "4"));
			Rows.Add(new AbilitiesRow("NME_BananaGuard_1_BasicAttack", "NME_BananaGuard_1", "BasicAttack", "9", "0", "Physical", "true", "", "0", "1"));
			// The basic attack and Ability1 both carry a 20 percent Flumped chance on one target;
			// Ability1 costs 1 AP and has power 16 against the basic attack's 14.
			Rows.Add(new AbilitiesRow("NME_MotherVarmint_1_BasicAttack", "NME_MotherVarmint_1", "BasicAttack", "14", "0", "Physical", "true", "Flumped", "20", "1"));
			Rows.Add(new AbilitiesRow("NME_MotherVarmint_1_Ability1", "NME_MotherVarmint_1", "Ability1", "16", "1", "Physical", "true", "Flumped", "20", "1"));
			Rows.Add(new AbilitiesRow("NME_MotherVarmint_1_Ability2", "NME_MotherVarmint_1", "Ability2", "0", "2", "Support", "false", "", "0", "0"));
			// An enemy ability may cost 0 AP, as here, so AP cost is not tied to the ability's
			// number.
			Rows.Add(new AbilitiesRow("NME_MotherVarmint_1_Ability3", "NME_MotherVarmint_1", "Ability3", "0", "0", "Support", "false", "", "0", "0"));
			Rows.Add(new AbilitiesRow("NME_MotherVarmint_1_Ability4", "NME_MotherVarmint_1", "Ability4", "20", "3", "Physical", "false", "Flumped", "30", "4"));
			Rows.Add(new AbilitiesRow("NME_Varmint_1_BasicAttack", "NME_Varmint_1", "BasicAttack", "7", "0", "Physical", "true", "", "0", "1"));
			// This row stands after the Varmint row although it belongs to Gumbalt. Order follows
			// rowNames, not pawn, so its rowIds value is 57.
			Rows.Add(new AbilitiesRow("NME_Gumbalt_1_Ability3", "NME_Gumbalt_1", "Ability3", "0", "0", "Support", "false", "", "0", "0"));
			// The lowest non-zero effect chance in the table: 10 percent Overheat.
			Rows.Add(new AbilitiesRow("NME_FlameGuard_1_BasicAttack", "NME_FlameGuard_1", "BasicAttack", "10", "0", "Flames", "true", "Overheat", "10", "1"));
			// Power 5 with type Support and size 0. The table holds only these figures; the
			// stacking that the Combat text describes is not represented here.
			Rows.Add(new AbilitiesRow("NME_FlameGuard_1_Ability1", "NME_FlameGuard_1", "Ability1", "5", "1", "Support", "false", "", "0", "0"));
			Rows.Add(new AbilitiesRow("NME_FlameGuard_1_Ability2", "NME_FlameGuard_1", "Ability2", "14", "2", "Flames", "false", "Overheat", "20", "1"));
			Rows.Add(new AbilitiesRow("NME_Fern_1_BasicAttack", "NME_Fern_1", "BasicAttack", "12", "0", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("NME_Fern_1_Ability1", "NME_Fern_1", "Ability1", "16", "2", "Physical", "false", "Flumped", "20", "4"));
			// Size 2, the only enemy row between single target and whole side; its 50 percent
			// Sleepy chance is the highest effect chance in the table.
			Rows.Add(new AbilitiesRow("NME_Fern_1_Ability2", "NME_Fern_1", "Ability2", "0", "1", "Jinx", "false", "Sleepy", "50", "2"));
			Rows.Add(new AbilitiesRow("NME_Fern_1_Ability3", "NME_Fern_1", "Ability3", "0", "0", "Support", "false", "", "0", "0"));
			Rows.Add(new AbilitiesRow("NME_Gnome_1_BasicAttack", "NME_Gnome_1", "BasicAttack", "8", "0", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("NME_Gnome_1_Ability1", "NME_Gnome_1", "Ability1", "14", "2", "Jinx", "false", "Boggled", "20", "1"));
			Rows.Add(new AbilitiesRow("NME_BattleCube_1_BasicAttack", "NME_BattleCube_1", "BasicAttack", "10", "0", "Jinx", "false", "Sleepy", "15", "1"));
			// The effect cell is empty while the chance is 25. The Combat text for this id ties
			// the effect to the bolt's random element, so no single effect is named here.
			Rows.Add(new AbilitiesRow("NME_BattleCube_1_Ability1", "NME_BattleCube_1", "Ability1", "12", "2", "Jinx", "false", "", "25", "4"));
			Rows.Add(new AbilitiesRow("NME_Pirates_1_Ability1", "NME_Pirates_1", "Ability1", "11", "2", "Physical", "false", "", "0", "1"));
			// Again a chance (40) with no effect named; power is 0 and the type is Physical, and
			// the Combat text for this id lists Sleepy, PooBrained or Flumped.
			Rows.Add(new AbilitiesRow("NME_Gumbalt_1_Ability4", "NME_Gumbalt_1", "Ability4", "0", "2", "Physical", "false", "", "40", "4"));
			Rows.Add(new AbilitiesRow("NME_BananaGuard_1_Ability1", "NME_BananaGuard_1", "Ability1", "14", "2", "Physical", "true", "", "0", "1"));
			Rows.Add(new AbilitiesRow("NME_Varmint_1_Ability1", "NME_Varmint_1", "Ability1", "6", "2", "Physical", "true", "", "0", "1"));
			// The last row, index 73, matching the final rowNames entry and rowIds value, so
			// Rows.Count is 74.
			Rows.Add(new AbilitiesRow("NME_FireGiant_1_Ability2", "NME_FireGiant_1", "Ability2", "12", "2", "Flames", "false", "Overheat", "20", "1"));
		}
		/// <summary>
		/// Returns the same table every time; the first read runs the constructor, so building all
		/// 74 rows happens on that first caller.
		/// </summary>
		public static Abilities Instance
		{
			get { return NestedAbilities.instance; }
		}
		/// <summary>
		/// The explicit static constructor keeps the holder from being marked beforefieldinit, so the
		/// table is built on first use of Instance.
		/// </summary>
		private class NestedAbilities
		{
			static NestedAbilities() { }
			internal static readonly Abilities instance = new Abilities();
		}
		/// <summary>
		/// Explicit values mirror positions in rowNames, 0 to 73; casting a rowIds to int is how
		/// the getters index Rows.
		/// </summary>
		public enum rowIds
		{
			HERO_Finn_BasicAttack = 0,
			HERO_Finn_Ability1_Sub1 = 1,
			HERO_Finn_Ability1_Sub2 = 2,
			HERO_Finn_Ability1_Sub3 = 3,
			HERO_Finn_Ability2_Sub1 = 4,
			HERO_Finn_Ability2_Sub2 = 5,
			HERO_Finn_Ability2_Sub3 = 6,
			HERO_Finn_Ability3_Sub1 = 7,
			HERO_Finn_Ability3_Sub2 = 8,
			HERO_Finn_Ability3_Sub3 = 9,
			HERO_Finn_SuperAbility = 10,
			HERO_Jake_BasicAttack = 11,
			HERO_Jake_Ability1_Sub1 = 12,
			HERO_Jake_Ability1_Sub2 = 13,
			HERO_Jake_Ability1_Sub3 = 14,
			HERO_Jake_Ability2_Sub1 = 15,
			HERO_Jake_Ability2_Sub2 = 16,
			HERO_Jake_Ability2_Sub3 = 17,
			HERO_Jake_Ability3_Sub1 = 18,
			HERO_Jake_Ability3_Sub2 = 19,
			HERO_Jake_Ability3_Sub3 = 20,
			HERO_Jake_SuperAbility = 21,
			HERO_BMO_BasicAttack = 22,
			HERO_BMO_Ability1_Sub1 = 23,
			HERO_BMO_Ability1_Sub2 = 24,
			HERO_BMO_Ability1_Sub3 = 25,
			HERO_BMO_Ability2_Sub1 = 26,
			HERO_BMO_Ability2_Sub2 = 27,
			HERO_BMO_Ability2_Sub3 = 28,
			HERO_BMO_Ability3_Sub1 = 29,
			HERO_BMO_Ability3_Sub2 = 30,
			HERO_BMO_Ability3_Sub3 = 31,
			HERO_BMO_SuperAbility = 32,
			HERO_Marceline_BasicAttack = 33,
			HERO_Marceline_Ability1_Sub1 = 34,
			HERO_Marceline_Ability1_Sub2 = 35,
			HERO_Marceline_Ability1_Sub3 = 36,
			HERO_Marceline_Ability2_Sub1 = 37,
			HERO_Marceline_Ability2_Sub2 = 38,
			HERO_Marceline_Ability2_Sub3 = 39,
			HERO_Marceline_Ability3_Sub1 = 40,
			HERO_Marceline_Ability3_Sub2 = 41,
			HERO_Marceline_Ability3_Sub3 = 42,
			HERO_Marceline_SuperAbility = 43,
			NME_FireGiant_1_BasicAttack = 44,
			NME_FireGiant_1_Ability1 = 45,
			NME_Pirates_1_BasicAttack = 46,
			NME_Gumbalt_1_BasicAttack = 47,
			NME_Gumbalt_1_Ability1 = 48,
			NME_Gumbalt_1_Ability2 = 49,
			NME_BananaGuard_1_BasicAttack = 50,
			NME_MotherVarmint_1_BasicAttack = 51,
			NME_MotherVarmint_1_Ability1 = 52,
			NME_MotherVarmint_1_Ability2 = 53,
			NME_MotherVarmint_1_Ability3 = 54,
			NME_MotherVarmint_1_Ability4 = 55,
			NME_Varmint_1_BasicAttack = 56,
			NME_Gumbalt_1_Ability3 = 57,
			NME_FlameGuard_1_BasicAttack = 58,
			NME_FlameGuard_1_Ability1 = 59,
			NME_FlameGuard_1_Ability2 = 60,
			NME_Fern_1_BasicAttack = 61,
			NME_Fern_1_Ability1 = 62,
			NME_Fern_1_Ability2 = 63,
			NME_Fern_1_Ability3 = 64,
			NME_Gnome_1_BasicAttack = 65,
			NME_Gnome_1_Ability1 = 66,
			NME_BattleCube_1_BasicAttack = 67,
			NME_BattleCube_1_Ability1 = 68,
			NME_Pirates_1_Ability1 = 69,
			NME_Gumbalt_1_Ability4 = 70,
			NME_BananaGuard_1_Ability1 = 71,
			NME_Varmint_1_Ability1 = 72,
			NME_FireGiant_1_Ability2 = 73,
		}
		/// <summary>
		/// Filled once by the constructor and read by the three lookups below. Keys are
		/// case-sensitive, because the dictionary uses the default string comparer.
		/// </summary>
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();
		public List<AbilitiesRow> Rows = new List<AbilitiesRow>();
		/// <summary>
		/// Indexes the dictionary directly, so an unknown name throws KeyNotFoundException and null
		/// throws ArgumentNullException, unlike GetRow. The row is returned through the
		/// IGoogle2uRow interface.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// Looks a row up by id. An unknown id gives null rather than an exception, because
		/// callers test the result for null (an id that has no row keeps their defaults).
		/// </summary>
		public AbilitiesRow GetRow(string in_RowString)
		{
			AbilitiesRow l_ret = null;
			rowIds l_id;
			if (in_RowString != null && m_lookUpTable.TryGetValue(in_RowString, out l_id))
			{
				l_ret = Rows[(int)l_id];
			}
			return l_ret;
		}
		/// <summary>
		/// Answers from the dictionary only; passing null throws ArgumentNullException rather than
		/// returning false.
		/// </summary>
		public bool HasRow(string in_RowString)
		{
			return m_lookUpTable.ContainsKey(in_RowString);
		}
	}
}
