/*
 * Holds the battle text table. rowNames lists every text id, the constructor maps each id to its
 * position as a rowIds value and appends one CombatRow per id in the same order, and the enum
 * repeats those positions as named constants, so all three must stay aligned. Each row carries the
 * id followed by six language cells, of which only English is filled. Ability name ids reuse the
 * Abilities row ids, so one string finds an ability's figures there and its name here, although
 * the numeric rowIds of the two tables differ.
 */
using System.Collections.Generic;

namespace Google2u
{
	/// <summary>
	/// Rows of the battle text table: menu entries, action names ("<pawn id>_<action>") and
	/// descriptions, status-effect and analyze texts. English only so far.
	/// </summary>
	public sealed partial class Combat
	{
		/// <summary>
		/// Order sets rowIds: entry 0 is TID_Combat_Menu_Main_Special and entry 253 is
		/// NME_FireGiant_1_Ability2_Description, 254 ids in all. Inserting an id mid-list renumbers
		/// every later rowIds value, so the names, the rows and the enum must all change together;
		/// appending at the end avoids that.
		/// </summary>
		public string[] rowNames = new string[] {
			"TID_Combat_Menu_Main_Special",
			"TID_Combat_Menu_Main_Flee",
			"TID_Combat_Menu_Main_Items",
			"TID_Combat_Menu_Main_Block",
			"TID_Combat_Menu_Main_HealthRegen",
			"TID_Combat_Menu_Main_APRegen",
			"TID_Combat_Ability_Locked",
			"TID_BattleText_StatusEffect_PooBrain",
			"TID_BattleText_StatusEffect_PooBrain_Desc",
			"TID_BattleText_ChanceToPooBrain",
			"TID_Analyze_Immune_PooBrain",
			"TID_Analyze_Prone_PooBrain",
			"TID_BattleText_StatusEffect_Sleepy",
			"TID_BattleText_StatusEffect_Sleepy_Desc",
			"TID_BattleText_ChanceToSleepy",
			"TID_Analyze_Immune_Sleepy",
			"TID_Analyze_Prone_Sleepy",
			"TID_BattleText_StatusEffect_Boggled",
			"TID_BattleText_StatusEffect_Boggled_Desc",
			"TID_BattleText_ChanceToBoggled",
			"TID_Analyze_Immune_Boggled",
			"TID_Analyze_Prone_Boggled",
			"TID_BattleText_StatusEffect_Shocked",
			"TID_BattleText_StatusEffect_Shocked_Desc",
			"TID_BattleText_ChanceToShocked",
			"TID_Analyze_Immune_Shocked",
			"TID_Analyze_Prone_Shocked",
			"TID_BattleText_StatusEffect_Flumped",
			"TID_BattleText_StatusEffect_Flumped_Desc",
			"TID_BattleText_ChanceToFlumped",
			"TID_Analyze_Immune_Flumped",
			"TID_Analyze_Prone_Flumped",
			"TID_BattleText_StatusEffect_FlipOut",
			"TID_BattleText_StatusEffect_FlipOut_Desc",
			"TID_BattleText_ChanceToFlipOut",
			"TID_Analyze_Immune_FlipOut",
			"TID_Analyze_Prone_FlipOut",
			"TID_BattleText_StatusEffect_Freeze",
			"TID_BattleText_StatusEffect_Freeze_Desc",
			"TID_BattleText_ChanceToFreeze",
			"TID_Analyze_Immune_Freeze",
			"TID_Analyze_Prone_Freeze",
			"TID_BattleText_StatusEffect_Overheat",
			"TID_BattleText_StatusEffect_Overheat_Desc",
			"TID_BattleText_ChanceToOverheat",
			"TID_Analyze_Immune_Overheat",
			"TID_Analyze_Prone_Overheat",
			"TID_BattleText_StatusEffect_X",
			"TID_BattleText_StatusEffect_X_Desc",
			"TID_BattleText_Attack_Good_1",
			"TID_BattleText_Attack_Good_2",
			"TID_BattleText_Attack_Good_3",
			"TID_BattleText_Attack_Good_4",
			"TID_BattleText_Attack_Good_5",
			"TID_BattleText_Attack_Great_1",
			"TID_BattleText_Attack_Great_2",
			"TID_BattleText_Attack_Great_3",
			"TID_BattleText_Attack_Great_4",
			"TID_BattleText_Attack_Great_5",
			"TID_BattleText_Weak",
			"TID_BattleText_VeryWeak",
			"TID_BattleText_Blocked",
			"TID_BattleText_Blocking",
			"TID_BattleText_Charging",
			"TID_BattleText_Immune",
			"TID_BattleText_Missed",
			"TID_BattleText_NoEffect",
			"TID_BattleText_Attack_Overkill",
			"TID_BattleText_Attack_Cured",
			"TID_BattleText_Attack_Resist",
			"TID_BattleText_Defence_Attack",
			"TID_BattleText_Defence_Speed",
			"TID_BattleText_Defence_Agility",
			"TID_BattleText_Defence_Special",
			"TID_BattleText_Defence_Defence",
			"TID_BattleText_Defence_Up",
			"TID_BattleText_Defence_Down",
			"TID_Analyze_2_a",
			"TID_Analyze_2_c",
			"TID_SkronkedOut_Title",
			"TID_SkronkedOut_Body",
			"TID_Ultimate_Finn",
			"TID_Ultimate_Condition_Finn",
			"TID_Ultimate_Jake",
			"TID_Ultimate_Condition_Jake",
			"TID_Ultimate_BMO",
			"TID_Ultimate_Condition_BMO",
			"TID_Ultimate_Marceline",
			"TID_Ultimate_Condition_Marceline",
			"NME_Pirates_Pancakes",
			"NME_FireGiant_1",
			"NME_FireGiant_1_Tip",
			"NME_FireGiant_1_BasicAttack",
			"NME_FireGiant_1_Ability1",
			"NME_FireGiant_1_Ability1_Description",
			"NME_Pirates_1",
			"NME_Pirates_1_Tip",
			"NME_Pirates_1_BasicAttack",
			"NME_Gumbalt_1",
			"NME_Gumbalt_1_Tip",
			"NME_Gumbalt_1_BasicAttack",
			"NME_Gumbalt_1_Ability1",
			"NME_Gumbalt_1_Ability1_Description",
			"NME_Gumbalt_1_Ability2",
			"NME_Gumbalt_1_Ability2_Description",
			"NME_BananaGuard_1",
			"NME_BananaGuard_1_Tip",
			"NME_BananaGuard_1_BasicAttack",
			"NME_MotherVarmint_1",
			"NME_MotherVarmint_1_Tip",
			"NME_MotherVarmint_1_BasicAttack",
			"NME_MotherVarmint_Arm_1",
			"NME_MotherVarmint_Arm_1_Tip",
			"HERO_Finn_BasicAttack",
			"HERO_Finn_Ability1",
			"HERO_Finn_Ability1_Sub1",
			"HERO_Finn_Ability1_Sub1_Description",
			"HERO_Finn_Ability1_Sub2",
			"HERO_Finn_Ability1_Sub2_Description",
			"HERO_Finn_Ability1_Sub3",
			"HERO_Finn_Ability1_Sub3_Description",
			"HERO_Finn_Ability2",
			"HERO_Finn_Ability2_Sub1",
			"HERO_Finn_Ability2_Sub1_Description",
			"HERO_Finn_Ability2_Sub2",
			"HERO_Finn_Ability2_Sub2_Description",
			"HERO_Finn_Ability2_Sub3",
			"HERO_Finn_Ability2_Sub3_Description",
			"HERO_Finn_Ability3",
			"HERO_Finn_Ability3_Sub1",
			"HERO_Finn_Ability3_Sub1_Description",
			"HERO_Finn_Ability3_Sub2",
			"HERO_Finn_Ability3_Sub2_Description",
			"HERO_Finn_Ability3_Sub3",
			"HERO_Finn_Ability3_Sub3_Description",
			"HERO_Finn_SuperAbility",
			"HERO_Jake_BasicAttack",
			"HERO_Jake_Ability1",
			"HERO_Jake_Ability1_Sub1",
			"HERO_Jake_Ability1_Sub1_Description",
			"HERO_Jake_Ability1_Sub2",
			"HERO_Jake_Ability1_Sub2_Description",
			"HERO_Jake_Ability1_Sub3",
			"HERO_Jake_Ability1_Sub3_Description",
			"HERO_Jake_Ability2",
			"HERO_Jake_Ability2_Sub1",
			"HERO_Jake_Ability2_Sub1_Description",
			"HERO_Jake_Ability2_Sub2",
			"HERO_Jake_Ability2_Sub2_Description",
			"HERO_Jake_Ability2_Sub3",
			"HERO_Jake_Ability2_Sub3_Description",
			"HERO_Jake_Ability3",
			"HERO_Jake_Ability3_Sub1",
			"HERO_Jake_Ability3_Sub1_Description",
			"HERO_Jake_Ability3_Sub2",
			"HERO_Jake_Ability3_Sub2_Description",
			"HERO_Jake_Ability3_Sub3",
			"HERO_Jake_Ability3_Sub3_Description",
			"HERO_Jake_SuperAbility",
			"HERO_BMO_BasicAttack",
			"HERO_BMO_Ability1",
			"HERO_BMO_Ability1_Sub1",
			"HERO_BMO_Ability1_Sub1_Description",
			"HERO_BMO_Ability1_Sub2",
			"HERO_BMO_Ability1_Sub2_Description",
			"HERO_BMO_Ability1_Sub3",
			"HERO_BMO_Ability1_Sub3_Description",
			"HERO_BMO_Ability2",
			"HERO_BMO_Ability2_Sub1",
			"HERO_BMO_Ability2_Sub1_Description",
			"HERO_BMO_Ability2_Sub2",
			"HERO_BMO_Ability2_Sub2_Description",
			"HERO_BMO_Ability2_Sub3",
			"HERO_BMO_Ability2_Sub3_Description",
			"HERO_BMO_Ability3",
			"HERO_BMO_Ability3_Sub1",
			"HERO_BMO_Ability3_Sub1_Description",
			"HERO_BMO_Ability3_Sub2",
			"HERO_BMO_Ability3_Sub2_Description",
			"HERO_BMO_Ability3_Sub3",
			"HERO_BMO_Ability3_Sub3_Description",
			"HERO_BMO_SuperAbility",
			"HERO_Marceline_BasicAttack",
			"HERO_Marceline_Ability1",
			"HERO_Marceline_Ability1_Sub1",
			"HERO_Marceline_Ability1_Sub1_Description",
			"HERO_Marceline_Ability1_Sub2",
			"HERO_Marceline_Ability1_Sub2_Description",
			"HERO_Marceline_Ability1_Sub3",
			"HERO_Marceline_Ability1_Sub3_Description",
			"HERO_Marceline_Ability2",
			"HERO_Marceline_Ability2_Sub1",
			"HERO_Marceline_Ability2_Sub1_Description",
			"HERO_Marceline_Ability2_Sub2",
			"HERO_Marceline_Ability2_Sub2_Description",
			"HERO_Marceline_Ability2_Sub3",
			"HERO_Marceline_Ability2_Sub3_Description",
			"HERO_Marceline_Ability3",
			"HERO_Marceline_Ability3_Sub1",
			"HERO_Marceline_Ability3_Sub1_Description",
			"HERO_Marceline_Ability3_Sub2",
			"HERO_Marceline_Ability3_Sub2_Description",
			"HERO_Marceline_Ability3_Sub3",
			"HERO_Marceline_Ability3_Sub3_Description",
			"HERO_Marceline_SuperAbility",
			"NME_MotherVarmint_1_Ability1",
			"NME_MotherVarmint_1_Ability1_Description",
			"NME_MotherVarmint_1_Ability2",
			"NME_MotherVarmint_1_Ability2_Description",
			"NME_MotherVarmint_1_Ability3",
			"NME_MotherVarmint_1_Ability3_Description",
			"NME_MotherVarmint_1_Ability4",
			"NME_MotherVarmint_1_Ability4_Description",
			"NME_Varmint_1",
			"NME_Varmint_1_Tip",
			"NME_Varmint_1_BasicAttack",
			"NME_Gumbalt_1_Ability3",
			"NME_Gumbalt_1_Ability3_Description",
			"NME_FlameGuard_1",
			"NME_FlameGuard_1_Tip",
			"NME_FlameGuard_1_BasicAttack",
			"NME_FlameGuard_1_Ability1",
			"NME_FlameGuard_1_Ability1_Description",
			"NME_FlameGuard_1_Ability2",
			"NME_FlameGuard_1_Ability2_Description",
			"NME_Fern_1",
			"NME_Fern_1_Tip",
			"NME_Fern_1_BasicAttack",
			"NME_Fern_1_Ability1",
			"NME_Fern_1_Ability1_Description",
			"NME_Fern_1_Ability2",
			"NME_Fern_1_Ability2_Description",
			"NME_Fern_1_Ability3",
			"NME_Fern_1_Ability3_Description",
			"NME_Gnome_1",
			"NME_Gnome_1_Tip",
			"NME_Gnome_1_BasicAttack",
			"NME_Gnome_1_Ability1",
			"NME_Gnome_1_Ability1_Description",
			"NME_BattleCube_1",
			"NME_BattleCube_1_Tip",
			"NME_BattleCube_1_BasicAttack",
			"NME_BattleCube_1_Ability1",
			"NME_BattleCube_1_Ability1_Description",
			"NME_Pirates_1_Ability1",
			"NME_Pirates_1_Ability1_Description",
			"NME_Gumbalt_1_Ability4",
			"NME_Gumbalt_1_Ability4_Description",
			"NME_BananaGuard_1_Ability1",
			"NME_BananaGuard_1_Ability1_Description",
			"NME_Varmint_1_Ability1",
			"NME_Varmint_1_Ability1_Description",
			"NME_FireGiant_1_Ability2",
			"NME_FireGiant_1_Ability2_Description",
		};
		/// <summary>
		/// Private, so only the class itself can build a table; the lookup dictionary and row list
		/// are created here, fresh, before the loop fills them.
		/// </summary>
		private Combat()
		{
			m_lookUpTable = new Dictionary<string, rowIds>();
			Rows = new List<CombatRow>();
			// Position in rowNames is the rowIds value and the index in Rows.
			for (int i = 0; i < rowNames.Length; i++)
			{
				// Dictionary.Add throws on an id listed twice, so a duplicate in rowNames makes
				// building the table throw. Ids such as NME_FireGiant_1_BasicAttack also exist in
				// Abilities, which causes no clash because each table has its own dictionary.
				m_lookUpTable.Add(rowNames[i], (rowIds)i);
			}
			// Key, then en, fr, es, de, it, es_419. Empty cells are untranslated: TextUtils then shows the id.
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_Special", "Special", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_Flee", "Flee", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_Items", "Items", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_Block", "Block", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_HealthRegen", "Regenerate", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Combat_Menu_Main_APRegen", "Recharge", "", "", "", "", ""));
			// The English cell carries a {n} placeholder, and the table stores it as is. Whoever
			// shows this text has to put the level in, and text in the other language cells must
			// keep the same token for that to work.
			Rows.Add(new CombatRow("TID_Combat_Ability_Locked", "Unlocks at level {n}", "", "", "", "", ""));
			// Status effects take five rows each, always in this order: name, _Desc, ChanceTo
			// text, Analyze_Immune, Analyze_Prone. Eight effects, PooBrain through Overheat,
			// follow the pattern and fill rowIds 7 to 46, so effect k (counting from 0) starts at
			// 7 + 5k. For example, Shocked, the fourth effect, starts at 7 + 15 = 22.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_PooBrain", "Poo Brain", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_PooBrain_Desc", "Attacks are weaker and specials cannot be used.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToPooBrain", "Chance to cause Poo Brain", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_PooBrain", "Immune to Poo Brain", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_PooBrain", "Prone to Poo Brain", "", "", "", "", ""));
			// Sleepy's block starts at 12, five after PooBrain's, keeping the stride. That waking
			// by a hit ends it is stated only in this description.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Sleepy", "Sleepy", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Sleepy_Desc", "Cannot act until woken by a hit.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToSleepy", "Chance to cause Sleepy", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Sleepy", "Immune to Sleepy", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Sleepy", "Prone to Sleepy", "", "", "", "", ""));
			// Boggled, at 17 to 21, is also the effect cell of HERO_Jake_Ability3_Sub3 and
			// NME_Gnome_1_Ability1 in Abilities; effect names there match the last part of these
			// ids.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Boggled", "Boggled", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Boggled_Desc", "Accuracy drops to nothing.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToBoggled", "Chance to cause Boggled", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Boggled", "Immune to Boggled", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Boggled", "Prone to Boggled", "", "", "", "", ""));
			// Shocked fills 22 to 26. Its description mentions neighbours and damage each turn,
			// neither of which has a figure in this table.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Shocked", "Shocked", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Shocked_Desc", "Takes electro damage each turn and shocks neighbours.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToShocked", "Chance to cause Shocked", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Shocked", "Immune to Shocked", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Shocked", "Prone to Shocked", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Flumped", "Flumped", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Flumped_Desc", "Takes extra damage from every hit.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToFlumped", "Chance to cause Flumped", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Flumped", "Immune to Flumped", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Flumped", "Prone to Flumped", "", "", "", "", ""));
			// FlipOut has a full five-row block, although no row of Abilities names FlipOut as its
			// effect.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_FlipOut", "Flip Out", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_FlipOut_Desc", "Attacks friends and foes alike.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToFlipOut", "Chance to cause Flip Out", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_FlipOut", "Immune to Flip Out", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_FlipOut", "Prone to Flip Out", "", "", "", "", ""));
			// Freeze ids display as Frozen: the id suffix Freeze matches the effect cell that
			// HERO_BMO_Ability3_Sub3 uses in Abilities, not the word shown.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Freeze", "Frozen", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Freeze_Desc", "Speed drops and dodging is impossible.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToFreeze", "Chance to cause Frozen", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Freeze", "Immune to Frozen", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Freeze", "Prone to Frozen", "", "", "", "", ""));
			// Overheat closes the effect blocks at rowIds 42 to 46, just before the StatusEffect_X
			// pair at 47 and 48.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Overheat", "Overheat", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_Overheat_Desc", "Takes flames damage each turn.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_ChanceToOverheat", "Chance to cause Overheat", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Immune_Overheat", "Immune to Overheat", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_Prone_Overheat", "Prone to Overheat", "", "", "", "", ""));
			// StatusEffect_X pairs a heading with a help text and has no ChanceTo or Analyze rows,
			// so it breaks the five-row stride that ends at 46.
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_X", "Status effects", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_StatusEffect_X_Desc", "Some attacks leave a status effect on their target. Check a target with BMO to see what it is prone to.", "", "", "", "", ""));
			// Good_1 to Good_5 sit at rowIds 49 to 53 and Great_1 to Great_5 at 54 to 58, five
			// variants each, numbered from 1. Good_n is rowIds 48 + n and Great_n is 53 + n; for
			// example, Great_3 is 56 and shows Mathematical!.
			Rows.Add(new CombatRow("TID_BattleText_Attack_Good_1", "Nice!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Good_2", "Good!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Good_3", "Sweet!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Good_4", "Neat!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Good_5", "Cool!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Great_1", "Great!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Great_2", "Awesome!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Great_3", "Mathematical!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Great_4", "Amazing!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Great_5", "Radical!", "", "", "", "", ""));
			// Weak and VeryWeak share names with BattleConstants rows, but the tables are
			// separate: these rows are display words only and hold no multiplier.
			Rows.Add(new CombatRow("TID_BattleText_Weak", "Weak", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_VeryWeak", "Very weak", "", "", "", "", ""));
			// Blocked through Attack_Resist, rowIds 61 to 69, are short labels of a word or two
			// for single battle results and states.
			Rows.Add(new CombatRow("TID_BattleText_Blocked", "Blocked", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Blocking", "Blocking", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Charging", "Charging", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Immune", "Immune", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Missed", "Missed", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_NoEffect", "No effect", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Overkill", "Overkill!", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Cured", "Cured", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Attack_Resist", "Resisted", "", "", "", "", ""));
			// The five Defence_* stat names sit at 70 to 74. The words up and down have their own
			// rows at 75 and 76, rather than one combined text per stat and direction.
			Rows.Add(new CombatRow("TID_BattleText_Defence_Attack", "Attack", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Speed", "Speed", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Agility", "Agility", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Special", "Special", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Defence", "Defense", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Up", "up", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_BattleText_Defence_Down", "down", "", "", "", "", ""));
			// TID_Analyze_2_a and TID_Analyze_2_c show Strong against and Weak against; the ids
			// skip a b between them, and nothing in this table depends on one.
			Rows.Add(new CombatRow("TID_Analyze_2_a", "Strong against", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Analyze_2_c", "Weak against", "", "", "", "", ""));
			// Title and body of the message for a hero with no health left. The revive advice in
			// the body is text only.
			Rows.Add(new CombatRow("TID_SkronkedOut_Title", "Skronked out", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_SkronkedOut_Body", "A hero with no health left is skronked out. Use a revive item to bring them back.", "", "", "", "", ""));
			// Each hero has two ultimate rows. All four TID_Ultimate titles hold the same English,
			// Ultimate ready, so they differ only by id and can be changed one at a time.
			Rows.Add(new CombatRow("TID_Ultimate_Finn", "Ultimate ready", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Condition_Finn", "The special meter fills as Finn fights. When it is full, use the ultimate.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Jake", "Ultimate ready", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Condition_Jake", "The special meter fills as Jake fights. When it is full, use the ultimate.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_BMO", "Ultimate ready", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Condition_BMO", "The special meter fills as BMO fights. When it is full, use the ultimate.", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Marceline", "Ultimate ready", "", "", "", "", ""));
			Rows.Add(new CombatRow("TID_Ultimate_Condition_Marceline", "The special meter fills as Marceline fights. When it is full, use the ultimate.", "", "", "", "", ""));
			// NME_Pirates_Pancakes has the NME_ prefix but no _1 suffix and no pawn row of its
			// own. It is the action label Grab weapon, which the NME_Pirates_1_Ability1
			// description refers to.
			Rows.Add(new CombatRow("NME_Pirates_Pancakes", "Grab weapon", "", "", "", "", ""));
			// Enemy blocks follow a loose pattern: the pawn id gives the display name, _Tip a hint
			// and _BasicAttack the attack's name, then each _AbilityN comes with its _Description.
			// Later abilities of the same enemy may sit far down the list, as Mother Varmint's and
			// the Fire Giant's do.
			Rows.Add(new CombatRow("NME_FireGiant_1", "Fire Giant", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FireGiant_1_Tip", "Fire does little to it. Try ice.", "", "", "", "", ""));
			// The key NME_FireGiant_1_BasicAttack is also an Abilities row id, where it is rowIds
			// 44, while here it is 92. The two tables must therefore be joined by the string,
			// never by the number.
			Rows.Add(new CombatRow("NME_FireGiant_1_BasicAttack", "Stomp", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FireGiant_1_Ability1", "Flame Wave", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FireGiant_1_Ability1_Description", "Burns every hero. May cause Overheat.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Pirates_1", "Pirate", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Pirates_1_Tip", "Soaked in sea water: Electro hurts it more.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Pirates_1_BasicAttack", "Strike", "", "", "", "", ""));
			// Gumbalt's block runs 98 to 104, with Ability1 and Ability2 and their descriptions;
			// his Ability3 and Ability4 come much later, at 216 and 246.
			Rows.Add(new CombatRow("NME_Gumbalt_1", "Gumbalt", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Tip", "Righteousness gets through his armour; Jinx does little. Never sleepy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_BasicAttack", "Blaster", "", "", "", "", ""));
			// Goes with the Abilities row of the same id, which has power 0 and size 0; the two
			// allies in the description are text only, since neither table holds a count.
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability1", "Summon Allies", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability1_Description", "Calls two allies to his side.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability2", "Blaster Overload", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability2_Description", "Blasts every hero. May cause Shocked.", "", "", "", "", ""));
			// The Banana Guard's block is only name, tip and basic attack; its Ability1 sits at
			// 248.
			Rows.Add(new CombatRow("NME_BananaGuard_1", "Banana Guard", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BananaGuard_1_Tip", "Jinx gets the better of it.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BananaGuard_1_BasicAttack", "Magic Spear", "", "", "", "", ""));
			// Mother Varmint's name, tip and basic attack sit here at 108 to 110, while her four
			// abilities start at 205 after the hero blocks.
			Rows.Add(new CombatRow("NME_MotherVarmint_1", "Mother Varmint", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Tip", "Ice hurts her more; fire does little. She cannot be frozen.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_BasicAttack", "Punch", "", "", "", "", ""));
			// The arm has a name and a tip but no attack rows, either here or in Abilities.
			Rows.Add(new CombatRow("NME_MotherVarmint_Arm_1", "Mother Varmint's Arm", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_Arm_1_Tip", "Ice hurts it more; fire does little.", "", "", "", "", ""));
			// Hero blocks run BasicAttack, then for each special a heading id without Sub (such as
			// Ability1) followed by Sub1 to Sub3, each with a _Description, and finally
			// SuperAbility. The heading ids have no counterpart in Abilities; the others do.
			Rows.Add(new CombatRow("HERO_Finn_BasicAttack", "Attack", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability1", "Special 1", "", "", "", "", ""));
			// Sub tiers display as Special 1 I, II and III, and their Abilities AP costs are 1, 2
			// and 3, so the numeral matches the cost.
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub1", "Special 1 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub1_Description", "Deals Physical damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub2", "Special 1 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub2_Description", "Deals Physical damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub3", "Special 1 III", "", "", "", "", ""));
			// The text names all enemies and Flumped, matching the Abilities row for the same id
			// (size 4, Flumped at 25). The two are written separately, so a change to one table's
			// figures needs the other's text changed by hand.
			Rows.Add(new CombatRow("HERO_Finn_Ability1_Sub3_Description", "Deals Physical damage to all enemies. May cause Flumped.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2", "Special 2", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub1", "Special 2 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub1_Description", "Deals Righteousness damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub2", "Special 2 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub2_Description", "Deals Righteousness damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub3", "Special 2 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability2_Sub3_Description", "Deals Righteousness damage to all enemies.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3", "Special 3", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub1", "Special 3 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub1_Description", "Deals Speedy damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub2", "Special 3 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub2_Description", "Deals Speedy damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub3", "Special 3 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Finn_Ability3_Sub3_Description", "Deals Speedy damage to all enemies.", "", "", "", "", ""));
			// SuperAbility rows have no _Description, unlike the Sub rows, and every hero's reads
			// Ultimate.
			Rows.Add(new CombatRow("HERO_Finn_SuperAbility", "Ultimate", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_BasicAttack", "Attack", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1", "Special 1", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub1", "Special 1 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub1_Description", "Deals Physical damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub2", "Special 1 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub2_Description", "Deals Physical damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub3", "Special 1 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability1_Sub3_Description", "Deals Physical damage to all enemies.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2", "Special 2", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub1", "Special 2 I", "", "", "", "", ""));
			// Jake's second special is described only as support, matching the type Support in
			// Abilities; the text gives no target count.
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub1_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub2", "Special 2 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub2_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub3", "Special 2 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability2_Sub3_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3", "Special 3", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub1", "Special 3 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub1_Description", "Deals Jinx damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub2", "Special 3 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub2_Description", "Deals Jinx damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub3", "Special 3 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_Ability3_Sub3_Description", "Deals Jinx damage to all enemies. May cause Boggled.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Jake_SuperAbility", "Ultimate", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_BasicAttack", "Attack", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1", "Special 1", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub1", "Special 1 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub1_Description", "Deals Electro damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub2", "Special 1 II", "", "", "", "", ""));
			// The only Sub2 description that names an effect, in line with Shocked at 30 percent
			// on HERO_BMO_Ability1_Sub2 in Abilities.
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub2_Description", "Deals Electro damage to one enemy. May cause Shocked.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub3", "Special 1 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability1_Sub3_Description", "Deals Electro damage to all enemies.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2", "Special 2", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub1", "Special 2 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub1_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub2", "Special 2 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub2_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub3", "Special 2 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability2_Sub3_Description", "Supports the party.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3", "Special 3", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub1", "Special 3 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub1_Description", "Deals Ice damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub2", "Special 3 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub2_Description", "Deals Ice damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub3", "Special 3 III", "", "", "", "", ""));
			// Shows Frozen as the effect where the Abilities row names Freeze, the same split
			// between id and displayed word as in the status rows.
			Rows.Add(new CombatRow("HERO_BMO_Ability3_Sub3_Description", "Deals Ice damage to all enemies. May cause Frozen.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_BMO_SuperAbility", "Ultimate", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_BasicAttack", "Attack", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1", "Special 1", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub1", "Special 1 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub1_Description", "Deals Jinx damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub2", "Special 1 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub2_Description", "Deals Jinx damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub3", "Special 1 III", "", "", "", "", ""));
			// Names Poo Brain with a space, while the Abilities effect cell for this id reads
			// PooBrain.
			Rows.Add(new CombatRow("HERO_Marceline_Ability1_Sub3_Description", "Deals Jinx damage to all enemies. May cause Poo Brain.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2", "Special 2", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub1", "Special 2 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub1_Description", "Deals Flames damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub2", "Special 2 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub2_Description", "Deals Flames damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub3", "Special 2 III", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability2_Sub3_Description", "Deals Flames damage to all enemies. May cause Overheat.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3", "Special 3", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub1", "Special 3 I", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub1_Description", "Deals Ice damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub2", "Special 3 II", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub2_Description", "Deals Ice damage to one enemy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub3", "Special 3 III", "", "", "", "", ""));
			// The last Sub3 description of the heroes; it names no effect, in line with the empty
			// effect cell of HERO_Marceline_Ability3_Sub3.
			Rows.Add(new CombatRow("HERO_Marceline_Ability3_Sub3_Description", "Deals Ice damage to all enemies.", "", "", "", "", ""));
			Rows.Add(new CombatRow("HERO_Marceline_SuperAbility", "Ultimate", "", "", "", "", ""));
			// Mother Varmint's abilities follow the hero blocks, although her name, tip and basic
			// attack sit above them; order only follows rowNames, so lookups by id are unaffected.
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability1", "Punch Up", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability1_Description", "Punches one hero. May cause Flumped.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability2", "Egg Launch", "", "", "", "", ""));
			// The eggs and hatching varmints are described only here; the Abilities row for this
			// id holds power 0, AP 2, type Support and size 0.
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability2_Description", "Launches four eggs and retreats while the varmints that hatch fight.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability3", "Regrowth", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability3_Description", "Regrows an arm, or heals herself and her arms.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability4", "Brood Stomp", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_MotherVarmint_1_Ability4_Description", "Crushes her varmints and hits every hero. May cause Flumped.", "", "", "", "", ""));
			// The Varmint's name, tip and basic attack sit at 213 to 215, and its Ability1 at 250.
			Rows.Add(new CombatRow("NME_Varmint_1", "Varmint", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Varmint_1_Tip", "Ice hurts it more; fire does little.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Varmint_1_BasicAttack", "Bite", "", "", "", "", ""));
			// Gumbalt's third ability sits here, at rowIds 216, away from his other rows; in
			// Abilities the same id is 57.
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability3", "Blaster Calibration", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability3_Description", "Retunes his blaster to another element.", "", "", "", "", ""));
			// The Flame Guard's full block runs 218 to 224: name, tip, basic attack and two
			// abilities, each with its description.
			Rows.Add(new CombatRow("NME_FlameGuard_1", "Flame Guard", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FlameGuard_1_Tip", "Fire does little to him. Ice puts out his flames.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FlameGuard_1_BasicAttack", "Torch Jab", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FlameGuard_1_Ability1", "Fire Up", "", "", "", "", ""));
			// The three-times limit and the way freezing puts out the flames exist only in this
			// text; the matching Abilities row holds power 5, AP 1, type Support and size 0.
			Rows.Add(new CombatRow("NME_FlameGuard_1_Ability1_Description", "Stokes his flames, up to three times, raising the power of his jab and his cannon. Freeze puts them out.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FlameGuard_1_Ability2", "Fire Cannon", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FlameGuard_1_Ability2_Description", "Fires at one hero and never misses. May cause Overheat.", "", "", "", "", ""));
			// Fern's block runs 225 to 233, with three abilities, each with a description.
			Rows.Add(new CombatRow("NME_Fern_1", "Fern", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Tip", "Fire hurts him more; Jinx does little. Never sleepy.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_BasicAttack", "Grass Sword", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability1", "Vine Rush", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability1_Description", "Lashes every hero with a vine of its own. May cause Flumped.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability2", "Spores", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability2_Description", "Scatters moon spores, bloom dust or a mouldy sprinkle over two heroes: Sleepy, Boggled or Poo Brain.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability3", "Solar Sap", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Fern_1_Ability3_Description", "Drains the heroes' action points to heal himself.", "", "", "", "", ""));
			// The Gnome's block runs 234 to 238, with one ability and its description.
			Rows.Add(new CombatRow("NME_Gnome_1", "Gnome", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gnome_1_Tip", "Speedy and Righteousness hurt it more; Jinx does little.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gnome_1_BasicAttack", "Knife Stab", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gnome_1_Ability1", "Magic Implosion", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gnome_1_Ability1_Description", "The air around one hero implodes a moment later. May cause Boggled.", "", "", "", "", ""));
			// The Battle Cube's block runs 239 to 243. Its tip names strengths and immunities, but
			// nothing in these tables records immunity, so the tip is display only.
			Rows.Add(new CombatRow("NME_BattleCube_1", "Battle Cube", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BattleCube_1_Tip", "Electro hurts it more; blows and Jinx do little. Never sleepy or poo-brained.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BattleCube_1_BasicAttack", "Jinx Shot", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BattleCube_1_Ability1", "Colorburst Spinshot", "", "", "", "", ""));
			// The random element and its effect are described only here; the Abilities row for
			// this id leaves the effect empty, with a chance of 25.
			Rows.Add(new CombatRow("NME_BattleCube_1_Ability1_Description", "Spins and fires a bolt of a random element at each hero. May cause its effect.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Pirates_1_Ability1", "Weapon Throw", "", "", "", "", ""));
			// The weapon grab mentioned here is the action labelled by NME_Pirates_Pancakes near
			// the top.
			Rows.Add(new CombatRow("NME_Pirates_1_Ability1_Description", "Throws the weapon in his hand at one hero; empty-handed, he grabs another.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability4", "Bunk Beam", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Gumbalt_1_Ability4_Description", "May make every hero Sleepy, PooBrained or Flumped.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_BananaGuard_1_Ability1", "Angry Swipe", "", "", "", "", ""));
			// The charging turn is told only in text, with a Charging label among the battle texts
			// at 63; the Abilities row for this id holds power 14, AP 2 and size 1.
			Rows.Add(new CombatRow("NME_BananaGuard_1_Ability1_Description", "Charges for a turn, then strikes one hero hard.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_Varmint_1_Ability1", "Swarm", "", "", "", "", ""));
			// The burrowing and biting in turn are text only; the Abilities row for this id holds
			// power 6, AP 2 and size 1.
			Rows.Add(new CombatRow("NME_Varmint_1_Ability1_Description", "Burrows with the other varmints, and they pop up to bite the heroes in turn.", "", "", "", "", ""));
			Rows.Add(new CombatRow("NME_FireGiant_1_Ability2", "Fireball", "", "", "", "", ""));
			// Last row, rowIds 253, so Rows.Count ends at 254, equal to rowNames.Length as the
			// positional mapping requires.
			Rows.Add(new CombatRow("NME_FireGiant_1_Ability2_Description", "Turns his back to fire at one hero; his back stays open until he turns again. May cause Overheat.", "", "", "", "", ""));
		}
		/// <summary>
		/// Explicit values repeat each id's position in rowNames, 0 to 253. Because a value cast to
		/// int indexes Rows, an enum member and the row at that index must name the same id.
		/// </summary>
		public enum rowIds
		{
			TID_Combat_Menu_Main_Special = 0,
			TID_Combat_Menu_Main_Flee = 1,
			TID_Combat_Menu_Main_Items = 2,
			TID_Combat_Menu_Main_Block = 3,
			TID_Combat_Menu_Main_HealthRegen = 4,
			TID_Combat_Menu_Main_APRegen = 5,
			TID_Combat_Ability_Locked = 6,
			/// <summary>
			/// First of the eight five-row effect blocks; each block's start is this value plus a
			/// multiple of 5.
			/// </summary>
			TID_BattleText_StatusEffect_PooBrain = 7,
			TID_BattleText_StatusEffect_PooBrain_Desc = 8,
			TID_BattleText_ChanceToPooBrain = 9,
			TID_Analyze_Immune_PooBrain = 10,
			TID_Analyze_Prone_PooBrain = 11,
			TID_BattleText_StatusEffect_Sleepy = 12,
			TID_BattleText_StatusEffect_Sleepy_Desc = 13,
			TID_BattleText_ChanceToSleepy = 14,
			TID_Analyze_Immune_Sleepy = 15,
			TID_Analyze_Prone_Sleepy = 16,
			TID_BattleText_StatusEffect_Boggled = 17,
			TID_BattleText_StatusEffect_Boggled_Desc = 18,
			TID_BattleText_ChanceToBoggled = 19,
			TID_Analyze_Immune_Boggled = 20,
			TID_Analyze_Prone_Boggled = 21,
			TID_BattleText_StatusEffect_Shocked = 22,
			TID_BattleText_StatusEffect_Shocked_Desc = 23,
			TID_BattleText_ChanceToShocked = 24,
			TID_Analyze_Immune_Shocked = 25,
			TID_Analyze_Prone_Shocked = 26,
			TID_BattleText_StatusEffect_Flumped = 27,
			TID_BattleText_StatusEffect_Flumped_Desc = 28,
			TID_BattleText_ChanceToFlumped = 29,
			TID_Analyze_Immune_Flumped = 30,
			TID_Analyze_Prone_Flumped = 31,
			TID_BattleText_StatusEffect_FlipOut = 32,
			TID_BattleText_StatusEffect_FlipOut_Desc = 33,
			TID_BattleText_ChanceToFlipOut = 34,
			TID_Analyze_Immune_FlipOut = 35,
			TID_Analyze_Prone_FlipOut = 36,
			TID_BattleText_StatusEffect_Freeze = 37,
			TID_BattleText_StatusEffect_Freeze_Desc = 38,
			TID_BattleText_ChanceToFreeze = 39,
			TID_Analyze_Immune_Freeze = 40,
			TID_Analyze_Prone_Freeze = 41,
			TID_BattleText_StatusEffect_Overheat = 42,
			TID_BattleText_StatusEffect_Overheat_Desc = 43,
			TID_BattleText_ChanceToOverheat = 44,
			TID_Analyze_Immune_Overheat = 45,
			TID_Analyze_Prone_Overheat = 46,
			/// <summary>
			/// 47 and 48 fall outside the effect stride, since the X pair has only two rows.
			/// </summary>
			TID_BattleText_StatusEffect_X = 47,
			TID_BattleText_StatusEffect_X_Desc = 48,
			TID_BattleText_Attack_Good_1 = 49,
			TID_BattleText_Attack_Good_2 = 50,
			TID_BattleText_Attack_Good_3 = 51,
			TID_BattleText_Attack_Good_4 = 52,
			TID_BattleText_Attack_Good_5 = 53,
			TID_BattleText_Attack_Great_1 = 54,
			TID_BattleText_Attack_Great_2 = 55,
			TID_BattleText_Attack_Great_3 = 56,
			TID_BattleText_Attack_Great_4 = 57,
			TID_BattleText_Attack_Great_5 = 58,
			/// <summary>
			/// Weak and VeryWeak here are 59 and 60, unrelated to the BattleConstants rowIds of the
			/// same names, 32 and 31.
			/// </summary>
			TID_BattleText_Weak = 59,
			TID_BattleText_VeryWeak = 60,
			TID_BattleText_Blocked = 61,
			TID_BattleText_Blocking = 62,
			TID_BattleText_Charging = 63,
			TID_BattleText_Immune = 64,
			TID_BattleText_Missed = 65,
			TID_BattleText_NoEffect = 66,
			TID_BattleText_Attack_Overkill = 67,
			TID_BattleText_Attack_Cured = 68,
			TID_BattleText_Attack_Resist = 69,
			TID_BattleText_Defence_Attack = 70,
			TID_BattleText_Defence_Speed = 71,
			TID_BattleText_Defence_Agility = 72,
			TID_BattleText_Defence_Special = 73,
			TID_BattleText_Defence_Defence = 74,
			TID_BattleText_Defence_Up = 75,
			TID_BattleText_Defence_Down = 76,
			TID_Analyze_2_a = 77,
			TID_Analyze_2_c = 78,
			TID_SkronkedOut_Title = 79,
			TID_SkronkedOut_Body = 80,
			TID_Ultimate_Finn = 81,
			TID_Ultimate_Condition_Finn = 82,
			TID_Ultimate_Jake = 83,
			TID_Ultimate_Condition_Jake = 84,
			TID_Ultimate_BMO = 85,
			TID_Ultimate_Condition_BMO = 86,
			TID_Ultimate_Marceline = 87,
			TID_Ultimate_Condition_Marceline = 88,
			/// <summary>
			/// 89 is the first enemy entry; from here on, enemy and hero ability ids match keys in
			/// Abilities, under different numbers there.
			/// </summary>
			NME_Pirates_Pancakes = 89,
			NME_FireGiant_1 = 90,
			NME_FireGiant_1_Tip = 91,
			NME_FireGiant_1_BasicAttack = 92,
			NME_FireGiant_1_Ability1 = 93,
			NME_FireGiant_1_Ability1_Description = 94,
			NME_Pirates_1 = 95,
			NME_Pirates_1_Tip = 96,
			NME_Pirates_1_BasicAttack = 97,
			NME_Gumbalt_1 = 98,
			NME_Gumbalt_1_Tip = 99,
			NME_Gumbalt_1_BasicAttack = 100,
			NME_Gumbalt_1_Ability1 = 101,
			NME_Gumbalt_1_Ability1_Description = 102,
			NME_Gumbalt_1_Ability2 = 103,
			NME_Gumbalt_1_Ability2_Description = 104,
			NME_BananaGuard_1 = 105,
			NME_BananaGuard_1_Tip = 106,
			NME_BananaGuard_1_BasicAttack = 107,
			NME_MotherVarmint_1 = 108,
			NME_MotherVarmint_1_Tip = 109,
			NME_MotherVarmint_1_BasicAttack = 110,
			NME_MotherVarmint_Arm_1 = 111,
			NME_MotherVarmint_Arm_1_Tip = 112,
			/// <summary>
			/// HERO_Finn_BasicAttack is 113 here but 0 in Abilities; only the string is shared.
			/// </summary>
			HERO_Finn_BasicAttack = 113,
			HERO_Finn_Ability1 = 114,
			HERO_Finn_Ability1_Sub1 = 115,
			HERO_Finn_Ability1_Sub1_Description = 116,
			HERO_Finn_Ability1_Sub2 = 117,
			HERO_Finn_Ability1_Sub2_Description = 118,
			HERO_Finn_Ability1_Sub3 = 119,
			HERO_Finn_Ability1_Sub3_Description = 120,
			HERO_Finn_Ability2 = 121,
			HERO_Finn_Ability2_Sub1 = 122,
			HERO_Finn_Ability2_Sub1_Description = 123,
			HERO_Finn_Ability2_Sub2 = 124,
			HERO_Finn_Ability2_Sub2_Description = 125,
			HERO_Finn_Ability2_Sub3 = 126,
			HERO_Finn_Ability2_Sub3_Description = 127,
			HERO_Finn_Ability3 = 128,
			HERO_Finn_Ability3_Sub1 = 129,
			HERO_Finn_Ability3_Sub1_Description = 130,
			HERO_Finn_Ability3_Sub2 = 131,
			HERO_Finn_Ability3_Sub2_Description = 132,
			HERO_Finn_Ability3_Sub3 = 133,
			HERO_Finn_Ability3_Sub3_Description = 134,
			HERO_Finn_SuperAbility = 135,
			HERO_Jake_BasicAttack = 136,
			HERO_Jake_Ability1 = 137,
			HERO_Jake_Ability1_Sub1 = 138,
			HERO_Jake_Ability1_Sub1_Description = 139,
			HERO_Jake_Ability1_Sub2 = 140,
			HERO_Jake_Ability1_Sub2_Description = 141,
			HERO_Jake_Ability1_Sub3 = 142,
			HERO_Jake_Ability1_Sub3_Description = 143,
			HERO_Jake_Ability2 = 144,
			HERO_Jake_Ability2_Sub1 = 145,
			HERO_Jake_Ability2_Sub1_Description = 146,
			HERO_Jake_Ability2_Sub2 = 147,
			HERO_Jake_Ability2_Sub2_Description = 148,
			HERO_Jake_Ability2_Sub3 = 149,
			HERO_Jake_Ability2_Sub3_Description = 150,
			HERO_Jake_Ability3 = 151,
			HERO_Jake_Ability3_Sub1 = 152,
			HERO_Jake_Ability3_Sub1_Description = 153,
			HERO_Jake_Ability3_Sub2 = 154,
			HERO_Jake_Ability3_Sub2_Description = 155,
			HERO_Jake_Ability3_Sub3 = 156,
			HERO_Jake_Ability3_Sub3_Description = 157,
			HERO_Jake_SuperAbility = 158,
			HERO_BMO_BasicAttack = 159,
			HERO_BMO_Ability1 = 160,
			HERO_BMO_Ability1_Sub1 = 161,
			HERO_BMO_Ability1_Sub1_Description = 162,
			HERO_BMO_Ability1_Sub2 = 163,
			HERO_BMO_Ability1_Sub2_Description = 164,
			HERO_BMO_Ability1_Sub3 = 165,
			HERO_BMO_Ability1_Sub3_Description = 166,
			HERO_BMO_Ability2 = 167,
			HERO_BMO_Ability2_Sub1 = 168,
			HERO_BMO_Ability2_Sub1_Description = 169,
			HERO_BMO_Ability2_Sub2 = 170,
			HERO_BMO_Ability2_Sub2_Description = 171,
			HERO_BMO_Ability2_Sub3 = 172,
			HERO_BMO_Ability2_Sub3_Description = 173,
			HERO_BMO_Ability3 = 174,
			HERO_BMO_Ability3_Sub1 = 175,
			HERO_BMO_Ability3_Sub1_Description = 176,
			HERO_BMO_Ability3_Sub2 = 177,
			HERO_BMO_Ability3_Sub2_Description = 178,
			HERO_BMO_Ability3_Sub3 = 179,
			HERO_BMO_Ability3_Sub3_Description = 180,
			HERO_BMO_SuperAbility = 181,
			HERO_Marceline_BasicAttack = 182,
			HERO_Marceline_Ability1 = 183,
			HERO_Marceline_Ability1_Sub1 = 184,
			HERO_Marceline_Ability1_Sub1_Description = 185,
			HERO_Marceline_Ability1_Sub2 = 186,
			HERO_Marceline_Ability1_Sub2_Description = 187,
			HERO_Marceline_Ability1_Sub3 = 188,
			HERO_Marceline_Ability1_Sub3_Description = 189,
			HERO_Marceline_Ability2 = 190,
			HERO_Marceline_Ability2_Sub1 = 191,
			HERO_Marceline_Ability2_Sub1_Description = 192,
			HERO_Marceline_Ability2_Sub2 = 193,
			HERO_Marceline_Ability2_Sub2_Description = 194,
			HERO_Marceline_Ability2_Sub3 = 195,
			HERO_Marceline_Ability2_Sub3_Description = 196,
			HERO_Marceline_Ability3 = 197,
			HERO_Marceline_Ability3_Sub1 = 198,
			HERO_Marceline_Ability3_Sub1_Description = 199,
			HERO_Marceline_Ability3_Sub2 = 200,
			HERO_Marceline_Ability3_Sub2_Description = 201,
			HERO_Marceline_Ability3_Sub3 = 202,
			HERO_Marceline_Ability3_Sub3_Description = 203,
			HERO_Marceline_SuperAbility = 204,
			/// <summary>
			/// Mother Varmint's abilities start at 205, right after HERO_Marceline_SuperAbility at
			/// 204.
			/// </summary>
			NME_MotherVarmint_1_Ability1 = 205,
			NME_MotherVarmint_1_Ability1_Description = 206,
			NME_MotherVarmint_1_Ability2 = 207,
			NME_MotherVarmint_1_Ability2_Description = 208,
			NME_MotherVarmint_1_Ability3 = 209,
			NME_MotherVarmint_1_Ability3_Description = 210,
			NME_MotherVarmint_1_Ability4 = 211,
			NME_MotherVarmint_1_Ability4_Description = 212,
			NME_Varmint_1 = 213,
			NME_Varmint_1_Tip = 214,
			NME_Varmint_1_BasicAttack = 215,
			NME_Gumbalt_1_Ability3 = 216,
			NME_Gumbalt_1_Ability3_Description = 217,
			NME_FlameGuard_1 = 218,
			NME_FlameGuard_1_Tip = 219,
			NME_FlameGuard_1_BasicAttack = 220,
			NME_FlameGuard_1_Ability1 = 221,
			NME_FlameGuard_1_Ability1_Description = 222,
			NME_FlameGuard_1_Ability2 = 223,
			NME_FlameGuard_1_Ability2_Description = 224,
			NME_Fern_1 = 225,
			NME_Fern_1_Tip = 226,
			NME_Fern_1_BasicAttack = 227,
			NME_Fern_1_Ability1 = 228,
			NME_Fern_1_Ability1_Description = 229,
			NME_Fern_1_Ability2 = 230,
			NME_Fern_1_Ability2_Description = 231,
			NME_Fern_1_Ability3 = 232,
			NME_Fern_1_Ability3_Description = 233,
			NME_Gnome_1 = 234,
			NME_Gnome_1_Tip = 235,
			NME_Gnome_1_BasicAttack = 236,
			NME_Gnome_1_Ability1 = 237,
			NME_Gnome_1_Ability1_Description = 238,
			NME_BattleCube_1 = 239,
			NME_BattleCube_1_Tip = 240,
			NME_BattleCube_1_BasicAttack = 241,
			NME_BattleCube_1_Ability1 = 242,
			NME_BattleCube_1_Ability1_Description = 243,
			NME_Pirates_1_Ability1 = 244,
			NME_Pirates_1_Ability1_Description = 245,
			NME_Gumbalt_1_Ability4 = 246,
			NME_Gumbalt_1_Ability4_Description = 247,
			NME_BananaGuard_1_Ability1 = 248,
			NME_BananaGuard_1_Ability1_Description = 249,
			NME_Varmint_1_Ability1 = 250,
			NME_Varmint_1_Ability1_Description = 251,
			NME_FireGiant_1_Ability2 = 252,
			/// <summary>
			/// Final value, 253; its row is the last one the constructor appends.
			/// </summary>
			NME_FireGiant_1_Ability2_Description = 253,
		}
	}
}
