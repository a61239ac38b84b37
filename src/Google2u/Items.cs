/*
 * Holds a fixed table of localised item texts, one row per key with seven string columns, and
 * serves its rows by key or by enum id through one shared instance. The private constructor runs
 * once, on the first read of Instance. It first maps every name in rowNames to its position in
 * m_lookUpTable, then appends one ItemsRow per key to Rows in that same order. String lookups go
 * from m_lookUpTable to an index into Rows, while enum lookups cast the rowIds value straight to
 * that index. rowNames, the rowIds enum and the sequence of Rows.Add calls must all list the keys
 * in the same order, or a key returns another key's row.
 */
using UnityEngine;
using System.Collections.Generic;
namespace Google2u
{
	/// <summary>
	/// Sealed singleton: the only constructor is private, so the one Items object is the one
	/// NestedItems builds, and no subclass can add another. It implements IGoogle2uDB. The
	/// GetGenRow overloads return rows typed as IGoogle2uRow, so ItemsRow has to be convertible to
	/// that interface for those methods to compile.
	/// </summary>
	public sealed class Items : IGoogle2uDB 
	{
		 /// <summary>
		 /// Key of every row, in row order: a name's position here is both its rowIds value and its
		 /// index in Rows. The constructor reads this array once to fill m_lookUpTable, so adding,
		 /// removing or moving a name needs the same change in the enum and in the order of the
		 /// Rows.Add blocks. The field is public and not readonly. Editing or replacing it after
		 /// construction has no effect on lookups, because the dictionary keeps the pairs it was
		 /// given at construction.
		 /// </summary>
		 public string[] rowNames = { "TID_Dosh", "TID_Healing", "TID_Cure", "TID_Defence", "TID_Attack", "TID_Specials", "TID_Item_Heal_StickyBandage", "TID_Item_Heal_StickyBandage_Desc", "TID_Item_Heal_BigStickyBandage", "TID_Item_Heal_BigStickyBandage_Desc", "TID_Item_Heal_StickyBandagePack", "TID_Item_Heal_StickyBandagePack_Desc", "TID_Item_Heal_HeartVial", "TID_Item_Heal_HeartVial_Desc", "TID_Item_Heal_BigHeartVial", "TID_Item_Heal_BigHeartVial_Desc", "TID_Item_Heal_CyclopsTears", "TID_Item_Heal_CyclopsTears_Desc", "TID_Item_Heal_Muffin", "TID_Item_Heal_Muffin_Desc", "TID_Item_Heal_MuffinWithStar", "TID_Item_Heal_MuffinWithStar_Desc", "TID_Item_Heal_XtremeMuffin", "TID_Item_Heal_XtremeMuffin_Desc", "TID_Item_Heal_HeartSwitch", "TID_Item_Heal_HeartSwitch_Desc", "TID_Item_Heal_Apple", "TID_Item_Heal_Apple_Desc", "TID_Item_Heal_MegaApple", "TID_Item_Heal_MegaApple_Desc", "TID_Item_Heal_ApplePie", "TID_Item_Heal_ApplePie_Desc", "TID_Item_Heal_MegaApplePie", "TID_Item_Heal_MegaApplePie_Desc", "TID_Item_Cure_PooBrain", "TID_Item_Cure_PooBrain_Desc", "TID_Item_Cure_Sleepy", "TID_Item_Cure_Sleepy_Desc", "TID_Item_Cure_Boggled", "TID_Item_Cure_Boggled_Desc", "TID_Item_Cure_Shocked", "TID_Item_Cure_Shocked_Desc", "TID_Item_Cure_Flumped", "TID_Item_Cure_Flumped_Desc", "TID_Item_Cure_FlipOut", "TID_Item_Cure_FlipOut_Desc", "TID_Item_Cure_Freeze", "TID_Item_Cure_Freeze_Desc", "TID_Item_Cure_Overheat", "TID_Item_Cure_Overheat_Desc", "TID_Item_Cure_SharpBrainJuice", "TID_Item_Cure_SharpBrainJuice_Desc", "TID_Item_Cure_NoSleepJuice", "TID_Item_Cure_NoSleepJuice_Desc", "TID_Item_Cure_ClearVisionJuice", "TID_Item_Cure_ClearVisionJuice_Desc", "TID_Item_Cure_InsulationJuice", "TID_Item_Cure_InsulationJuice_Desc", "TID_Item_Cure_PowerStanceJuice", "TID_Item_Cure_PowerStanceJuice_Desc", "TID_Item_Cure_ChillOutJuice", "TID_Item_Cure_ChillOutJuice_Desc", "TID_Item_Cure_MagicScarfJuice", "TID_Item_Cure_MagicScarfJuice_Desc", "TID_Item_Cure_AirConditionedJuice", "TID_Item_Cure_AirConditionedJuice_Desc", "TID_Item_Cure_BestJuice", "TID_Item_Cure_BestJuice_Desc", "TID_Item_Defence_Shield", "TID_Item_Defence_Shield_Desc", "TID_Item_Defence_FireShield", "TID_Item_Defence_FireShield_Desc", "TID_Item_Defence_IceShield", "TID_Item_Defence_IceShield_Desc", "TID_Item_Defence_ElectroShield", "TID_Item_Defence_ElectroShield_Desc", "TID_Item_Defence_RighteousnessShield", "TID_Item_Defence_RighteousnessShield_Desc", "TID_Item_Defence_JinxShield", "TID_Item_Defence_JinxShield_Desc", "TID_Item_Defence_SpeedyShield", "TID_Item_Defence_SpeedyShield_Desc", "TID_Item_Defence_AllShield", "TID_Item_Defence_AllShield_Desc", "TID_Item_Defence_AntiSkronkDust", "TID_Item_Defence_AntiSkronkDust_Desc", "TID_Item_Defence_AntiSkronkPebble", "TID_Item_Defence_AntiSkronkPebble_Desc", "TID_Item_Defence_AntiSkronkStone", "TID_Item_Defence_AntiSkronkStone_Desc", "TID_Item_Defence_ButterflyLotion", "TID_Item_Defence_ButterflyLotion_Desc", "TID_Item_Defence_BigButterflyLotion", "TID_Item_Defence_BigButterflyLotion_Desc", "TID_Item_Attack_BreakableFireGem", "TID_Item_Attack_BreakableFireGem_Desc", "TID_Item_Attack_BreakableIceGem", "TID_Item_Attack_BreakableIceGem_Desc", "TID_Item_Attack_BreakableElectroGem", "TID_Item_Attack_BreakableElectroGem_Desc", "TID_Item_Attack_BreakableRighteousnessGem", "TID_Item_Attack_BreakableRighteousnessGem_Desc", "TID_Item_Attack_BreakableJinxGem", "TID_Item_Attack_BreakableJinxGem_Desc", "TID_Item_Attack_BreakableSpeedyGem", "TID_Item_Attack_BreakableSpeedyGem_Desc", "TID_Item_Attack_CanOfBunWhoopin", "TID_Item_Attack_CanOfBunWhoopin_Desc", "TID_Item_Attack_TinOfSpecialOvercharge", "TID_Item_Attack_TinOfSpecialOvercharge_Desc", "TID_Item_Attack_SpellOfSoftSkin", "TID_Item_Attack_SpellOfSoftSkin_Desc", "TID_Item_Attack_PocketSand", "TID_Item_Attack_PocketSand_Desc", "TID_Item_Attack_BagOfSand", "TID_Item_Attack_BagOfSand_Desc", "TID_Item_Attack_UsedTissue", "TID_Item_Attack_UsedTissue_Desc", "TID_Item_Attack_RottenFish", "TID_Item_Attack_RottenFish_Desc", "TID_Item_Specials_StankSpray", "TID_Item_Specials_StankSpray_Desc", "TID_Item_Specials_ReversoDust", "TID_Item_Specials_ReversoDust_Desc", "TID_Item_Specials_DoubleTurnFormula", "TID_Item_Specials_DoubleTurnFormula_Desc", "TID_Item_Specials_SliceOfActionCake", "TID_Item_Specials_SliceOfActionCake_Desc", "TID_Item_Specials_MixUpPortal", "TID_Item_Specials_MixUpPortal_Desc", "TID_Item_Specials_JamesBaxter", "TID_Item_Specials_JamesBaxter_Desc", "TID_Item_Specials_Battery", "TID_Item_Specials_Battery_Desc", "TID_Item_Specials_BigBattery", "TID_Item_Specials_BigBattery_Desc", "TID_Item_Specials_MegaBattery", "TID_Item_Specials_MegaBattery_Desc", "TID_Item_Specials_QuickSharpCordial", "TID_Item_Specials_QuickSharpCordial_Desc" };
		 /// <summary>
		 /// Builds the whole table in one pass and is reached only through NestedItems, so it runs
		 /// once per process. The first step fills the key-to-index map from rowNames. The second
		 /// writes 140 rows, one block per key, each block refilling the same seven-slot array
		 /// before an Add. A duplicate name in rowNames would make Dictionary.Add throw
		 /// ArgumentException here, and the exception would stop construction of the shared
		 /// instance.
		 /// </summary>
		 private Items()
		 {

			 // Index i becomes a rowIds value by a plain cast; for example, rowNames[12] is stored
			 // as (rowIds)12, which is TID_Item_Heal_HeartVial. The map keeps only the index. The
			 // rows are appended further down and sit at the same indexes only because they are
			 // added in the same order.
			 for(int i = 0; i < rowNames.Length; i++)
			 {
						// Dictionary.Add rejects a key that is already present. A name listed
						// twice in rowNames therefore fails here, instead of quietly pointing both
						// entries at the later index.
						m_lookUpTable.Add(rowNames[i], (rowIds)i);
			 }
			 // One scratch array of seven slots serves every row: slot 0 holds the key and slots 1
			 // to 6 hold the text columns. Each block overwrites all seven slots and then passes
			 // them to the ItemsRow constructor as seven separate string arguments, not as the
			 // array. Refilling the slots for the next row therefore leaves the rows already added
			 // unchanged.
			 string[] rowKeys = new string[7];

			// Row 0. Rows 0 to 5 are single labels with no _Desc partner. From row 6 on, names and
			// descriptions alternate: each name sits at an even index and its description at the
			// next odd one. Judging by the text, slot 1 holds English, 2 French, 3 German, 4
			// Italian, and 5 and 6 two Spanish variants.
			rowKeys[ 0 ] = "TID_Dosh";
			rowKeys[ 1 ] = "Dosh";
			rowKeys[ 2 ] = "Argent";
			rowKeys[ 3 ] = "Knete";
			rowKeys[ 4 ] = "Denaro";
			rowKeys[ 5 ] = "Pasta";
			rowKeys[ 6 ] = "Dinero";
			// Rows.Add appends, so this row lands at Rows[0]. Both GetRow(rowIds.TID_Dosh) and
			// GetRow("TID_Dosh") read index 0. Every later Add takes the next free index, which is
			// why a block cannot be moved without moving its name in rowNames and its enum member
			// as well.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 1, the first of five category labels. Rows 1 to 5 name the groups whose items
			// follow from row 6 on, in the same order: healing 6 to 33, cure 34 to 67, defence 68
			// to 93, attack 94 to 119 and specials 120 to 139.
			rowKeys[ 0 ] = "TID_Healing";
			rowKeys[ 1 ] = "Healing";
			rowKeys[ 2 ] = "Soin";
			rowKeys[ 3 ] = "Heilt";
			rowKeys[ 4 ] = "Guarigione";
			rowKeys[ 5 ] = "Sanar";
			rowKeys[ 6 ] = "Sanación";
			// Appended at index 1, matching rowIds.TID_Healing = 1 and rowNames[1].
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 2. String lookups use the dictionary's default comparer, which is ordinal and
			// case-sensitive. GetRow("TID_Cure") finds this row, but GetRow("tid_cure") does not.
			rowKeys[ 0 ] = "TID_Cure";
			rowKeys[ 1 ] = "Cures";
			rowKeys[ 2 ] = "Guérison";
			rowKeys[ 3 ] = "Kuriert";
			rowKeys[ 4 ] = "Cure";
			rowKeys[ 5 ] = "Curas";
			rowKeys[ 6 ] = "Cura";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 3. Lookups go through rowNames, not slot 0. Slot 0 should still repeat the exact
			// key, so that the key stored in a row agrees with the index it is found at.
			rowKeys[ 0 ] = "TID_Defence";
			rowKeys[ 1 ] = "Defense";
			rowKeys[ 2 ] = "Défense";
			rowKeys[ 3 ] = "Verteidigung";
			rowKeys[ 4 ] = "Difesa";
			rowKeys[ 5 ] = "Defensa";
			// Slots 5 and 6 hold the same word here. The two Spanish columns are stored separately
			// even when they are equal, so either one can be edited without touching the other.
			rowKeys[ 6 ] = "Defensa";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 4, label for the attack items in rows 94 to 119.
			rowKeys[ 0 ] = "TID_Attack";
			rowKeys[ 1 ] = "Attack";
			rowKeys[ 2 ] = "Attaque";
			rowKeys[ 3 ] = "Angriff";
			rowKeys[ 4 ] = "Attacco";
			rowKeys[ 5 ] = "Ataque";
			rowKeys[ 6 ] = "Ataque";
			// Appended at index 4; the next Add, for TID_Specials, takes index 5 and closes the
			// run of single labels.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 5, label for the specials in rows 120 to 139, the last group in the table.
			rowKeys[ 0 ] = "TID_Specials";
			rowKeys[ 1 ] = "Special";
			rowKeys[ 2 ] = "Spéciaux";
			rowKeys[ 3 ] = "Spezialangriff";
			rowKeys[ 4 ] = "Attacchi speciali";
			rowKeys[ 5 ] = "Especiales";
			rowKeys[ 6 ] = "Especiales";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 6, the first item name. Its description follows at row 7 under the same key plus
			// the suffix _Desc. In enum terms the description id is the name id plus one, so
			// rowIds.TID_Item_Heal_StickyBandage + 1 equals
			// rowIds.TID_Item_Heal_StickyBandage_Desc (7).
			rowKeys[ 0 ] = "TID_Item_Heal_StickyBandage";
			rowKeys[ 1 ] = "Small Sticky Bandage";
			rowKeys[ 2 ] = "Petit Pansement Collant";
			rowKeys[ 3 ] = "Kleines Pflaster";
			rowKeys[ 4 ] = "Piccola fasciatura appiccicosa";
			rowKeys[ 5 ] = "Esparadrapo pequeño";
			rowKeys[ 6 ] = "Vendaje pequeño";
			// Appended at index 6; GetRow("TID_Item_Heal_StickyBandage") resolves through
			// m_lookUpTable to 6 and returns this row.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 7. A description row is an ordinary ItemsRow; only the _Desc suffix of its key
			// marks it as a description.
			rowKeys[ 0 ] = "TID_Item_Heal_StickyBandage_Desc";
			// Descriptions carry rich-text markup: <b>...</b> for bold runs and <br> for line
			// breaks. The strings are stored verbatim, so the markup reaches whatever component
			// displays them, and that component decides how the tags are rendered.
			rowKeys[ 1 ] = "<b>Heal over time</b> - Restore 25% health to a hero at the start of their turn.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Guérit au fil du temps</b> - Régénère 25 % de santé au début du tour du héros.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Zeitheilung</b> – Stellt zu Beginn der Runde des Helden 25 % seiner Gesundheit wieder her.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Guarigione nel tempo</b> - Ripristina il 25% di salute di un eroe all’inizio del suo turno.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Sana con el tiempo</b> - Restaura un 25 % de la salud de un héroe al inicio de su turno.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Sana a lo largo del tiempo</b> - Restituye 25 % de la salud de un héroe al comienzo de su turno.<br><b>3 TURNOS</b>";
			// Appended at index 7, the first odd index, which holds the first description.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 8. Rows 6, 8 and 10 form one tier set whose descriptions at 7, 9 and 11 state
			// 25, 50 and 75 percent in the text.
			rowKeys[ 0 ] = "TID_Item_Heal_BigStickyBandage";
			rowKeys[ 1 ] = "Big Sticky Bandage";
			rowKeys[ 2 ] = "Gros Pansement Collant";
			rowKeys[ 3 ] = "Großes Pflaster";
			rowKeys[ 4 ] = "Grande fasciatura appiccicosa";
			rowKeys[ 5 ] = "Esparadrapo grande";
			rowKeys[ 6 ] = "Vendaje grande";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Heal_BigStickyBandage_Desc";
			// The percentage and the turn count are display text only. Nothing in this class
			// parses them, so editing a number here changes what is shown and nothing else.
			rowKeys[ 1 ] = "<b>Heal over time</b> - Restore 50% health to a hero at the start of their turn.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Guérit au fil du temps</b> - Régénère 50% de santé au début du tour du héros.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Zeitheilung</b> – Stellt zu Beginn der Runde des Helden 50 % seiner Gesundheit wieder her.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Guarigione nel tempo</b> - Ripristina il 50% di salute di un eroe all’inizio del suo turno.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Sana con el tiempo</b> - Restaura un 50 % de la salud de un héroe al inicio de su turno.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Sana a lo largo del tiempo</b> - Restituye 50 % de la salud de un héroe al comienzo de su turno.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 10. The key ends in Pack while the columns name a super tier. Keys are fixed
			// identifiers matched exactly and need not agree with the displayed words.
			rowKeys[ 0 ] = "TID_Item_Heal_StickyBandagePack";
			rowKeys[ 1 ] = "Super Sticky Bandages";
			rowKeys[ 2 ] = "Super Pansement Collant";
			rowKeys[ 3 ] = "Super-Pflaster";
			rowKeys[ 4 ] = "Super fasciatura appiccicosa";
			rowKeys[ 5 ] = "Superesparadrapo";
			rowKeys[ 6 ] = "Super vendajes";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 11, which completes the heal-over-time trio whose descriptions sit at 7, 9 and
			// 11.
			rowKeys[ 0 ] = "TID_Item_Heal_StickyBandagePack_Desc";
			rowKeys[ 1 ] = "<b>Heal over time</b> - Restore 75% health to a hero at the start of their turn.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Guérit au fil du temps</b> - Régénère 75% de santé au début du tour du héros.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Zeitheilung</b> – Stellt zu Beginn der Runde des Helden 75 % seiner Gesundheit wieder her.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Guarigione nel tempo</b> - Ripristina il 75% di salute di un eroe all’inizio del suo turno.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Sana con el tiempo</b> - Restaura un 75 % de la salud de un héroe al inicio de su turno.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Sana a lo largo del tiempo</b> - Restituye 75 % de la salud de un héroe al comienzo de su turno.<br><b>3 TURNOS</b>";
			// Appended at index 11; the next block starts the one-use heals at index 12.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 12, the first of the one-use single heals at 12, 14 and 16.
			// rowIds.TID_Item_Heal_HeartVial is 12, so GetRow(rowIds.TID_Item_Heal_HeartVial)
			// returns this row and GetRow(rowIds.TID_Item_Heal_HeartVial + 1) returns its
			// description at 13.
			rowKeys[ 0 ] = "TID_Item_Heal_HeartVial";
			rowKeys[ 1 ] = "Small Heart Vial";
			rowKeys[ 2 ] = "Petite fiole cœur";
			rowKeys[ 3 ] = "Kleines Herzflakon";
			rowKeys[ 4 ] = "Piccola fiala per il cuore";
			rowKeys[ 5 ] = "Frasco de corazón pequeño";
			rowKeys[ 6 ] = "Frasco pequeño de corazón";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 13, the description paired with row 12.
			rowKeys[ 0 ] = "TID_Item_Heal_HeartVial_Desc";
			rowKeys[ 1 ] = "<b>Heal</b> - Restore 25% health to a hero.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit</b> - Régénère 25 % de santé d’un héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilen</b> – Stellt 25 % der Gesundheit eines Helden wieder her. <br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione</b> - Ripristina il 25% di salute di un eroe. <br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana</b> - Restaura un 25 % de la salud de un héroe.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana</b> - Restituye 25 % de la salud de un héroe.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 14. Slots 5 and 6 hold identical strings, which is allowed, since the columns
			// are independent.
			rowKeys[ 0 ] = "TID_Item_Heal_BigHeartVial";
			rowKeys[ 1 ] = "Big Heart Vial";
			rowKeys[ 2 ] = "Grosse fiole cœur";
			rowKeys[ 3 ] = "Großes Herzflakon";
			rowKeys[ 4 ] = "Grande fiala per il cuore";
			rowKeys[ 5 ] = "Frasco de corazón grande";
			rowKeys[ 6 ] = "Frasco de corazón grande";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 15, the description for row 14. Only the number in the text differs from row 13.
			rowKeys[ 0 ] = "TID_Item_Heal_BigHeartVial_Desc";
			rowKeys[ 1 ] = "<b>Heal</b> - Restore 50% health to a hero.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit</b> - Régénère 50 % de santé d’un héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilen</b> – Stellt 50 % Gesundheit eines Helden wieder her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione</b> - Ripristina il 50% di salute di un eroe.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana</b> - Restaura un 50 % de la salud de un héroe.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana</b> - Restituye 50 % de la salud de un héroe.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 16, the top tier of the single-target heals at 12, 14 and 16.
			rowKeys[ 0 ] = "TID_Item_Heal_CyclopsTears";
			rowKeys[ 1 ] = "Super Cyclops Tears";
			rowKeys[ 2 ] = "Super Larmes de Cyclope";
			rowKeys[ 3 ] = "Super-Zyklopentränen";
			rowKeys[ 4 ] = "Super lacrime di ciclope";
			rowKeys[ 5 ] = "Superlágrimas de cíclope";
			rowKeys[ 6 ] = "Super lágrimas de cíclope";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 17. Text columns may hold any Unicode characters, such as the typographic
			// apostrophe in slot 2. C# string literals keep them as written, so the source file's
			// encoding has to preserve them.
			rowKeys[ 0 ] = "TID_Item_Heal_CyclopsTears_Desc";
			rowKeys[ 1 ] = "<b>Heal</b> - Restore a hero to full health.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit</b> - Régénère toute la santé d’un héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilen</b> – Stellt die Gesundheit eines Helden wieder vollständig her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione</b> - Ripristina la piena salute di un eroe.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana</b> - Restaura toda la salud de un héroe.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana</b> - Restituye por completo la salud de un héroe.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 18. The revive trio sits at 18, 20 and 22, with descriptions at 19, 21 and 23.
			rowKeys[ 0 ] = "TID_Item_Heal_Muffin";
			rowKeys[ 1 ] = "Small Muffin";
			rowKeys[ 2 ] = "Petit Muffin";
			rowKeys[ 3 ] = "Kleiner Muffin";
			rowKeys[ 4 ] = "Piccolo muffin";
			rowKeys[ 5 ] = "Madalena pequeña";
			rowKeys[ 6 ] = "Panecillo pequeño";
			// Appended at index 18; GetRow("TID_Item_Heal_Muffin") maps to (rowIds)18 and returns
			// this row.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 19, the description for row 18.
			rowKeys[ 0 ] = "TID_Item_Heal_Muffin_Desc";
			rowKeys[ 1 ] = "<b>Revive</b> - Revive a skronked out hero with 25% of their health remaining.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ressuscite</b> - Ressuscite un allié tué pendant le combat avec 25 % de sa santé.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Wiederbeleben</b> – Ein zerlegter Held wird mit 25 % seiner Gesundheit wiederbelebt.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Rianimazione</b> - Rianimi un eroe annientato con il 25% della salute restante.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Reanima</b> - Reanima a un héroe liquidado con un 25 % de su salud restante.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Revive</b> - Revive un héroe que haya sido liquidado, con 25 % de su salud.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 20. The key says MuffinWithStar while the text names the big tier; only the key
			// decides lookups.
			rowKeys[ 0 ] = "TID_Item_Heal_MuffinWithStar";
			rowKeys[ 1 ] = "Big Muffin";
			rowKeys[ 2 ] = "Gros Muffin";
			rowKeys[ 3 ] = "Großer Muffin";
			rowKeys[ 4 ] = "Grande muffin";
			rowKeys[ 5 ] = "Madalena grande";
			rowKeys[ 6 ] = "Panecillo grande";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 21, the middle tier of the revive descriptions.
			rowKeys[ 0 ] = "TID_Item_Heal_MuffinWithStar_Desc";
			rowKeys[ 1 ] = "<b>Revive</b> - Revive a skronked out hero with 50% of their health remaining.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ressuscite</b> - Ressuscite un allié tué pendant le combat avec 50% de sa santé.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Wiederbeleben</b> – Ein zerlegter Held wird mit 50 % seiner Gesundheit wiederbelebt.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Rianimazione</b> - Rianimi un eroe annientato con il 50% della salute restante.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Reanima</b> - Reanima a un héroe liquidado con un 50 % de su salud restante.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Revive</b> - Revive un héroe que haya sido liquidado, con 50 % de su salud.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 22, the top tier of the revive trio.
			rowKeys[ 0 ] = "TID_Item_Heal_XtremeMuffin";
			rowKeys[ 1 ] = "Super Muffin";
			rowKeys[ 2 ] = "Super Muffin";
			rowKeys[ 3 ] = "Super-Muffin";
			rowKeys[ 4 ] = "Super muffin";
			rowKeys[ 5 ] = "Supermadalena";
			rowKeys[ 6 ] = "Super panecillo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 23, the last revive description. Its only difference from rows 19 and 21 is the
			// number in the text.
			rowKeys[ 0 ] = "TID_Item_Heal_XtremeMuffin_Desc";
			rowKeys[ 1 ] = "<b>Revive</b> - Revive a skronked out hero with 75% of their health remaining.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ressuscite</b> - Ressuscite un allié tué pendant le combat avec 75% de sa santé.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Wiederbeleben</b> – Ein zerlegter Held wird mit 75 % seiner Gesundheit wiederbelebt.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Rianimazione</b> - Rianimi un eroe annientato con il 75% della salute restante.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Reanima</b> - Reanima a un héroe liquidado con un 75 % de su salud restante.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Revive</b> - Revive un héroe que haya sido liquidado, con 75 % de su salud.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 24, a single item with no tiers. Its description still sits at 25, as the
			// even-name, odd-description rule requires.
			rowKeys[ 0 ] = "TID_Item_Heal_HeartSwitch";
			rowKeys[ 1 ] = "Heart Switch Orb";
			rowKeys[ 2 ] = "Orbe d’Échange de cœur";
			rowKeys[ 3 ] = "Herz-Tauschkugel";
			rowKeys[ 4 ] = "Sfera per scambio di cuore";
			rowKeys[ 5 ] = "Orbe de intercambio de corazones";
			rowKeys[ 6 ] = "Orbe del cambio";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 25. The <b> title, body and usage label use the same layout as the other one-use
			// descriptions.
			rowKeys[ 0 ] = "TID_Item_Heal_HeartSwitch_Desc";
			rowKeys[ 1 ] = "<b>Health Switch</b> - Swap the health of two characters.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Échange de santé</b> - Deux personnages échangent leur santé.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Gesundheitstausch</b> – Tauscht die Gesundheit von zwei Charakteren.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Scambio di salute</b> - Scambi la salute di personaggi.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Intercambia salud</b> - Intercambia la salud de dos personajes.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Intercambio de salud</b> - Intercambio de la salud entre dos personajes.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 26. The party heals sit at 26, 28, 30 and 32, four tiers, and the last
			// description at 33 closes the healing group.
			rowKeys[ 0 ] = "TID_Item_Heal_Apple";
			rowKeys[ 1 ] = "Small Apple";
			rowKeys[ 2 ] = "Petite Pomme";
			rowKeys[ 3 ] = "Kleiner Apfel";
			rowKeys[ 4 ] = "Piccola mela";
			rowKeys[ 5 ] = "Manzana pequeña";
			rowKeys[ 6 ] = "Manzana pequeña";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Heal_Apple_Desc";
			rowKeys[ 1 ] = "<b>Party Heal</b> - Restore 25% health to all heroes.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Soin de groupe</b> - Régénère 25% de santé de tous les héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Gruppenheilung</b> – Stellt 25 % der Gesundheit aller Helden wieder her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione di gruppo</b> - Ripristina il 25% di salute di tutti gli eroi.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana grupo</b> - Restaura un 25 % de salud a todos los héroes.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana al grupo</b> - Restituye 25 % de la salud de todos los héroes.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 28, the second party-heal tier.
			rowKeys[ 0 ] = "TID_Item_Heal_MegaApple";
			rowKeys[ 1 ] = "Big Apple";
			rowKeys[ 2 ] = "Grosse Pomme";
			rowKeys[ 3 ] = "Großer Apfel";
			rowKeys[ 4 ] = "Grande mela";
			rowKeys[ 5 ] = "Manzana grande";
			rowKeys[ 6 ] = "Manzana grande";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 29, the description paired with row 28.
			rowKeys[ 0 ] = "TID_Item_Heal_MegaApple_Desc";
			rowKeys[ 1 ] = "<b>Party Heal</b> - Restore 50% health to all heroes.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Soin de groupe</b> - Régénère 50% de santé de tous les héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Gruppenheilung</b> – Stellt 50 % der Gesundheit aller Helden wieder her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione di gruppo</b> - Ripristina il 50% di salute di tutti gli eroi.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana grupo</b> - Restaura un 50 % de salud a todos los héroes.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana al grupo</b> - Restituye 50 % de la salud de todos los héroes.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 30, the third party-heal tier.
			rowKeys[ 0 ] = "TID_Item_Heal_ApplePie";
			rowKeys[ 1 ] = "Super Apple Pie";
			rowKeys[ 2 ] = "Super Tarte aux Pommes";
			rowKeys[ 3 ] = "Super-Apfelkuchen";
			rowKeys[ 4 ] = "Super torta di mele";
			rowKeys[ 5 ] = "Superpastel de manzana";
			rowKeys[ 6 ] = "Super pastel de manzana";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Heal_ApplePie_Desc";
			rowKeys[ 1 ] = "<b>Party Heal</b> - Restore 75% health to all heroes.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Soin de groupe</b> - Régénère 75% de santé de tous les héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Gruppenheilung</b> – Stellt 75 % der Gesundheit aller Helden wieder her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione di gruppo</b> - Ripristina il 75% di salute di tutti gli eroi.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana grupo</b> - Restaura un 75 % de salud a todos los héroes.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana al grupo</b> - Restituye 75 % de la salud de todos los héroes.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 32, the fourth and last party-heal tier.
			rowKeys[ 0 ] = "TID_Item_Heal_MegaApplePie";
			rowKeys[ 1 ] = "Super Mega Apple Pie";
			rowKeys[ 2 ] = "Super Méga Tarte aux Pommes";
			rowKeys[ 3 ] = "Super-Mega-Apfelkuchen";
			rowKeys[ 4 ] = "Super mega torta di mele";
			rowKeys[ 5 ] = "Supermegapastel de manzana";
			rowKeys[ 6 ] = "Super Mega pastel de manzana";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 33, the last row of the healing group. The next block starts the cure group at
			// index 34.
			rowKeys[ 0 ] = "TID_Item_Heal_MegaApplePie_Desc";
			rowKeys[ 1 ] = "<b>Party Heal</b> - Restore all heroes to full health .<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Soin de groupe</b> - Régénère toute la santé de tous les héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Gruppenheilung</b> – Stellt die Gesundheit aller Helden wieder vollständig her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Guarigione</b> - Ripristina la piena salute di tutti gli eroi.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Sana grupo</b> - Restaura toda la salud a todos los héroes.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Sana al grupo</b> - Restituye la salud de todos los héroes por completo.<br><b>UN SOLO USO</b>";
			// Appended at index 33, matching rowIds.TID_Item_Heal_MegaApplePie_Desc = 33.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 34, the first entry of the cure group, which runs in name/description pairs up
			// to row 67.
			rowKeys[ 0 ] = "TID_Item_Cure_PooBrain";
			rowKeys[ 1 ] = "Mathmatical Calculator";
			rowKeys[ 2 ] = "Calculatrice Mathématique";
			rowKeys[ 3 ] = "Mathematischer Rechner";
			rowKeys[ 4 ] = "Calcolatore matematico";
			rowKeys[ 5 ] = "Calculadora matemática";
			rowKeys[ 6 ] = "Calculadora científica";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 35. Like the heal descriptions, each cure description has a bold title, the
			// body, then <br> and a bold usage label.
			rowKeys[ 0 ] = "TID_Item_Cure_PooBrain_Desc";
			rowKeys[ 1 ] = "<b>Cures Poo Brain</b> - Cure this bunk effect to restore their attack power and special moves!<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit du Cerveau Crotte</b> - Guérit cet effet de confusion et rend le pouvoir d’attaque et les mouvements spéciaux !<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Matschbirne</b> – Heilt diesen negativen Effekt und stellt die Angriffsstärke und die Special Moves wieder her!<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura l’ipnosi</b> - Cura questo effetto ipnotizzante per ripristinare il poter d’attacco e le mosse speciali!<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Mente de caca</b> - ¡Cura este efecto de merma para restaurar el poder de ataque y los movimientos especiales!<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Cerebro de Caca</b> - Cura este efecto, restituye el poder de ataque y los movimientos especiales.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 36, the second cure. The cures at 34 to 48 come in the same order as the resist
			// juices at 50 to 64.
			rowKeys[ 0 ] = "TID_Item_Cure_Sleepy";
			rowKeys[ 1 ] = "Air Horn";
			rowKeys[ 2 ] = "Corne d’air";
			rowKeys[ 3 ] = "Drucklufthorn";
			rowKeys[ 4 ] = "Sirena";
			rowKeys[ 5 ] = "Cuerno de aire";
			rowKeys[ 6 ] = "Corneta de aire";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 37, the description paired with row 36.
			rowKeys[ 0 ] = "TID_Item_Cure_Sleepy_Desc";
			rowKeys[ 1 ] = "<b>Cures Sleepy</b> - Wake up a hero and get them back into the fight!<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit d’Endormi</b> - Réveille un héros et le ramène dans le combat !<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Schläfrig</b> – Weckt einen Helden auf und bringt ihn wieder in den Kampf!<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi addormentati</b> - Sveglia un eroe e riportalo in battaglia!<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Sueño</b> - ¡Despierta a un héroe y lo devuelve a la lucha!<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Dormilón</b> - Despierta a un héroe y lo devuelve a la batalla.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 38, the third cure.
			rowKeys[ 0 ] = "TID_Item_Cure_Boggled";
			rowKeys[ 1 ] = "Eagle Eye Drop";
			rowKeys[ 2 ] = "Gouttes pour les yeux d’aigle";
			rowKeys[ 3 ] = "Adleraugentropfen";
			rowKeys[ 4 ] = "Gocce per occhi di falco";
			rowKeys[ 5 ] = "Colirio de águila";
			rowKeys[ 6 ] = "Colirio del Águila";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 39, the description paired with row 38.
			rowKeys[ 0 ] = "TID_Item_Cure_Boggled_Desc";
			rowKeys[ 1 ] = "<b>Cures Boggled</b> - Cure this bunk effect to restore a hero's accuracy.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit d’Abasourdi</b> - Guérit cet effet de confusion et rend la précision d’attaque d’un héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Erschrocken</b> – Heilt diesen negativen Effekt und stellt die Genauigkeit eines Helden wieder her!<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi offuscati</b> - Cura questo effetto ipnotizzante ripristinando la precisione di un eroe.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Alucinado</b> - Cura este efecto de merma para restaurar la precisión de un héroe.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Aturdido</b> - Cura este efecto para restaurar la puntería de un héroe.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 40, the fourth cure.
			rowKeys[ 0 ] = "TID_Item_Cure_Shocked";
			rowKeys[ 1 ] = "Shock-Away Gloves";
			rowKeys[ 2 ] = "Gants Anti-Choc";
			rowKeys[ 3 ] = "Schock-Weg-Handschuhe";
			rowKeys[ 4 ] = "Guanti anti-scossa";
			rowKeys[ 5 ] = "Guantes antishock";
			rowKeys[ 6 ] = "Guantes con aislación";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_Shocked_Desc";
			// Here the usage label follows a plain space instead of <br>, so it stays on the same
			// line as the body text when displayed. The other columns of this row do the same.
			rowKeys[ 1 ] = "<b>Cures Shock</b> - Absorbs the shock to stop heroes from electrifying themselves or others.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit de Choc</b> - Absorbe le choc pour empêcher que le héros envoie des chocs électriques à lui-même ou aux autres. <b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Geschockt</b> – Absorbiert den Schock, um Helden davon abzuhalten, sich oder anderen einen elektrischen Schlag zu verpassen. <b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi elettrizzati</b> - Assorbe la scossa per impedire agli eroi o agli altri di subire danni da scossa. <b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Shock</b> - Absorbe el shock para evitar que los héroes se electrocuten a sí mismos o a otros. <b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Electrocutado</b> - Absorbe el choque eléctrico para evitar que los héroes se electrocuten a ellos mismos o a los demás. <b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 42, the fifth cure.
			rowKeys[ 0 ] = "TID_Item_Cure_Flumped";
			rowKeys[ 1 ] = "Anti-Flump Potion";
			rowKeys[ 2 ] = "Potion Anti-Affalé";
			rowKeys[ 3 ] = "Anti-Domination-Trank";
			rowKeys[ 4 ] = "Pozione anti-stanchezza";
			rowKeys[ 5 ] = "Poción antiempanado";
			rowKeys[ 6 ] = "Poción para la concentración";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 43, the description paired with row 42.
			rowKeys[ 0 ] = "TID_Item_Cure_Flumped_Desc";
			rowKeys[ 1 ] = "<b>Cures Flumped</b> - Cure this bunk effect to resore a hero's defense.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit d’Affalé</b> - Guérit cet effet de confusion et rétablit la défense d’un héros.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Dominiert</b> – Heilt diesen negativen Effekt und stellt die Verteidigung eines Helden wieder her.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi stanchi</b> - Cura questo effetto ipnotizzante ripristinando la difesa di un eroe.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Empanado</b> - Cura este efecto de merma para restaurar la defensa del héroe.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Distraído</b> - Cura este efecto para restaurar la defensa de un héroe.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 44, the sixth cure.
			rowKeys[ 0 ] = "TID_Item_Cure_FlipOut";
			rowKeys[ 1 ] = "Picture of a Cute Cat";
			rowKeys[ 2 ] = "Photo mignonne de chat";
			rowKeys[ 3 ] = "Bild einer niedlichen Katze";
			rowKeys[ 4 ] = "Immagine di un grazioso gatto";
			rowKeys[ 5 ] = "Foto de gato monísimo";
			rowKeys[ 6 ] = "Foto de un gatito";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_FlipOut_Desc";
			rowKeys[ 1 ] = "<b>Cures Flipped Out</b> - Calm down a flipped out hero, letting you control their actions on their turn.<br><b>ONE USE</b>";
			// The French text is wrapped in <size=18>...</size>, a rich-text tag that sets the
			// font size of the enclosed text. The other columns of this row carry no size tag, so
			// text size here differs by column.
			rowKeys[ 2 ] = "<size=18><b>Guérit du Pétage de Plombs</b> - Calme un héros qui a pété les plombs, et le laisse contrôler ses actions lors de son tour. <b>UNE SEULE UTILISATION</b></size>";
			rowKeys[ 3 ] = "<b>Heilt Ausgeflippt</b> – Beruhigt einen ausgeflippten Helden, wodurch seine Aktionen in seiner Runde kontrolliert werden können.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi sclerati</b> - Calma un eroe sclerato, permettendoti di controllare le sue azioni al suo turno.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Perder los nervios</b> - Calma a un héroe que ha perdido los nervios, lo que te permite controlar sus acciones en su turno.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Enfurecido</b> - Calma a un héroe enfurecido, permite que lo controles cuando llega su turno.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 46, the seventh cure.
			rowKeys[ 0 ] = "TID_Item_Cure_Freeze";
			rowKeys[ 1 ] = "Heart Warming Hot Chocolate";
			rowKeys[ 2 ] = "Chocolat chaud qui réchauffe le cœur";
			rowKeys[ 3 ] = "Herzerwärmende heiße Schokolade";
			rowKeys[ 4 ] = "Cioccolato caldo che scalda il cuore";
			rowKeys[ 5 ] = "Chocolate calentito";
			rowKeys[ 6 ] = "Chocolate caliente";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 47, the description paired with row 46.
			rowKeys[ 0 ] = "TID_Item_Cure_Freeze_Desc";
			rowKeys[ 1 ] = "<b>Cures Freeze</b> - Cure this bunk effect to warm up a frozen hero and increase their speed.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Guérit de Gelé</b> - Guérit cet effet de confusion en réchauffant un héros gelé et augmente sa vitesse.<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Heilt Frost</b> – Heilt diesen negativen Effekt, um einen gefrorenen Helden aufzuwärmen und seine Geschwindigkeit zu erhöhen.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura il congelamento</b> - Cura questo effetto ipnotizzante riscaldando un eroe congelato e aumentando la sua velocità.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Congelado</b> - Cura este efecto de merma para que un héroe congelado entre en calor y para que aumente su velocidad.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Congelado</b> - Cura este efecto, le devuelve la temperatura normal al héroe e incrementa su velocidad.<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 48, the eighth and last single-effect cure.
			rowKeys[ 0 ] = "TID_Item_Cure_Overheat";
			rowKeys[ 1 ] = "Ice Cream Sundae";
			rowKeys[ 2 ] = "Sundae Glacé";
			rowKeys[ 3 ] = "Sundae-Eis";
			rowKeys[ 4 ] = "Gelato sundae";
			rowKeys[ 5 ] = "Copa de helado";
			rowKeys[ 6 ] = "Helado de crema";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_Overheat_Desc";
			rowKeys[ 1 ] = "<b>Cures Overheated</b> - Cure this bunk effect to stop a hero from taking flame damage at the start of their turn. <b>ONE USE</b>";
			// This French text again carries <size=18>, while the other columns of row 49 do not.
			rowKeys[ 2 ] = "<size=18><b>Guérit de Surchauffe</b> - Guérit cet effet de confusion et stoppe les dégâts de feu sur un héros au début de son tour. <b>UNE SEULE UTILISATION</b></size>";
			rowKeys[ 3 ] = "<b>Heilt Überhitzt</b> – Heilt diesen negativen Effekt und verhindert, dass der Held zu Beginn seiner Runde Flammenschaden erleidet. <b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cura gli eroi surriscaldati</b> - Cura questo effetto ipnotizzante per impedire a un eroe di subire danni da fuoco all’inizio del suo turno. <b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cura Sobrecalentado</b> - Cura este efecto de merma para evitar que un héroe reciba daños de llamas al inicio de su turno siguiente. <b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cura para Sobrecalentado</b> - Cura este efecto, evita que el héroe sufra daño de fuego al comienzo de su turno.<b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 50, the first resist juice. Rows 50 to 64 hold eight single-effect juices in the
			// same effect order as the cures at 34 to 48, and row 66 holds a general one.
			rowKeys[ 0 ] = "TID_Item_Cure_SharpBrainJuice";
			rowKeys[ 1 ] = "Mega Brain Juice";
			rowKeys[ 2 ] = "Méga Jus de Cerveau";
			rowKeys[ 3 ] = "Mega-Verstand-Saft";
			rowKeys[ 4 ] = "Succo per un cervello forte";
			rowKeys[ 5 ] = "Esencia de megamente";
			rowKeys[ 6 ] = "Mega jugo de cerebro";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 51, the description paired with row 50.
			rowKeys[ 0 ] = "TID_Item_Cure_SharpBrainJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Poo Brain</b> - Lower the chance of an ally getting Poo Brain.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste au Cerveau Crotte</b> - Réduit les chances qu’un allié soit touché par un Cerveau Crotte.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Matschbirne widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter an Matschbirne leidet.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti all’ipnosi</b> - Riduce la possibilità che un alleato venga ipnotizzato.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Mente de caca</b> - Reduce la probabilidad de un aliado de recibir Mente de caca.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Cerebro de Caca</b> - Reduce las posibilidades de que un aliado contraiga Cerebro de Caca.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 52, the resist juice matching the cure at 36.
			rowKeys[ 0 ] = "TID_Item_Cure_NoSleepJuice";
			rowKeys[ 1 ] = "Wake Up Juice";
			rowKeys[ 2 ] = "Jus de Réveil";
			rowKeys[ 3 ] = "Aufwach-Saft";
			rowKeys[ 4 ] = "Succo del risveglio";
			rowKeys[ 5 ] = "Esencia de despertar";
			rowKeys[ 6 ] = "Jugo para despabilarse";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 53, the description paired with row 52.
			rowKeys[ 0 ] = "TID_Item_Cure_NoSleepJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Sleepy</b> - Lower the chance of an ally getting Sleepy.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste au sommeil</b> - Réduit les chances qu’un allié s’endorme.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Schläfrig widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter schläfrig wird.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti al sonno</b> - Riduce la possibilità che un alleato si addormenti.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Sueño</b> - Reduce la probabilidad de un aliado de recibir Sueño.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Dormilón</b> - Reduce las posibilidades de que un aliado se duerma.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 54, the resist juice matching the cure at 38.
			rowKeys[ 0 ] = "TID_Item_Cure_ClearVisionJuice";
			rowKeys[ 1 ] = "Crystal Clear Juice";
			rowKeys[ 2 ] = "Jus cristallin";
			rowKeys[ 3 ] = "Kristallklarer Saft";
			rowKeys[ 4 ] = "Succo della lucidità";
			rowKeys[ 5 ] = "Esencia de transparencia";
			rowKeys[ 6 ] = "Jugo cristalino";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 55, the description paired with row 54.
			rowKeys[ 0 ] = "TID_Item_Cure_ClearVisionJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Boggled</b> - Lower the chance of an ally getting Boggled.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à Abasourdi</b> - Réduit les chances qu’un allié soit Abasourdi.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Erschrocken widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter erschreckt.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti all’offuscamento</b> - Riduce la possibilità che un alleato venga offuscato.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Alucinado</b> - Reduce la probabilidad de un aliado de quedar Alucinado.<br><b>3 TURNOS</b>";
			// This string has a space before </b>. Strings are returned exactly as written, so
			// that space is part of the text a caller receives.
			rowKeys[ 6 ] = "<b>Resistencia contra Aturdido </b> - Reduce las posibilidades de que un aliado esté aturdido.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 56, the resist juice matching the cure at 40.
			rowKeys[ 0 ] = "TID_Item_Cure_InsulationJuice";
			rowKeys[ 1 ] = "Safety Juice";
			rowKeys[ 2 ] = "Jus de Sécurité";
			rowKeys[ 3 ] = "Sicherheitssaft";
			rowKeys[ 4 ] = "Succo della sicurezza";
			rowKeys[ 5 ] = "Esencia de seguridad";
			rowKeys[ 6 ] = "Jugo de la seguridad";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_InsulationJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Shocked</b> - Lower the chance of an ally getting Shocked.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à Choqué</b> - Réduit les chances qu’un allié soit Choqué.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Geschockt widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter geschockt wird.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti alla scossa</b> - Riduce la possibilità che un alleato venga elettrizzato.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Electrocutado</b> - Reduce la probabilidad de un aliado de recibir Electrocutado.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Electrocutado</b> - Reduce las posibilidades de que un aliado se electrocute.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 58, the resist juice matching the cure at 42.
			rowKeys[ 0 ] = "TID_Item_Cure_PowerStanceJuice";
			rowKeys[ 1 ] = "Super Juice";
			rowKeys[ 2 ] = "Super Jus";
			rowKeys[ 3 ] = "Supersaft";
			rowKeys[ 4 ] = "Super succo";
			rowKeys[ 5 ] = "Superesencia";
			rowKeys[ 6 ] = "Super jugo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_PowerStanceJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Flumped</b> - Lower the chance of an ally getting Flumped.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à Affalé</b> - Réduit les chances qu’un allié soit Affalé.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Dominiert widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter dominiert wird.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti alla stanchezza</b> - Riduce la possibilità che un alleato si stanchi.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Empanado</b> - Reduce la probabilidad de un aliado de recibir Empanado.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Distraído</b> - Reduce las posibilidades de que un aliado esté distraído.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 60, the resist juice matching the cure at 44.
			rowKeys[ 0 ] = "TID_Item_Cure_ChillOutJuice";
			rowKeys[ 1 ] = "Chill Out Juice";
			rowKeys[ 2 ] = "Jus de Détente";
			rowKeys[ 3 ] = "Chill-out-Saft";
			rowKeys[ 4 ] = "Succo calmante";
			rowKeys[ 5 ] = "Esencia tranquilizadora";
			rowKeys[ 6 ] = "Jugo tranquilizador";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_ChillOutJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Flipping Out!</b> - Lower the chance of an ally Flipping Out!<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste au Pétage de Plombs</b> - Réduit les chances qu’un allié pète les plombs !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Ausflippen! widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter ausflippt!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti allo sclero</b> - Riduce la possibilità che un alleato scleri.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Perder los nervios</b> - Reduce la probabilidad de un aliado de perder los nervios.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Enfurecido</b> - Reduce las posibilidades de que un aliado se enfurezca.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 62, the resist juice matching the cure at 46.
			rowKeys[ 0 ] = "TID_Item_Cure_MagicScarfJuice";
			rowKeys[ 1 ] = "Bundle Up Juice";
			rowKeys[ 2 ] = "Jus d’Emmitouflage";
			rowKeys[ 3 ] = "Bündelsaft";
			rowKeys[ 4 ] = "Succo per coprirsi bene";
			rowKeys[ 5 ] = "Esencia de abrigarse";
			rowKeys[ 6 ] = "Jugo reconfortante";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_MagicScarfJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Freezing</b> - Lower the chance of an ally becoming Frozen.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste au Gel</b> - Réduit les chances qu’un allié soit Gelé.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Frost widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter gefriert.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti al congelamento</b> - Riduce la possibilità che un alleato si congeli.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Congelado</b> - Reduce la probabilidad de un aliado de recibir Congelado.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Congelado</b> - Reduce las posibilidades de que un aliado se congele.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 64, the resist juice matching the cure at 48.
			rowKeys[ 0 ] = "TID_Item_Cure_AirConditionedJuice";
			rowKeys[ 1 ] = "Frosty Juice";
			rowKeys[ 2 ] = "Jus givré";
			rowKeys[ 3 ] = "Frostsaft";
			rowKeys[ 4 ] = "Succo rinfrescante";
			rowKeys[ 5 ] = "Esencia gélida";
			rowKeys[ 6 ] = "Jugo helado";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Cure_AirConditionedJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist Overheat</b> - Lower the chance of an ally becoming Overheated.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à la Surchauffe</b> - Réduit les chances qu’un allié Surchauffe.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Überhitzt widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter überhitzt.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti al surriscaldamento</b> - Riduce la possibilità che un alleato si surriscaldi.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste Sobrecalentado</b> - Reduce la probabilidad de un aliado de recibir Sobrecalentado.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra Sobrecalentar</b> - Reduce las posibilidades de que un aliado se sobrecaliente.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 66, the general resist juice, and the last name row of the cure group.
			rowKeys[ 0 ] = "TID_Item_Cure_BestJuice";
			rowKeys[ 1 ] = "Best Juice in the World";
			rowKeys[ 2 ] = "Meilleur jus du monde";
			rowKeys[ 3 ] = "Bester Saft der Welt";
			rowKeys[ 4 ] = "Il miglior succo del mondo";
			rowKeys[ 5 ] = "Mejor esencia del mundo";
			rowKeys[ 6 ] = "El mejor jugo del mundo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 67, the last row of the cure group. The defence group starts at 68.
			rowKeys[ 0 ] = "TID_Item_Cure_BestJuice_Desc";
			rowKeys[ 1 ] = "<b>Resist All Effects</b> - Lower the chance of an ally receiving any bunk effect.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à tous les effets</b> - Réduit les chances qu’un allié soit touché par n’importe quel effet de confusion.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Allen Effekten widerstehen</b> – Verringert die Wahrscheinlichkeit, dass ein Verbündeter an einem negativen Effekt leidet.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti a tutti gli effetti</b> - Riduce la possibilità che un alleato subisca effetti ipnotizzanti.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste todos los efectos</b> - Reduce la probabilidad de un aliado de recibir cualquier efecto de merma.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra todos los efectos</b> - Reduce las posibilidades de que a un aliado lo afecte cualquier cosa.<br><b>3 TURNOS</b>";
			// Appended at index 67, matching rowIds.TID_Item_Cure_BestJuice_Desc = 67.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 68, the start of the defence group, rows 68 to 93. It holds a plain shield and
			// six element shields, an all shield, three anti-skronk tiers and two lotions:
			// thirteen items, each filling two rows.
			rowKeys[ 0 ] = "TID_Item_Defence_Shield";
			rowKeys[ 1 ] = "Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier";
			rowKeys[ 3 ] = "Schildkugel";
			rowKeys[ 4 ] = "Scudo a sfera";
			rowKeys[ 5 ] = "Orbe de escudo";
			rowKeys[ 6 ] = "Orbe del escudo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 69, the description paired with row 68.
			rowKeys[ 0 ] = "TID_Item_Defence_Shield_Desc";
			rowKeys[ 1 ] = "<b>Resist attacks</b> - Improve a hero's defense against normal attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste aux attaques</b> - Améliore la défense d’un héros contre les attaques normales.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Angriffen widerstehen</b> – Verbessert die Verteidigung eines Helden gegen normale Angriffe.<br><b>3 RUNDEN</b>";
			// Slots 5 and 4 are assigned in swapped order here. All seven slots are written before
			// the Add, so the order of assignments inside a block has no effect on the stored row.
			rowKeys[ 5 ] = "<b>Resiste ataques</b> - Mejora la defensa de un héroe contra ataques normales.<br><b>3 TURNOS</b>";
			rowKeys[ 4 ] = "<b>Resisti agli attacchi</b> - Migliora la difesa di un eroe contro attacchi normali.<br><b>3 TURNI</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra los ataques</b> - Mejora la defensa del héroe contra los ataques normales.<br><b>3 TURNOS</b>";
			// Appended at index 69. Slot 4 still holds the Italian text and slot 5 the Spanish,
			// despite the swapped assignment order.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 70, the first element shield. The element order at 70 to 80 matches the element
			// gems at 94 to 104.
			rowKeys[ 0 ] = "TID_Item_Defence_FireShield";
			rowKeys[ 1 ] = "Fire Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier de Feu";
			rowKeys[ 3 ] = "Feuerschildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro il fuoco";
			rowKeys[ 5 ] = "Orbe de escudo de llamas";
			rowKeys[ 6 ] = "Orbe del escudo de fuego";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_FireShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Flames</b> - Improve a hero's defense against flame attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste aux flammes</b> - Améliore la défense d’un héros contre les attaques de feu.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Flammen widerstehen</b> – Verbessert die Verteidigung eines Helden gegen Flammenangriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti alle fiamme</b> - Migliora la difesa di un eroe contro attacchi di fuoco.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste llamas</b> - Mejora la defensa de un héroe contra ataques de llama.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra el fuego</b> - Mejora la defensa del héroe contra los ataques de fuego.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 72, the second element shield.
			rowKeys[ 0 ] = "TID_Item_Defence_IceShield";
			rowKeys[ 1 ] = "Ice Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier de Glace";
			rowKeys[ 3 ] = "Eisschildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro il ghiaccio";
			rowKeys[ 5 ] = "Orbe de escudo de hielo";
			rowKeys[ 6 ] = "Orbe del escudo de hielo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_IceShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Ice</b> - Improve a hero's defense against ice attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à la glace</b> - Améliore la défense d’un héros contre les attaques de glace.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Eis widerstehen</b> – Verbessert die Verteidigung eines Helden gegen Eisangriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti al ghiaccio</b> - Migliora la difesa di un eroe contro attacchi di ghiaccio.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste hielo</b> - Mejora la defensa de un héroe contra ataques de hielo.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra el hielo</b> - Mejora la defensa del héroe contra los ataques de hielo.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 74, the third element shield.
			rowKeys[ 0 ] = "TID_Item_Defence_ElectroShield";
			rowKeys[ 1 ] = "Electro Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier Électrique";
			rowKeys[ 3 ] = "Elektroschildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro la scossa";
			rowKeys[ 5 ] = "Orbe de escudo de electricidad";
			rowKeys[ 6 ] = "Orbe del escudo de electricidad";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_ElectroShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Electro</b> - Improve a hero's defense against electro attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à l’électricité</b> - Améliore la défense d’un héros contre les attaques électriques.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Elektro widerstehen</b> – Verbessert die Verteidigung eines Helden gegen Elektroangriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti alla scossa</b> - Migliora la difesa di un eroe contro attacchi di scossa.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste electricidad</b> - Mejora la defensa de un héroe contra ataques de electricidad.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra la electricidad</b> - Mejora la defensa del héroe contra los ataques de electricidad.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 76, the fourth element shield.
			rowKeys[ 0 ] = "TID_Item_Defence_RighteousnessShield";
			rowKeys[ 1 ] = "Righteousness Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier de Droiture";
			rowKeys[ 3 ] = "Rechtschaffenheit-Schildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro la giustizia";
			rowKeys[ 5 ] = "Orbe de escudo de rectitud";
			rowKeys[ 6 ] = "Orbe del escudo de la justicia";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_RighteousnessShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Righteousness</b> - Improve a hero's defense against righteousness attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à la Droiture</b> - Améliore la défense d’un héros contre les attaques de droiture.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Rechtschaffenheit widerstehen</b> – Verbessert die Verteidigung eines Helden gegen Rechtschaffenheit-Angriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti alla giustizia</b> - Migliora la difesa di un eroe contro attacchi di giustizia.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste rectitud</b> - Mejora la defensa de un héroe contra ataques de rectitud.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra la virtuosidad</b> - Mejora la defensa del héroe contra los ataques virtuosos.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 78, the fifth element shield.
			rowKeys[ 0 ] = "TID_Item_Defence_JinxShield";
			rowKeys[ 1 ] = "Jinx Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier de Malédiction";
			rowKeys[ 3 ] = "Hexenfluch-Schildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro il malocchio";
			rowKeys[ 5 ] = "Orbe de escudo de maleficio";
			rowKeys[ 6 ] = "Orbe del escudo maldito";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_JinxShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Jinx</b> - Improve a hero's defense against jinx attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste aux malédictions</b> - Améliore la défense d’un héros contre les attaques de malédiction.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Hexenfluch widerstehen</b> – Verbessert die Verteidigung eines Helden gegen Hexenfluch-Angriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti al malocchio</b> - Migliora la difesa di un eroe contro attacchi di malocchio.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste maleficio</b> - Mejora la defensa de un héroe contra ataques de maleficio.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra las maldiciones</b> - Mejora la defensa del héroe contra los ataques malditos.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 80, the sixth element shield. The key says Speedy while the text uses a
			// different word; the key decides lookups.
			rowKeys[ 0 ] = "TID_Item_Defence_SpeedyShield";
			rowKeys[ 1 ] = "Swift Shield Orb";
			rowKeys[ 2 ] = "Orbe de Bouclier de Rapidité";
			rowKeys[ 3 ] = "Flink-Schildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro attacchi rapidi";
			rowKeys[ 5 ] = "Orbe de escudo veloz";
			rowKeys[ 6 ] = "Orbe del escudo de la rapidez";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_SpeedyShield_Desc";
			rowKeys[ 1 ] = "<b>Resist Swift</b> - Improve a hero's defense against swift attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à la Rapidité</b> - Améliore la défense d’un héros contre les attaques de rapidité.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Flink widerstehen</b> – Verbessert die Verteidigung eines Helden gegen flinke Angriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti agli attacchi rapidi</b> - Migliora la difesa di un eroe contro attacchi rapidi.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste veloz</b> - Mejora la defensa de un héroe contra ataques veloces.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra la velocidad</b> - Mejora la defensa del héroe contra los ataques rápidos.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 82, the all shield. Its description at 83 is the last of the shield pairs.
			rowKeys[ 0 ] = "TID_Item_Defence_AllShield";
			rowKeys[ 1 ] = "All Shield Orb";
			rowKeys[ 2 ] = "Orbe de tous les boucliers";
			rowKeys[ 3 ] = "All-Schildkugel";
			rowKeys[ 4 ] = "Scudo a sfera contro tutto";
			rowKeys[ 5 ] = "Orbe de escudo total";
			rowKeys[ 6 ] = "Orbe de todos los escudos";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_AllShield_Desc";
			rowKeys[ 1 ] = "<b>Resist All</b> - Improve a hero's defense against all attack types.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Résiste à tout</b> - Améliore la défense d’un héros contre tous les types d’attaque.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Allem widerstehen</b> – Verbessert die Verteidigung eines Helden gegen alle Angriffsarten.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Resisti a tutto</b> - Migliora la difesa di un eroe contro tutti i tipi di attacco.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Resiste todo</b> - Mejora la defensa de un héroe contra todo tipo de ataques.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Resistencia contra todo</b> - Mejora la defensa del héroe contra todos los tipos de ataque.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 84, the first of the anti-skronk tiers at 84, 86 and 88.
			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkDust";
			rowKeys[ 1 ] = "Anti-Skronk Dust";
			rowKeys[ 2 ] = "Poussière Anti-Mort";
			rowKeys[ 3 ] = "Anti-Zerlegen-Staub";
			rowKeys[ 4 ] = "Polvere anti-distruzione";
			rowKeys[ 5 ] = "Polvo antiliquidación";
			rowKeys[ 6 ] = "Polvo anti-liquidación";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkDust_Desc";
			// Rows 85, 87 and 89 wrap every column in <size=18>, including the English. Keeping
			// the tag on all columns keeps the text size the same whichever column is shown.
			rowKeys[ 1 ] = "<size=18><b>Instant Revive</b> - Use on a hero before they become skronked out. They will be instantly revived with 25% of their health remaining.<br><b>ONE USE</b></size>";
			rowKeys[ 2 ] = "<size=18><b>Résurrection instantanée</b> - Utilise-le sur un héros avant qu’il ne soit tué. Il sera instantanément ressuscité avec 25 % de sa santé.<br><b>UNE SEULE UTILISATION</b></size>";
			rowKeys[ 3 ] = "<size=18><b>Sofort wiederbeleben</b> – Kann bei einem Helden eingesetzt werden, ehe er zerlegt wird. Er wird mit 25 % seiner Gesundheit sofort wiederbelebt.<br><b>EINMALIG</b></size>";
			rowKeys[ 4 ] = "<size=18><b>Rianimazione istantanea</b> - Usalo su un eroe prima che venga annientato. Si rianimerà all’istante con il 25% della salute restante.<br><b>UN UTILIZZO</b></size>";
			rowKeys[ 5 ] = "<size=18><b>Reanima instantáneamente</b> - Usa en un héroe antes de que lo liquiden. Se reanimará al instante con un 25 % de su salud restante.<br><b>UN USO</b></size>";
			rowKeys[ 6 ] = "<size=18><b>Revive en forma instantánea</b> - Utilízalo en un héroe antes que sea liquidado. Revivirán en forma instantánea, con 25 % de su salud.<br><b>UN SOLO USO</b></size>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 86, the second anti-skronk tier.
			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkPebble";
			rowKeys[ 1 ] = "Anti-Skronk Pebble";
			rowKeys[ 2 ] = "Gravier Anti-Mort";
			rowKeys[ 3 ] = "Anti-Zerlegen-Kiesel";
			rowKeys[ 4 ] = "Ciottolo anti-distruzione";
			rowKeys[ 5 ] = "Guijarro antiliquidación";
			rowKeys[ 6 ] = "Guijarro anti-liquidación";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkPebble_Desc";
			rowKeys[ 1 ] = "<size=18><b>Instant Revive</b> - Use on a hero before they become skronked out. They will be instantly revived with 50% of their health remaining.<br><b>ONE USE</b></size>";
			rowKeys[ 2 ] = "<size=18><b>Résurrection instantanée</b> - Utilise-le sur un héros avant qu’il ne soit tué. Il sera instantanément ressuscité avec 50% de sa santé.<br><b>UNE SEULE UTILISATION</b></size>";
			rowKeys[ 3 ] = "<size=18><b>Sofort wiederbeleben</b> – Kann bei einem Helden eingesetzt werden, ehe er zerlegt wird. Er wird mit 50 % seiner Gesundheit sofort wiederbelebt.<br><b>EINMALIG</b></size>";
			rowKeys[ 4 ] = "<size=18><b>Rianimazione istantanea</b> - Usalo su un eroe prima che venga annientato. Si rianimerà all’istante con il 50% della salute restante.<br><b>UN UTILIZZO</b></size>";
			rowKeys[ 5 ] = "<size=18><b>Reanima instantáneamente</b> - Usa en un héroe antes de que lo liquiden. Se reanimará al instante con un 50 % de su salud restante.<br><b>UN USO</b></size>";
			rowKeys[ 6 ] = "<size=18><b>Revive en forma instantánea</b> - Utilízalo en un héroe antes que sea liquidado. Revivirán en forma instantánea, con 50 % de su salud.<br><b>UN SOLO USO</b></size>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 88, the third anti-skronk tier.
			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkStone";
			rowKeys[ 1 ] = "Anti-Skronk Stone";
			rowKeys[ 2 ] = "Caillou Anti-Mort";
			rowKeys[ 3 ] = "Anti-Zerlegen-Stein";
			rowKeys[ 4 ] = "Pietra anti-distruzione";
			rowKeys[ 5 ] = "Piedra antiliquidación";
			rowKeys[ 6 ] = "Piedra anti-liquidación";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_AntiSkronkStone_Desc";
			rowKeys[ 1 ] = "<size=18><b>Instant Revive</b> - Use on a hero before they become skronked out. They will be instantly revived with 75% of their health remaining.<br><b>ONE USE</b></size>";
			rowKeys[ 2 ] = "<size=18><b>Résurrection instantanée</b> - Utilise-le sur un héros avant qu’il ne soit tué. Il sera instantanément ressuscité avec 75% de sa santé.<br><b>UNE SEULE UTILISATION</b></size>";
			rowKeys[ 3 ] = "<size=18><b>Sofort wiederbeleben</b> – Kann bei einem Helden eingesetzt werden, ehe er zerlegt wird. Er wird mit 75 % seiner Gesundheit sofort wiederbelebt.<br><b>EINMALIG</b></size>";
			rowKeys[ 4 ] = "<size=18><b>Rianimazione istantanea</b> - Usalo su un eroe prima che venga annientato. Si rianimerà all’istante con il 75% della salute restante.<br><b>UN UTILIZZO</b></size>";
			rowKeys[ 5 ] = "<size=18><b>Reanima instantáneamente</b> - Usa en un héroe antes de que lo liquiden. Se reanimará al instante con un 75 % de su salud restante.<br><b>UN USO</b></size>";
			rowKeys[ 6 ] = "<size=18><b>Revive en forma instantánea</b> - Utilízalo en un héroe antes que sea liquidado. Revivirán en forma instantánea, con 75 % de su salud.<br><b>UN SOLO USO</b></size>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 90, a single-target lotion. Its party version follows at 92.
			rowKeys[ 0 ] = "TID_Item_Defence_ButterflyLotion";
			rowKeys[ 1 ] = "Butterfly Lotion";
			rowKeys[ 2 ] = "Lotion Papillon";
			rowKeys[ 3 ] = "Schmetterling-Lotion";
			rowKeys[ 4 ] = "Lozione di farfalla";
			rowKeys[ 5 ] = "Loción de mariposa";
			rowKeys[ 6 ] = "Loción de la mariposa";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_ButterflyLotion_Desc";
			rowKeys[ 1 ] = "<b>Boost Dodge</b> - Increase a hero's chance to dodge enemy attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Augmente l’esquive</b> - Augmente les chances d’un héros d’esquiver les attaques ennemies.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Ausweichen-Boost</b> – Verbessert die Wahrscheinlichkeit eines Helden, gegnerischen Angriffen auszuweichen.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Incrementa la capacità di schivare</b> - Aumenta la possibilità di un eroe di schivare gli attacchi dei nemici.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Potencia finta</b> - Aumenta la probabilidad de que un héroe finte los ataques enemigos.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Incrementa la evasión</b> - Incrementa las posibilidades de un héroe para esquivar los ataques enemigos.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 92, the last name row of the defence group. Its description at 93 ends the
			// group.
			rowKeys[ 0 ] = "TID_Item_Defence_BigButterflyLotion";
			rowKeys[ 1 ] = "Industrial Tub of Butterfly Lotion";
			rowKeys[ 2 ] = "Tube industriel de Lotion Papillon";
			rowKeys[ 3 ] = "Industrielle Tube mit Schmetterling-Lotion";
			rowKeys[ 4 ] = "Vasca industriale di lozione di farfalla";
			rowKeys[ 5 ] = "Tubo industrial de loción de mariposa";
			rowKeys[ 6 ] = "Barril industrial de loción de la mariposa";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Defence_BigButterflyLotion_Desc";
			rowKeys[ 1 ] = "<b>Boost Dodge</b> - Increase all hero's chance to dodge enemy attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Augmente l’esquive</b> - Augmente les chances de tous les héros d’esquiver les attaques ennemies.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Ausweichen-Boost</b> – Verbessert die Wahrscheinlichkeit aller Helden, gegnerischen Angriffen auszuweichen.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Incrementa la capacità di schivare</b> - Aumenta la possibilità di tutti gli eroi di schivare gli attacchi dei nemici.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Potencia finta</b> - Aumenta la probabilidad de que todos los héroes finten los ataques enemigos.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Incrementa la evasión</b> - Incrementa las posibilidades de todos los héroes para esquivar los ataques enemigos.<br><b>3 TURNOS</b>";
			// Appended at index 93; the attack group starts with the next Add at index 94.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 94, the start of the attack group, rows 94 to 119. Six element gems in the same
			// element order as the shields at 70 to 80 come first, then boosts, a defence debuff,
			// sand items and bunk-chance items.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableFireGem";
			rowKeys[ 1 ] = "Flame Gem";
			rowKeys[ 2 ] = "Diamant de Flamme";
			rowKeys[ 3 ] = "Flammen-Juwel";
			rowKeys[ 4 ] = "Gemma infuocata";
			rowKeys[ 5 ] = "Gema de llamas";
			rowKeys[ 6 ] = "Gema de Fuego";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 95, the description paired with row 94.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableFireGem_Desc";
			rowKeys[ 1 ] = "<b>Flame Attack</b> - When the hero performs a basic attack they will deal flame damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque de Feu</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts de feu !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Flammenangriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er Flammenschaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco di fuoco</b> - Quando un eroe esegue un attacco di base infliggerà danni da fuoco!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque de llamas</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños de llamas!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque de fuego</b> - Añade daño de fuego a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 96, the second element gem.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableIceGem";
			rowKeys[ 1 ] = "Ice Gem";
			rowKeys[ 2 ] = "Diamant de Glace";
			rowKeys[ 3 ] = "Eis-Juwel";
			rowKeys[ 4 ] = "Gemma di ghiaccio";
			rowKeys[ 5 ] = "Gema de hielo";
			rowKeys[ 6 ] = "Gema de Hielo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BreakableIceGem_Desc";
			rowKeys[ 1 ] = "<b>Ice Attack</b> - When the hero performs a basic attack they will deal ice damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque de Glace</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts de glace !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Eisangriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er Eisschaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco di ghiaccio</b> - Quando un eroe esegue un attacco di base infliggerà danni da ghiaccio!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque de hielo</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños de hielo!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque de hielo</b> - Añade daño de hielo a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 98, the third element gem.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableElectroGem";
			rowKeys[ 1 ] = "Electro Gem";
			rowKeys[ 2 ] = "Diamant d’Électricité";
			rowKeys[ 3 ] = "Elektro-Juwel";
			rowKeys[ 4 ] = "Gemma elettrizzante";
			rowKeys[ 5 ] = "Gema de electricidad";
			rowKeys[ 6 ] = "Gema de la Electricidad";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BreakableElectroGem_Desc";
			rowKeys[ 1 ] = "<b>Electro Attack</b> - When the hero performs a basic attack they will deal electro damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque d’Électricité</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts électriques !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Elektroangriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er Elektroschaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco elettrizzante</b> - Quando un eroe esegue un attacco di base infliggerà danni da scossa!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque de electricidad</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños de electricidad!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque de electricidad</b> - Añade daño de electricidad a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 100, the fourth element gem.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableRighteousnessGem";
			rowKeys[ 1 ] = "Righteousness Gem";
			rowKeys[ 2 ] = "Diamant de Droiture";
			rowKeys[ 3 ] = "Rechtschaffenheit-Juwel";
			rowKeys[ 4 ] = "Gemma della giustizia";
			rowKeys[ 5 ] = "Gema de rectitud";
			rowKeys[ 6 ] = "Gema de la justicia";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BreakableRighteousnessGem_Desc";
			rowKeys[ 1 ] = "<b>Righteousness Attack</b> - When the hero performs a basic attack they will deal righteousness damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque de Droiture</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts de droiture !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Rechtschaffenheit-Angriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er Rechtschaffenheit-Schaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco di giustizia</b> - Quando un eroe esegue un attacco di base infliggerà danni da giustizia!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque de rectitud</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños de rectitud!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque virtuoso</b> - Añade daño de justicia a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 102, the fifth element gem.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableJinxGem";
			rowKeys[ 1 ] = "Jinx Gem";
			rowKeys[ 2 ] = "Diamant de Malédiction";
			rowKeys[ 3 ] = "Hexenfluch-Juwel";
			rowKeys[ 4 ] = "Gemma del malocchio";
			rowKeys[ 5 ] = "Gema de maleficio";
			rowKeys[ 6 ] = "Gema Maldita";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BreakableJinxGem_Desc";
			rowKeys[ 1 ] = "<b>Jinx Attack</b> - When the hero performs a basic attack they will deal jinx damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque de Malédiction</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts de malédiction !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Hexenfluch-Angriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er Hexenfluch-Schaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco del malocchio</b> - Quando un eroe esegue un attacco di base infliggerà danni da malocchio!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque de maleficio</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños de maleficio!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque maldito</b> - Añade daño maldito a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 104, the sixth and last element gem.
			rowKeys[ 0 ] = "TID_Item_Attack_BreakableSpeedyGem";
			rowKeys[ 1 ] = "Swift Gem";
			rowKeys[ 2 ] = "Diamant de Rapidité";
			rowKeys[ 3 ] = "Flink-Juwel";
			rowKeys[ 4 ] = "Gemma rapida";
			rowKeys[ 5 ] = "Gema veloz";
			rowKeys[ 6 ] = "Gema de la rapidez";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BreakableSpeedyGem_Desc";
			rowKeys[ 1 ] = "<b>Swift Attack</b> - When the hero performs a basic attack they will deal swift damage!<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Attaque de Rapidité</b> - Lorsque le héros effectue une attaque de base, il inflige des dégâts de rapidité !<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Flinker Angriff</b> – Wenn der Held einen Basisangriff durchführt, fügt er flinken Schaden zu!<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Attacco rapido</b> - Quando un eroe esegue un attacco di base infliggerà danni rapidi!<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Ataque veloz</b> - Cuando el héroe realiza un ataque básico, ¡inflige daños veloces!<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Ataque rápido</b> - Añade daño rápido a los ataques básicos de un héroe.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 106, the attack boost that opens the non-gem attack items.
			rowKeys[ 0 ] = "TID_Item_Attack_CanOfBunWhoopin";
			rowKeys[ 1 ] = "Can of Bun Whoopin";
			rowKeys[ 2 ] = "Conserve de Bottage de Fesses";
			rowKeys[ 3 ] = "Dose mit Hintern-Versohlen";
			rowKeys[ 4 ] = "Barattolo di pestaggio";
			rowKeys[ 5 ] = "Lata de zurratraseros";
			rowKeys[ 6 ] = "Lata de Patear Traseros";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 107. Usage labels differ by column here. The text is stored as written and not
			// checked against the other columns.
			rowKeys[ 0 ] = "TID_Item_Attack_CanOfBunWhoopin_Desc";
			rowKeys[ 1 ] = "<b>Attack Boost</b> - Basic attacks deal more damage! Mathmatical!<br><b>1 TURN</b>";
			rowKeys[ 2 ] = "<b>Améliore l’Attaque</b> - Les attaques de base infligent fois plus de dégâts ! Mathématique !<br><b>1 TOUR</b>";
			rowKeys[ 3 ] = "<b>Angriff-Boost</b> – Basisangriffe fügen mehr Schaden zu! Mathematisch!<br><b>1 RUNDE</b>";
			rowKeys[ 4 ] = "<b>Incremento degli attacchi</b> - Gli attacchi di base infliggono danni maggiori! Matematico!<br><b>1 TURNO</b>";
			rowKeys[ 5 ] = "<b>Potencia el ataque</b> - ¡Los ataques básicos infligen 2,5x más daños! ¡Matemático!<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Mejora de ataque</b> - ¡El ataque básico causa veces más daño! ¡Matemático!<br><b>1 TURNO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 108, the special-move boost.
			rowKeys[ 0 ] = "TID_Item_Attack_TinOfSpecialOvercharge";
			rowKeys[ 1 ] = "Tin of Special Overcharge";
			rowKeys[ 2 ] = "Conserve de Surcharge Spéciale";
			rowKeys[ 3 ] = "Büchse mit spezieller Überladung";
			rowKeys[ 4 ] = "Lattina di sovraccarica speciale";
			rowKeys[ 5 ] = "Lata de sobrecarga especial";
			rowKeys[ 6 ] = "Envase de Sobrecarga Especial";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_TinOfSpecialOvercharge_Desc";
			rowKeys[ 1 ] = "<b>Special Boost</b> - Special moves are more effective! Algabraic!<br><b>1 TURN</b>";
			rowKeys[ 2 ] = "<b>Améliore le Spécial</b> - Les mouvements spéciaux sont fois plus efficaces ! Algébrique !<br><b>1 TOUR</b>";
			rowKeys[ 3 ] = "<b>Special-Boost</b> – Spezialangriffe sind effektiver! Algebraisch!<br><b>1 RUNDE</b>";
			rowKeys[ 4 ] = "<b>Incremento delle mosse speciali</b> - Le mosse speciali sono 2,5 volte più efficaci! Algebrico!<br><b>1 TURNO</b>";
			rowKeys[ 5 ] = "<b>Potencia especiales</b> - ¡Los movimientos especiales son un más eficaces! ¡Algebraico!<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Mejora especial</b> - ¡Los movimientos especiales ahora son veces más efectivos! ¡Algebraico!<br><b>1 TURNO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 110, a single-enemy defence debuff.
			rowKeys[ 0 ] = "TID_Item_Attack_SpellOfSoftSkin";
			rowKeys[ 1 ] = "Spell of Soft Skin";
			rowKeys[ 2 ] = "Sort de peau douce";
			rowKeys[ 3 ] = "Weiche-Haut-Zauber";
			rowKeys[ 4 ] = "Incantesimo della pelle morbida";
			rowKeys[ 5 ] = "Hechizo de piel suave";
			rowKeys[ 6 ] = "Hechizo de Piel Tersa";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_SpellOfSoftSkin_Desc";
			// The English body has no closing full stop before <br>. Strings are returned
			// verbatim, so punctuation is exactly what is written here.
			rowKeys[ 1 ] = "<b>Lower Defense</b> - This enemy will receive more damage from basic attacks<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Diminue la défense</b> - Cet ennemi recevra plus de dégâts lors d’attaques de base.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Verteidigung verringern</b> – Dieser Gegner erleidet mehr Schaden durch Basisangriffe.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Abbassa la capacità di difesa</b> - Il nemico subirà più danni dagli attacchi di base<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Reduce la defensa</b> - Este enemigo recibirá más daños de ataques básicos.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Reduce las defensas</b> - Este enemigo recibirá más daño de los ataques básicos.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 112, the single-enemy sand item. Its all-enemies version follows at 114.
			rowKeys[ 0 ] = "TID_Item_Attack_PocketSand";
			rowKeys[ 1 ] = "Pocket Sand";
			rowKeys[ 2 ] = "Sable de poche";
			rowKeys[ 3 ] = "Tasche voller Sand";
			rowKeys[ 4 ] = "Sacchetto di sabbia";
			rowKeys[ 5 ] = "Bolsita de arena";
			rowKeys[ 6 ] = "Arena del Bolsillo";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_PocketSand_Desc";
			rowKeys[ 1 ] = "<b>Lower Dodge</b> - Lowers the chance of an enemy dodging attacks.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Diminue l’esquive</b> - Diminue les chances qu’un ennemi esquive les attaques.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Ausweichen verringern</b> – Verringert die Wahrscheinlichkeit, dass ein Gegner Angriffen ausweicht.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Abbassa la capacità di schivare</b> - Riduce la possibilità che un nemico schivi gli attacchi.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Reduce la finta</b> - Reduce la probabilidad de que un enemigo finte ataques.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Reduce la evasión</b> - Reduce las posibilidades de que un enemigo esquive los ataques.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 114, the all-enemies sand item.
			rowKeys[ 0 ] = "TID_Item_Attack_BagOfSand";
			rowKeys[ 1 ] = "Bag of Sand";
			rowKeys[ 2 ] = "Sac de sable";
			rowKeys[ 3 ] = "Beutel voller Sand";
			rowKeys[ 4 ] = "Sacco di sabbia";
			rowKeys[ 5 ] = "Bolsa de arena";
			rowKeys[ 6 ] = "Saco de Arena";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_BagOfSand_Desc";
			rowKeys[ 1 ] = "<b>Lower Dodge</b> - Lowers the chance of all enemies dodging attacks.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Diminue l’esquive</b> - Diminue les chances que tous les ennemis esquivent les attaques.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Ausweichen verringern</b> – Verringert die Wahrscheinlichkeit, dass alle Gegner Angriffen ausweicht.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Abbassa la capacità di schivare</b> - Riduce la possibilità che tutti i nemici schivino gli attacchi.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Reduce la finta</b> - Reduce la probabilidad de que todos los enemigos finten ataques.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Reduce la evasión</b> - Reduce las posibilidades de que todos los enemigos esquiven los ataques.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 116, the single-enemy bunk-chance item. Its all-enemies version follows at 118.
			rowKeys[ 0 ] = "TID_Item_Attack_UsedTissue";
			rowKeys[ 1 ] = "Used Tissue";
			rowKeys[ 2 ] = "Mouchoir usagé";
			rowKeys[ 3 ] = "Gebrauchtes Taschentuch";
			rowKeys[ 4 ] = "Fazzoletto usato";
			rowKeys[ 5 ] = "Pañuelo de papel usado";
			rowKeys[ 6 ] = "Pañuelo Usado";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_UsedTissue_Desc";
			rowKeys[ 1 ] = "<b>Increase Bunk Chance</b> - Increase the chance of an enemy receiving a bunk effect from special attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Augmente les chances de confusion</b> - Augmente les chances qu’un ennemi soit touché par un effet de confusion lors d’attaques spéciales.<br><b>3 TOURS</b>";
			// This German string contains a double <br> and ends with \n, the C# escape for a
			// line-feed character. The stored text therefore ends with a newline, which a display
			// will render.
			rowKeys[ 3 ] = "<b>Erhöht Chance auf negativen Effekt</b> – Erhöht die Wahrscheinlichkeit, dass ein Gegner durch Spezialangriffe einen negativen Effekt erlangt.<br><br><b>3 RUNDEN</b>\n";
			rowKeys[ 4 ] = "<b>Aumenta la possibilità di effetti ipnotizzanti</b> - Aumenta la possibilità che un alleato subisca l’effetto ipnotizzante degli attacchi speciali.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Aumenta la probabilidad de merma</b> - Aumenta la probabilidad de que un enemigo reciba un efecto de merma de ataques especiales.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Incrementa la posibilidad de los efectos</b> - Aumenta las posibilidades de que un enemigo sufra los efectos de los ataques especiales.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 118, the last name row of the attack group. Its description at 119 ends the
			// group.
			rowKeys[ 0 ] = "TID_Item_Attack_RottenFish";
			rowKeys[ 1 ] = "Rotten Fish";
			rowKeys[ 2 ] = "Poisson pourri";
			rowKeys[ 3 ] = "Fauler Fisch";
			rowKeys[ 4 ] = "Pesce marcio";
			rowKeys[ 5 ] = "Pescado podrido";
			rowKeys[ 6 ] = "Pescado Podrido";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Attack_RottenFish_Desc";
			rowKeys[ 1 ] = "<b>Increase Bunk Chance</b> - Increase the chance of all enemies receiving a bunk effect from special attacks.<br><b>5 TURNS</b>";
			rowKeys[ 2 ] = "<b>Augmente les chances de confusion</b> - Augmente les chances que tous les ennemis soient touchés par un effet de confusion lors d’attaques spéciales.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Erhöht Chance auf negativen Effekt</b> – Erhöht die Wahrscheinlichkeit, dass alle Gegner durch Spezialangriffe einen negativen Effekt erlangt.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Aumenta la possibilità di effetti ipnotizzanti</b> - Aumenta la possibilità che tutti i nemici subiscano l’effetto ipnotizzante degli attacchi speciali.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Aumenta la probabilidad de merma</b> - Aumenta la probabilidad de que todos los enemigos reciban un efecto de merma de ataques especiales.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Incrementa la posibilidad de los efectos</b> - Aumenta las posibilidades de que todos los enemigos sufran los efectos de los ataques especiales.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 120, the start of the specials group, which runs to row 139, the end of the
			// table.
			rowKeys[ 0 ] = "TID_Item_Specials_StankSpray";
			rowKeys[ 1 ] = "Stank Spray";
			rowKeys[ 2 ] = "Spray puant";
			rowKeys[ 3 ] = "Stinkspray";
			rowKeys[ 4 ] = "Puzza spray";
			rowKeys[ 5 ] = "Espray fétido";
			rowKeys[ 6 ] = "Rociador de Hedor";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 121, the description paired with row 120.
			rowKeys[ 0 ] = "TID_Item_Specials_StankSpray_Desc";
			rowKeys[ 1 ] = "<b>Stop Attacks</b> - Stink up a hero so enemies don't want to attack them.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Arrête les attaques</b> - Fait puer un héros pour que les ennemis n’aient pas envie de l’attaquer.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Angriffe stoppen</b> – Stänkert einen Helden so ein, dass Gegner ihn nicht angreifen wollen.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Blocca gli attacchi</b> - Impuzzolisci un eroe in modo che i nemici non lo attacchino.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Evita ataques</b> - Hace que un héroe apeste, de modo que los enemigos no quieran atacarlo.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Detiene los ataques</b> - Hace que un héroe huela tan mal que los enemigos no quieren atacarlo.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 122.
			rowKeys[ 0 ] = "TID_Item_Specials_ReversoDust";
			rowKeys[ 1 ] = "Reverso Dust";
			rowKeys[ 2 ] = "Poussière inverse";
			rowKeys[ 3 ] = "Reverso-Staub";
			rowKeys[ 4 ] = "Polvere di rovesciamento";
			rowKeys[ 5 ] = "Polvo inversor";
			rowKeys[ 6 ] = "Polvo del Revés";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 123. The turn count in the text is display only and is not parsed.
			rowKeys[ 0 ] = "TID_Item_Specials_ReversoDust_Desc";
			rowKeys[ 1 ] = "<b>Heal from Attacks</b> - What the Lump? Attacks heal a character and healing attacks them.<br><b>2 TURN</b>";
			rowKeys[ 2 ] = "<b>Soigné par les attaques</b> - Hein ? Les attaques soignent un personnage, et les guérisons l’attaquent.<br><b>2 TOURS</b>";
			rowKeys[ 3 ] = "<b>Durch Angriffe heilen</b> – Was zum Klumpen? Angriffe heilen einen Charakter und Heilung greift ihn an.<br><b>2 RUNDE</b>";
			rowKeys[ 4 ] = "<b>Guarisce dagli attacchi</b> - Che diavolo? Gli attacchi guariscono un personaggio e la guarigione li attacca.<br><b>2 TURNO</b>";
			rowKeys[ 5 ] = "<b>Sana ataques</b> - En el nombre de los bultos, ¿qué es esto? Atacar a un personaje lo sana, y sanarlo le inflige daños.<br><b>2 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Sana con los ataques</b> - ¡Santos grumos! Los ataques sanan al personaje y las sanaciones lo atacan.<br><b>2 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 124.
			rowKeys[ 0 ] = "TID_Item_Specials_DoubleTurnFormula";
			rowKeys[ 1 ] = "Double Turn Formula";
			rowKeys[ 2 ] = "Formule Double Tour";
			rowKeys[ 3 ] = "Doppelrunden-Formel";
			rowKeys[ 4 ] = "Formula del doppio turno";
			rowKeys[ 5 ] = "Fórmula de doble turno";
			rowKeys[ 6 ] = "Fórmula de Turno Doble";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 125, the description paired with row 124.
			rowKeys[ 0 ] = "TID_Item_Specials_DoubleTurnFormula_Desc";
			rowKeys[ 1 ] = "<b>Two turns</b> - This hero will take two turns for the rest of the battle!.<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Deux tours</b> - Ce héros aura deux tours jusqu’à la fin du combat !<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>2 Runden</b> – Dieser Held wird im restlichen Kampf zwei Runden durchführen!.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Due turni</b> - Questo eroe avrà due turni per il resto della battaglia!<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>2 turnos</b> - ¡Este héroe tendrá 2 turnos durante el resto de la batalla!<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Dos turnos</b> - ¡Este héroe contará con dos turnos hasta que finalice el combate!<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 126.
			rowKeys[ 0 ] = "TID_Item_Specials_SliceOfActionCake";
			rowKeys[ 1 ] = "Slice of Action Cake";
			rowKeys[ 2 ] = "Part de gâteau d’action";
			rowKeys[ 3 ] = "Stück vom Action-Kuchen";
			rowKeys[ 4 ] = "Fetta di torta dell’azione";
			rowKeys[ 5 ] = "Pastel de acción";
			rowKeys[ 6 ] = "Rebanada de Pastel Dinámico";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 127, the description paired with row 126.
			rowKeys[ 0 ] = "TID_Item_Specials_SliceOfActionCake_Desc";
			rowKeys[ 1 ] = "<b>Lower Special Cost</b> - Lower the amount of action points it costs for this hero to perform special actions.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Coût spécial réduit</b> - Réduit la quantité de points d’action nécessaires pour que le héros effectue des actions spéciales.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Verringert Special-Kosten</b> – Verringert die Menge von Aktionspunkten dieses Helden für spezielle Aktionen.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Abbassa i costi degli attacchi speciali</b> - Riduce la quantità di punti azione che servono a questo eroe per eseguire azioni speciali.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Reduce el coste de especiales</b> - Reduce la cantidad de puntos de acción que le cuesta al héroe realizar acciones especiales.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Reduce el costo especial</b> - Reduce la cantidad de puntos especiales necesarios para realizar acciones especiales.<br><b>3 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 128.
			rowKeys[ 0 ] = "TID_Item_Specials_MixUpPortal";
			rowKeys[ 1 ] = "Mix Up Portal";
			rowKeys[ 2 ] = "Portail de confusion";
			rowKeys[ 3 ] = "Misch-Portal";
			rowKeys[ 4 ] = "Mescolamento";
			rowKeys[ 5 ] = "Portal intercambiador";
			rowKeys[ 6 ] = "Portal de la Confusión";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 129. The usage label follows a space instead of <br>, so it stays on the body's
			// line when displayed.
			rowKeys[ 0 ] = "TID_Item_Specials_MixUpPortal_Desc";
			rowKeys[ 1 ] = "<b>Change Defense</b> - Change the strengths and weaknesses of an enemy to something completly different! <b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Modifie la défense</b> - Change complètement les points forts et faiblesses d’un ennemi ! <b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Ändert Verteidigung</b> – Ändert die Stärken und Schwächen eines Gegners auf einen vollkommen anderen Wert! <b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Cambia difesa</b> - Cambia i punti di forza e i punti deboli di un nemico in qualcosa di completamente diverso! <b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Cambia la defensa</b> - ¡Cambia los puntos débiles y fuertes de un enemigo por otros completamente diferentes! <b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Cambia la defensa</b> - ¡Cambia las fortalezas y debilidades de un enemigo y las transforma en algo totalmente diferente! <b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 130. Its key and rowIds member share the same spelling, as every key does.
			rowKeys[ 0 ] = "TID_Item_Specials_JamesBaxter";
			rowKeys[ 1 ] = "A picture of James Baxter";
			rowKeys[ 2 ] = "Une photo de James Baxter";
			rowKeys[ 3 ] = "Ein Bild von James Baxter";
			rowKeys[ 4 ] = "Una foto di James Baxter";
			rowKeys[ 5 ] = "Retrato de James Baxter";
			rowKeys[ 6 ] = "Foto de James Baxter";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 131. The turn count here is larger than in the neighbouring descriptions; this
			// is display text only.
			rowKeys[ 0 ] = "TID_Item_Specials_JamesBaxter_Desc";
			rowKeys[ 1 ] = "<b>Inspire</b> - After this hero takes a turn, another hero will attack the enemy.<br><b>6 TURNS</b>";
			rowKeys[ 2 ] = "<b>Motivation</b> - Une fois que ce héros a passé son tour, un autre héros pourra attaquer l’ennemi.<br><b>6 TOURS</b>";
			rowKeys[ 3 ] = "<b>Inspirieren</b> – Nach der Runde dieses Helden greift ein anderer Held den Gegner an.<br><b>6 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Ispira</b> - Dopo che l’eroe ha avuto il suo turno, un altro eore attaccherà il nemico.<br><b>6 TURNI</b>";
			rowKeys[ 5 ] = "<b>Inspira</b> - Después de terminar el turno de este héroe, otro héroe atacará al enemigo.<br><b>6 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Inspira</b> - Luego del turno del héroe, otro personaje atacará al enemigo.<br><b>6 TURNOS</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 132. The battery tiers sit at 132, 134 and 136, with descriptions at 133, 135
			// and 137.
			rowKeys[ 0 ] = "TID_Item_Specials_Battery";
			rowKeys[ 1 ] = "Small Battery";
			rowKeys[ 2 ] = "Petite batterie";
			rowKeys[ 3 ] = "Kleine Batterie";
			rowKeys[ 4 ] = "Piccola batteria";
			rowKeys[ 5 ] = "Batería pequeña";
			rowKeys[ 6 ] = "Batería pequeña";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Specials_Battery_Desc";
			rowKeys[ 1 ] = "<b>Add Action Points</b> - Refill the special action bar by 25%<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ajoute des points d’action</b> - Remplit la barre spéciale des héros à 25%<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Fügt Aktionspunkte hinzu</b> – Füllt die Spezielle Aktionen-Leiste wieder um 25 % auf.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Aggiungi punti azione</b> - Ricarica la barra di azione speciale del 25%.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Añade puntos de acción</b> - Rellena la barra de acción especial en un 25 %.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Agrega puntos de acción</b> - Recarga un 25 % la barra especial de acciones<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 134, the second battery tier.
			rowKeys[ 0 ] = "TID_Item_Specials_BigBattery";
			rowKeys[ 1 ] = "Big Battery";
			rowKeys[ 2 ] = "Grosse batterie";
			rowKeys[ 3 ] = "Große Batterie";
			rowKeys[ 4 ] = "Grande batteria";
			rowKeys[ 5 ] = "Batería grande";
			rowKeys[ 6 ] = "Batería grande";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			rowKeys[ 0 ] = "TID_Item_Specials_BigBattery_Desc";
			rowKeys[ 1 ] = "<b>Add Action Points</b> - Refill the special action bar by 50%<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ajoute des points d’action</b> - Remplit la barre spéciale des héros à 50%<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Fügt Aktionspunkte hinzu</b> – Füllt die Spezielle Aktionen-Leiste wieder um 50 % auf.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Aggiungi punti azione</b> - Ricarica la barra di azione speciale del 50%.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Añade puntos de acción</b> - Rellena la barra de acción especial en un 50 %.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Agrega puntos de acción</b> - Recarga un 50 % la barra especial de acciones<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 136, the third battery tier.
			rowKeys[ 0 ] = "TID_Item_Specials_MegaBattery";
			rowKeys[ 1 ] = "Super Battery";
			rowKeys[ 2 ] = "Super batterie";
			rowKeys[ 3 ] = "Super-Batterie";
			rowKeys[ 4 ] = "Super batteria";
			rowKeys[ 5 ] = "Superbatería";
			rowKeys[ 6 ] = "Super Batería";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 137. Unlike rows 133 and 135, this text states no percentage.
			rowKeys[ 0 ] = "TID_Item_Specials_MegaBattery_Desc";
			rowKeys[ 1 ] = "<b>Add Action Points</b> - Refill the special action bar<br><b>ONE USE</b>";
			rowKeys[ 2 ] = "<b>Ajoute des points d’action</b> - Remplit la barre spéciale des héros<br><b>UNE SEULE UTILISATION</b>";
			rowKeys[ 3 ] = "<b>Fügt Aktionspunkte hinzu</b> – Füllt die Spezielle Aktionen-Leiste wieder auf.<br><b>EINMALIG</b>";
			rowKeys[ 4 ] = "<b>Aggiungi punti azione</b> - Ricarica la barra di azione speciale.<br><b>UN UTILIZZO</b>";
			rowKeys[ 5 ] = "<b>Añade puntos de acción</b> - Rellena la barra de acción especial.<br><b>UN USO</b>";
			rowKeys[ 6 ] = "<b>Agrega puntos de acción</b> - Recarga la barra especial de acciones<br><b>UN SOLO USO</b>";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 138, the last name row in the table. Appending new key pairs after the next row
			// leaves every existing rowIds value unchanged, whereas inserting earlier shifts every
			// later id.
			rowKeys[ 0 ] = "TID_Item_Specials_QuickSharpCordial";
			rowKeys[ 1 ] = "Radder, Faster Formula";
			rowKeys[ 2 ] = "Formule plus rapide et géniale";
			rowKeys[ 3 ] = "Krassere, schnellere Formel";
			rowKeys[ 4 ] = "Radder, Formula che aumenta la velocità";
			rowKeys[ 5 ] = "Fórmula para ser más rápido y brutal";
			rowKeys[ 6 ] = "Una fórmula más rápida y asombrosa";
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

			// Row 139, the last row. rowIds.TID_Item_Specials_QuickSharpCordial_Desc is 139, so
			// this must stay the 140th Add.
			rowKeys[ 0 ] = "TID_Item_Specials_QuickSharpCordial_Desc";
			rowKeys[ 1 ] = "<b>Boost Speed</b> - Increase the speed of a hero so that they can take more turns than the enemy.<br><b>3 TURNS</b>";
			rowKeys[ 2 ] = "<b>Améliore la vitesse</b> - Augmente la vitesse d’un héros afin qu’ils puissent avoir plus de tours que l’ennemi.<br><b>3 TOURS</b>";
			rowKeys[ 3 ] = "<b>Geschwindigkeits-Boost</b> – Erhöht die Geschwindigkeit eines Helden, damit er mehr Runden als der Gegner ausführen kann.<br><b>3 RUNDEN</b>";
			rowKeys[ 4 ] = "<b>Aumenta la velocitù</b> - Migliora la velocità di un eroe in modo che possa avere più turni rispetto al nemico.<br><b>3 TURNI</b>";
			rowKeys[ 5 ] = "<b>Potencia la velocidad</b> - Aumenta la velocidad de un héroe para tener más turnos que el enemigo.<br><b>3 TURNOS</b>";
			rowKeys[ 6 ] = "<b>Mejora la velocidad</b> - Incrementa la velocidad de un personaje, para que pueda tener más turnos que el enemigo.<br><b>3 TURNOS</b>";
			// The last Add leaves Rows with indexes 0 to 139, one per rowIds value. Construction
			// ends here with m_lookUpTable and Rows in step.
			Rows.Add(new ItemsRow( rowKeys[0], rowKeys[1], rowKeys[2], rowKeys[3], rowKeys[4], rowKeys[5], rowKeys[6] ));

		 }
		 /// <summary>
		 /// Global access point. Every caller gets the same Items object, so all of them share one
		 /// Rows list and one lookup table.
		 /// </summary>
		 public static Items Instance
		 {
			  get
			  {
					// Reading NestedItems.instance triggers that class's static initialisation on
					// first use. The Items constructor runs at that moment, and every later read
					// returns the same object.
					return Google2u.Items.NestedItems.instance;
			  }
		 }
		 /// <summary>
		 /// Holder class for the instance. As a nested type it may call the private Items
		 /// constructor, which no code outside Items can do.
		 /// </summary>
		 private class NestedItems
		 {
			  /// <summary>
			  /// An explicit static constructor, even an empty one, stops the C# compiler from
			  /// marking the type beforefieldinit. The field initialiser below then runs when
			  /// NestedItems is first touched, through Instance, and not at an earlier point the
			  /// runtime might choose.
			  /// </summary>
			  static NestedItems()
			  {
			  }
			/// <summary>
			/// The runtime runs a type's static initialisation at most once, so the private
			/// constructor runs once. readonly stops the reference from being replaced after that.
			/// </summary>
			internal static readonly Items instance = new Items();
		 }
		/// <summary>
		/// Row ids: each member's value is the index of its row in Rows and of its name in
		/// rowNames. Casting any int to rowIds compiles, including values outside 0 to 139, and the
		/// row methods index Rows with the cast value directly.
		/// </summary>
		public enum rowIds
		{
			/// <summary>
			/// Values start at 0 to line up with the first index of Rows, which a List always
			/// starts at.
			/// </summary>
			TID_Dosh = 0,
			TID_Healing = 1,
			TID_Cure = 2,
			TID_Defence = 3,
			TID_Attack = 4,
			TID_Specials = 5,
			/// <summary>
			/// 6 is the first item row. From here on, name members have even values and their _Desc
			/// members the next odd value.
			/// </summary>
			TID_Item_Heal_StickyBandage = 6,
			TID_Item_Heal_StickyBandage_Desc = 7,
			TID_Item_Heal_BigStickyBandage = 8,
			TID_Item_Heal_BigStickyBandage_Desc = 9,
			TID_Item_Heal_StickyBandagePack = 10,
			TID_Item_Heal_StickyBandagePack_Desc = 11,
			TID_Item_Heal_HeartVial = 12,
			TID_Item_Heal_HeartVial_Desc = 13,
			TID_Item_Heal_BigHeartVial = 14,
			TID_Item_Heal_BigHeartVial_Desc = 15,
			TID_Item_Heal_CyclopsTears = 16,
			TID_Item_Heal_CyclopsTears_Desc = 17,
			TID_Item_Heal_Muffin = 18,
			TID_Item_Heal_Muffin_Desc = 19,
			TID_Item_Heal_MuffinWithStar = 20,
			TID_Item_Heal_MuffinWithStar_Desc = 21,
			TID_Item_Heal_XtremeMuffin = 22,
			TID_Item_Heal_XtremeMuffin_Desc = 23,
			TID_Item_Heal_HeartSwitch = 24,
			TID_Item_Heal_HeartSwitch_Desc = 25,
			TID_Item_Heal_Apple = 26,
			TID_Item_Heal_Apple_Desc = 27,
			TID_Item_Heal_MegaApple = 28,
			TID_Item_Heal_MegaApple_Desc = 29,
			TID_Item_Heal_ApplePie = 30,
			TID_Item_Heal_ApplePie_Desc = 31,
			TID_Item_Heal_MegaApplePie = 32,
			TID_Item_Heal_MegaApplePie_Desc = 33,
			TID_Item_Cure_PooBrain = 34,
			TID_Item_Cure_PooBrain_Desc = 35,
			TID_Item_Cure_Sleepy = 36,
			TID_Item_Cure_Sleepy_Desc = 37,
			TID_Item_Cure_Boggled = 38,
			TID_Item_Cure_Boggled_Desc = 39,
			TID_Item_Cure_Shocked = 40,
			TID_Item_Cure_Shocked_Desc = 41,
			TID_Item_Cure_Flumped = 42,
			TID_Item_Cure_Flumped_Desc = 43,
			TID_Item_Cure_FlipOut = 44,
			TID_Item_Cure_FlipOut_Desc = 45,
			TID_Item_Cure_Freeze = 46,
			TID_Item_Cure_Freeze_Desc = 47,
			TID_Item_Cure_Overheat = 48,
			TID_Item_Cure_Overheat_Desc = 49,
			TID_Item_Cure_SharpBrainJuice = 50,
			TID_Item_Cure_SharpBrainJuice_Desc = 51,
			TID_Item_Cure_NoSleepJuice = 52,
			TID_Item_Cure_NoSleepJuice_Desc = 53,
			TID_Item_Cure_ClearVisionJuice = 54,
			TID_Item_Cure_ClearVisionJuice_Desc = 55,
			TID_Item_Cure_InsulationJuice = 56,
			TID_Item_Cure_InsulationJuice_Desc = 57,
			TID_Item_Cure_PowerStanceJuice = 58,
			TID_Item_Cure_PowerStanceJuice_Desc = 59,
			TID_Item_Cure_ChillOutJuice = 60,
			TID_Item_Cure_ChillOutJuice_Desc = 61,
			TID_Item_Cure_MagicScarfJuice = 62,
			TID_Item_Cure_MagicScarfJuice_Desc = 63,
			TID_Item_Cure_AirConditionedJuice = 64,
			TID_Item_Cure_AirConditionedJuice_Desc = 65,
			TID_Item_Cure_BestJuice = 66,
			TID_Item_Cure_BestJuice_Desc = 67,
			/// <summary>
			/// 68 is the first defence row, so the cure group covers 34 to 67.
			/// </summary>
			TID_Item_Defence_Shield = 68,
			TID_Item_Defence_Shield_Desc = 69,
			TID_Item_Defence_FireShield = 70,
			TID_Item_Defence_FireShield_Desc = 71,
			TID_Item_Defence_IceShield = 72,
			TID_Item_Defence_IceShield_Desc = 73,
			TID_Item_Defence_ElectroShield = 74,
			TID_Item_Defence_ElectroShield_Desc = 75,
			TID_Item_Defence_RighteousnessShield = 76,
			TID_Item_Defence_RighteousnessShield_Desc = 77,
			TID_Item_Defence_JinxShield = 78,
			TID_Item_Defence_JinxShield_Desc = 79,
			TID_Item_Defence_SpeedyShield = 80,
			TID_Item_Defence_SpeedyShield_Desc = 81,
			TID_Item_Defence_AllShield = 82,
			TID_Item_Defence_AllShield_Desc = 83,
			TID_Item_Defence_AntiSkronkDust = 84,
			TID_Item_Defence_AntiSkronkDust_Desc = 85,
			TID_Item_Defence_AntiSkronkPebble = 86,
			TID_Item_Defence_AntiSkronkPebble_Desc = 87,
			TID_Item_Defence_AntiSkronkStone = 88,
			TID_Item_Defence_AntiSkronkStone_Desc = 89,
			TID_Item_Defence_ButterflyLotion = 90,
			TID_Item_Defence_ButterflyLotion_Desc = 91,
			TID_Item_Defence_BigButterflyLotion = 92,
			TID_Item_Defence_BigButterflyLotion_Desc = 93,
			/// <summary>
			/// 94 is the first attack row, so the defence group covers 68 to 93.
			/// </summary>
			TID_Item_Attack_BreakableFireGem = 94,
			TID_Item_Attack_BreakableFireGem_Desc = 95,
			TID_Item_Attack_BreakableIceGem = 96,
			TID_Item_Attack_BreakableIceGem_Desc = 97,
			TID_Item_Attack_BreakableElectroGem = 98,
			TID_Item_Attack_BreakableElectroGem_Desc = 99,
			TID_Item_Attack_BreakableRighteousnessGem = 100,
			TID_Item_Attack_BreakableRighteousnessGem_Desc = 101,
			TID_Item_Attack_BreakableJinxGem = 102,
			TID_Item_Attack_BreakableJinxGem_Desc = 103,
			TID_Item_Attack_BreakableSpeedyGem = 104,
			TID_Item_Attack_BreakableSpeedyGem_Desc = 105,
			TID_Item_Attack_CanOfBunWhoopin = 106,
			TID_Item_Attack_CanOfBunWhoopin_Desc = 107,
			TID_Item_Attack_TinOfSpecialOvercharge = 108,
			TID_Item_Attack_TinOfSpecialOvercharge_Desc = 109,
			TID_Item_Attack_SpellOfSoftSkin = 110,
			TID_Item_Attack_SpellOfSoftSkin_Desc = 111,
			TID_Item_Attack_PocketSand = 112,
			TID_Item_Attack_PocketSand_Desc = 113,
			TID_Item_Attack_BagOfSand = 114,
			TID_Item_Attack_BagOfSand_Desc = 115,
			TID_Item_Attack_UsedTissue = 116,
			TID_Item_Attack_UsedTissue_Desc = 117,
			TID_Item_Attack_RottenFish = 118,
			TID_Item_Attack_RottenFish_Desc = 119,
			/// <summary>
			/// 120 is the first specials row, so the attack group covers 94 to 119.
			/// </summary>
			TID_Item_Specials_StankSpray = 120,
			TID_Item_Specials_StankSpray_Desc = 121,
			TID_Item_Specials_ReversoDust = 122,
			TID_Item_Specials_ReversoDust_Desc = 123,
			TID_Item_Specials_DoubleTurnFormula = 124,
			TID_Item_Specials_DoubleTurnFormula_Desc = 125,
			TID_Item_Specials_SliceOfActionCake = 126,
			TID_Item_Specials_SliceOfActionCake_Desc = 127,
			TID_Item_Specials_MixUpPortal = 128,
			TID_Item_Specials_MixUpPortal_Desc = 129,
			TID_Item_Specials_JamesBaxter = 130,
			TID_Item_Specials_JamesBaxter_Desc = 131,
			TID_Item_Specials_Battery = 132,
			TID_Item_Specials_Battery_Desc = 133,
			TID_Item_Specials_BigBattery = 134,
			TID_Item_Specials_BigBattery_Desc = 135,
			TID_Item_Specials_MegaBattery = 136,
			TID_Item_Specials_MegaBattery_Desc = 137,
			TID_Item_Specials_QuickSharpCordial = 138,
			/// <summary>
			/// The highest value is 139, so a table in step holds 140 rows and 140 names.
			/// </summary>
			TID_Item_Specials_QuickSharpCordial_Desc = 139
		};
		/// <summary>
		/// Maps each key string to its row id. It is filled once by the constructor's first loop.
		/// The instance field initialiser runs before the constructor body, so the map exists when
		/// that loop uses it.
		/// </summary>
		private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string,rowIds>();
		/// <summary>
		/// Rows indexed by rowIds value. It is created by its field initialiser before the
		/// constructor body appends to it. The list is public, and every index lookup assumes its
		/// order stays as the constructor built it.
		/// </summary>
		public List<ItemsRow> Rows = new List<ItemsRow>();
		/// <summary>
		/// Looks up a row by key and returns it as the interface type. There is no fallback: an
		/// unknown key makes the dictionary indexer throw KeyNotFoundException, and a null key
		/// throws ArgumentNullException, both to the caller.
		/// </summary>
		public IGoogle2uRow GetGenRow(string in_RowString)
		{
			IGoogle2uRow l_ret = null;
			// Key to id to index. For example, "TID_Item_Heal_Muffin" gives (rowIds)18, the cast
			// gives 18, and Rows[18] is returned.
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// Looks up a row by enum id and returns it as the interface type. The id is not checked
		/// against the dictionary; its numeric value is used directly as the list index.
		/// </summary>
		public IGoogle2uRow GetGenRow(rowIds in_RowID)
		{
			IGoogle2uRow retVal = null;
			try
			{
				// For example, rowIds.TID_Item_Cure_Sleepy casts to 36 and returns Rows[36].
				retVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException keyEx)
			{
				// If a KeyNotFoundException reaches this handler, it logs the id and the exception
				// message through Unity's Debug.LogError, and the method returns null.
				Debug.LogError( in_RowID + " not found: " + keyEx.Message );
			}

			return retVal;
		}
		/// <summary>
		/// Same lookup as GetGenRow(rowIds) but typed as ItemsRow, so callers can use the row's own
		/// members without a cast.
		/// </summary>
		public ItemsRow GetRow(rowIds in_RowID)
		{
			ItemsRow retVal = null;
			try
			{
				// The id's numeric value is the index. For example, rowIds.TID_Item_Defence_Shield
				// is 68 and returns Rows[68].
				retVal = Rows[(int)in_RowID];
			}
			catch(System.Collections.Generic.KeyNotFoundException keyEx)
			{
				// If a KeyNotFoundException reaches this handler, the id and message are logged
				// and retVal stays null.
				Debug.LogError( in_RowID + " not found: " + keyEx.Message );
			}

			return retVal;
		}
		/// <summary>
		/// Typed twin of GetGenRow(string). An unknown or null key throws to the caller the same
		/// way, so HasRow can be used first where a key may be absent.
		/// </summary>
		public ItemsRow GetRow(string in_RowString)
		{
			ItemsRow l_ret = null;
			// For example, "TID_Dosh" maps to 0 and returns Rows[0].
			l_ret = Rows[(int)m_lookUpTable[in_RowString]];
			return l_ret;
		}
		/// <summary>
		/// Key lookup that never throws. It tries the key as given, then the key with "_PC"
		/// appended, then with "_All_Platforms" appended, and returns the first row found or null
		/// when all three fail.
		/// </summary>
		public ItemsRow GetSafeRow(string in_RowString)
		{
			ItemsRow l_ret = null;
				try
				{
					// First attempt: the exact key. For example, GetSafeRow("TID_Dosh") succeeds
					// here and returns Rows[0].
					l_ret = Rows[(int)m_lookUpTable[in_RowString]];
				}
				catch (System.Exception)
				{
					try
					{
						// Second attempt after any exception. C# string concatenation treats null
						// as empty, so a null key becomes "_PC" here instead of throwing again.
						l_ret = Rows[(int)m_lookUpTable[in_RowString+ "_PC"]];
					}
					catch (System.Exception)
					{
						try
						{
							// Third attempt. For a null key this looks up "_All_Platforms". If it
							// fails too, the empty handler below leaves l_ret null.
							l_ret = Rows[(int)m_lookUpTable[in_RowString+ "_All_Platforms"]];
						}
						catch (System.Exception)
						{

						}
					}
				}
			// Null means none of the three key forms was found. A found row is never null, since
			// every Add passes a new ItemsRow.
			return l_ret;
		}
		/// <summary>
		/// Reports whether a key was present in rowNames at construction, without throwing for an
		/// unknown key.
		/// </summary>
		public bool HasRow(string in_RowString)
		{
			  // ContainsKey uses the same case-sensitive comparer as the lookups, so a true result
			  // means GetRow(string) with that exact key will find it.
			  return m_lookUpTable.ContainsKey(in_RowString);
		}
	}
}
