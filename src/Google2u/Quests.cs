/*
 * Holds a table of quest text as a single in-memory object: 89 keyed rows of quest titles,
 * side-quest titles, objective labels, quest descriptions and side-quest descriptions, each in six
 * languages. The rowIds enum, the rowNames array and the Rows list describe the same rows, and
 * they agree only because each lists the keys in the same order. The private constructor runs
 * once, when Instance is first read. It maps every name to its position in m_lookUpTable and then
 * fills Rows in that same order. Lookups either turn a string key into a position through the
 * dictionary or use an enum value directly as the position, and then index Rows. The string
 * lookups differ on an unknown key: two throw, GetSafeRow retries with suffixed keys and returns
 * null, and HasRow only tests.
 */
namespace Google2u {
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// The class is sealed and its constructor is private, so the only object is the one reached
/// through Instance. It implements IGoogle2uDB and offers GetGenRow overloads that return rows
/// typed as IGoogle2uRow, alongside GetRow overloads that return the concrete QuestsRow.
/// </summary>
public sealed class Quests : IGoogle2uDB {
    /// <summary>
    /// Each member's numeric value is the index of its row in Rows and of its name in rowNames,
    /// running from 0 to 88 without gaps. GetGenRow and GetRow cast the value straight to an int
    /// index. If a member is inserted or reordered here without the same change in rowNames and in
    /// the constructor's Rows.Add calls, an ID would return a different row.
    /// </summary>
    public enum rowIds
    {
      /// <summary>
      /// Quest titles occupy 0 through 23. TID_Quest_01_Title is 0, and the constructor adds its
      /// row first, so Rows[0] holds it.
      /// </summary>
      TID_Quest_01_Title=0,
      TID_Quest_02_Title=1,
      TID_Quest_03_Title=2,
      TID_Quest_04_Title=3,
      TID_Quest_05_Title=4,
      /// <summary>
      /// The 05A entry sits between 05 and 06, so from here on a quest's number no longer equals
      /// its value. TID_Quest_06_Title is 6, not 5, and TID_Quest_23_Title is 23.
      /// </summary>
      TID_Quest_05A_Title=5,
      TID_Quest_06_Title=6,
      TID_Quest_07_Title=7,
      TID_Quest_08_Title=8,
      TID_Quest_09_Title=9,
      TID_Quest_10_Title=10,
      TID_Quest_11_Title=11,
      TID_Quest_12_Title=12,
      TID_Quest_13_Title=13,
      TID_Quest_14_Title=14,
      TID_Quest_15_Title=15,
      TID_Quest_16_Title=16,
      TID_Quest_17_Title=17,
      TID_Quest_18_Title=18,
      TID_Quest_19_Title=19,
      TID_Quest_20_Title=20,
      TID_Quest_21_Title=21,
      TID_Quest_22_Title=22,
      TID_Quest_23_Title=23,
      /// <summary>
      /// Side-quest titles take 24 through 36: thirteen entries, one for each TID_SideQuest number
      /// from 01 to 13.
      /// </summary>
      TID_SideQuest_01_Title=24,
      TID_SideQuest_02_Title=25,
      TID_SideQuest_03_Title=26,
      TID_SideQuest_04_Title=27,
      TID_SideQuest_05_Title=28,
      TID_SideQuest_06_Title=29,
      TID_SideQuest_07_Title=30,
      TID_SideQuest_08_Title=31,
      TID_SideQuest_09_Title=32,
      TID_SideQuest_10_Title=33,
      TID_SideQuest_11_Title=34,
      TID_SideQuest_12_Title=35,
      TID_SideQuest_13_Title=36,
      /// <summary>
      /// Objective labels take 37 through 51. They are short labels rather than sentences, and
      /// TID_Objective_of at 51 holds only a connecting word.
      /// </summary>
      TID_Objective_Key_for_PB=37,
      TID_Objective_StinkweedPods=38,
      TID_Objective_Apples=39,
      TID_Objective_MarcelinesHat=40,
      TID_Objective_Sand_Bags=41,
      TID_Objective_Braziers=42,
      TID_Objective_LetThereBePirates=43,
      TID_Objective_CalmAndCollected=44,
      TID_Objective_GunterTakeWhile=45,
      TID_Objective_ShootYeahJunk=46,
      TID_Objective_HeatCores=47,
      TID_Objective_PestControl=48,
      TID_Objective_ValvesBlocked=49,
      TID_Objective_Fish=50,
      TID_Objective_of=51,
      /// <summary>
      /// Quest descriptions run from 52 to 75. There are twenty-four of them, numbered 01 to 24,
      /// with no 05A, so title and description values are not a fixed distance apart. Description
      /// 01 is 52 places after title 01 (0 to 52), but description 06 is only 51 places after title
      /// 06 (6 to 57).
      /// </summary>
      TID_Quest_01_Description=52,
      TID_Quest_02_Description=53,
      TID_Quest_03_Description=54,
      TID_Quest_04_Description=55,
      TID_Quest_05_Description=56,
      TID_Quest_06_Description=57,
      TID_Quest_07_Description=58,
      TID_Quest_08_Description=59,
      TID_Quest_09_Description=60,
      TID_Quest_10_Description=61,
      TID_Quest_11_Description=62,
      TID_Quest_12_Description=63,
      TID_Quest_13_Description=64,
      TID_Quest_14_Description=65,
      TID_Quest_15_Description=66,
      TID_Quest_16_Description=67,
      TID_Quest_17_Description=68,
      TID_Quest_18_Description=69,
      TID_Quest_19_Description=70,
      TID_Quest_20_Description=71,
      TID_Quest_21_Description=72,
      TID_Quest_22_Description=73,
      TID_Quest_23_Description=74,
      TID_Quest_24_Description=75,
      /// <summary>
      /// Side-quest descriptions close the table at 76 through 88. Adding a row means three
      /// matching changes: a member here with value 89, a string at the end of rowNames, and a
      /// Rows.Add at the end of the constructor.
      /// </summary>
      TID_SideQuest_01_Description=76,
      TID_SideQuest_02_Description=77,
      TID_SideQuest_03_Description=78,
      TID_SideQuest_04_Description=79,
      TID_SideQuest_05_Description=80,
      TID_SideQuest_06_Description=81,
      TID_SideQuest_07_Description=82,
      TID_SideQuest_08_Description=83,
      TID_SideQuest_09_Description=84,
      TID_SideQuest_10_Description=85,
      TID_SideQuest_11_Description=86,
      TID_SideQuest_12_Description=87,
      TID_SideQuest_13_Description=88,
    }
/// <summary>
/// Lists the same keys as rowIds, in the same order, and the constructor pairs each string with the
/// enum value equal to its index. The array is public and mutable, but it is read only while the
/// constructor builds m_lookUpTable, so changing an element afterwards does not change any lookup.
/// </summary>
public string[] rowNames = new string[] {
      "TID_Quest_01_Title",
      "TID_Quest_02_Title",
      "TID_Quest_03_Title",
      "TID_Quest_04_Title",
      "TID_Quest_05_Title",
      "TID_Quest_05A_Title",
      "TID_Quest_06_Title",
      "TID_Quest_07_Title",
      "TID_Quest_08_Title",
      "TID_Quest_09_Title",
      "TID_Quest_10_Title",
      "TID_Quest_11_Title",
      "TID_Quest_12_Title",
      "TID_Quest_13_Title",
      "TID_Quest_14_Title",
      "TID_Quest_15_Title",
      "TID_Quest_16_Title",
      "TID_Quest_17_Title",
      "TID_Quest_18_Title",
      "TID_Quest_19_Title",
      "TID_Quest_20_Title",
      "TID_Quest_21_Title",
      "TID_Quest_22_Title",
      "TID_Quest_23_Title",
      "TID_SideQuest_01_Title",
      "TID_SideQuest_02_Title",
      "TID_SideQuest_03_Title",
      "TID_SideQuest_04_Title",
      "TID_SideQuest_05_Title",
      "TID_SideQuest_06_Title",
      "TID_SideQuest_07_Title",
      "TID_SideQuest_08_Title",
      "TID_SideQuest_09_Title",
      "TID_SideQuest_10_Title",
      "TID_SideQuest_11_Title",
      "TID_SideQuest_12_Title",
      "TID_SideQuest_13_Title",
      "TID_Objective_Key_for_PB",
      "TID_Objective_StinkweedPods",
      "TID_Objective_Apples",
      "TID_Objective_MarcelinesHat",
      "TID_Objective_Sand_Bags",
      "TID_Objective_Braziers",
      "TID_Objective_LetThereBePirates",
      "TID_Objective_CalmAndCollected",
      "TID_Objective_GunterTakeWhile",
      "TID_Objective_ShootYeahJunk",
      "TID_Objective_HeatCores",
      "TID_Objective_PestControl",
      "TID_Objective_ValvesBlocked",
      "TID_Objective_Fish",
      "TID_Objective_of",
      "TID_Quest_01_Description",
      "TID_Quest_02_Description",
      "TID_Quest_03_Description",
      "TID_Quest_04_Description",
      "TID_Quest_05_Description",
      "TID_Quest_06_Description",
      "TID_Quest_07_Description",
      "TID_Quest_08_Description",
      "TID_Quest_09_Description",
      "TID_Quest_10_Description",
      "TID_Quest_11_Description",
      "TID_Quest_12_Description",
      "TID_Quest_13_Description",
      "TID_Quest_14_Description",
      "TID_Quest_15_Description",
      "TID_Quest_16_Description",
      "TID_Quest_17_Description",
      "TID_Quest_18_Description",
      "TID_Quest_19_Description",
      "TID_Quest_20_Description",
      "TID_Quest_21_Description",
      "TID_Quest_22_Description",
      "TID_Quest_23_Description",
      "TID_Quest_24_Description",
      "TID_SideQuest_01_Description",
      "TID_SideQuest_02_Description",
      "TID_SideQuest_03_Description",
      "TID_SideQuest_04_Description",
      "TID_SideQuest_05_Description",
      "TID_SideQuest_06_Description",
      "TID_SideQuest_07_Description",
      "TID_SideQuest_08_Description",
      "TID_SideQuest_09_Description",
      "TID_SideQuest_10_Description",
      "TID_SideQuest_11_Description",
      "TID_SideQuest_12_Description",
      "TID_SideQuest_13_Description"
 };
    /// <summary>
    /// Maps each key string to its rowIds value, which is also its Rows index. The constructor
    /// fills it once, and the string lookups and HasRow read it. Keys use the dictionary's default
    /// string comparison, which is ordinal and case-sensitive, so case and trailing characters must
    /// match exactly.
    /// </summary>
    private Dictionary<string, rowIds> m_lookUpTable = new Dictionary<string, rowIds>();

    /// <summary>
    /// Holds one row per key in rowIds order, so an index taken from m_lookUpTable or from the enum
    /// picks the matching row. The list is public and can be modified, and every lookup assumes its
    /// order stays as the constructor built it.
    /// </summary>
    public List<QuestsRow> Rows = new List<QuestsRow>();
    /// <summary>
    /// Runs once, through the nested holder's static field initializer. It builds the lookup table
    /// first and then adds the rows, and both steps depend on rowNames and the Add calls below
    /// sharing one order.
    /// </summary>
    private Quests() {
       // Position i becomes the dictionary value and, because the rows below are added in the same
       // order, also the index of the row with that key. Dictionary.Add throws ArgumentException
       // on a duplicate key. A repeated string in rowNames would therefore abort construction, and
       // reading Instance would then fail with a TypeInitializationException.
       for(int i = 0; i < rowNames.Length; i++)
      { 
        m_lookUpTable.Add(rowNames[i], (rowIds)i);
      }
      // Each row takes the key followed by six strings: the text in English, French, German,
      // Italian and two Spanish variants, in that column order. The key repeats the rowNames entry
      // at the same position, but no lookup here compares the two, so only the order of these
      // calls decides which row an index returns.
      Rows.Add(new QuestsRow("TID_Quest_01_Title", "Speak to the Ice King", "Parle au Roi des Glaces", "Sprich mit dem Eiskönig", "Parla con il Re Ghiaccio", "Habla con el Rey Hielo", "Habla con el Rey Helado"));
      Rows.Add(new QuestsRow("TID_Quest_02_Title", "Reach the Candy Kingdom", "Rends-toi au Royaume de la Confiserie", "Erreiche das Candy-Königreich", "Raggiungi il Regno di Dolcelandia", "Ve a Chuchelandia", "Llega al Dulce Reino"));
      Rows.Add(new QuestsRow("TID_Quest_03_Title", "Find Head of Security", "Trouve le responsable de la sécurité", "Finde den Sicherheitschef", "Trova il capo della sicurezza", "Encuentra al jefe de seguridad", "Encuentra al Jefe de seguridad"));
      Rows.Add(new QuestsRow("TID_Quest_04_Title", "Find Marceline ", "Trouve Marceline", "Finde Marceline", "Trova Marceline", "Encuentra a Marceline", "Encuentra a Marceline"));
      Rows.Add(new QuestsRow("TID_Quest_05_Title", "Return Marci's hat ", "Rends le chapeau à Marci", "Bringe Marcis Hut zurück", "Restituisci il cappello di Marci", "Devuelve el sombrero de Marci", "Regrésale su sombrero a Marci"));
      // The 05A row is added sixth, matching its value 5. Every later quest title row therefore
      // sits one place past its quest number.
      Rows.Add(new QuestsRow("TID_Quest_05A_Title", "Reach the Gumball Guardian", "Va voir le Gardien de la promesse éternelle", "Erreiche den Kaugummiwächter", "Raggiungi il Guardiano Portagomme", "Ve a ver al Guardián Chicle", "Alcanza al Guardia"));
      Rows.Add(new QuestsRow("TID_Quest_06_Title", "Reach Evil Forest ", "Rends-toi dans la Forêt Maléfique", "Erreiche den Verfluchten Wald", "Raggiungi la Foresta Malvagia", "Ve al Bosque Oscuro", "Llega al Bosque Negro"));
      Rows.Add(new QuestsRow("TID_Quest_07_Title", "Search for clues", "Cherche des indices", "Suche nach Hinweisen", "Cerca indizi", "Busca pistas", "Busca pistas"));
      Rows.Add(new QuestsRow("TID_Quest_08_Title", "Find PB", "Trouve la Princesse Chewing-Gum", "Finde PB", "Trova PG", "Encuentra a la Princesa Chicle", "Encuentra a la Dulce Princesa"));
      Rows.Add(new QuestsRow("TID_Quest_09_Title", "Snatch the key", "Empare-toi de la clé", "Schnapp dir den Schlüssel", "Prendi la chiave", "Consigue la llave", "Roba la llave"));
      Rows.Add(new QuestsRow("TID_Quest_10_Title", "Return the crown ", "Rends la couronne", "Bringe die Krone zurück", "Restituisci la corona", "Devuelve la corona", "Regresa la corona"));
      Rows.Add(new QuestsRow("TID_Quest_11_Title", "Take PB home", "Ramène Princesse Chewing-Gum chez elle", "Bring PB nach Hause", "Accompagna PG a casa", "Lleva a la Princesa Chicle a casa", "Lleva a la Dulce Princesa a su casa"));
      Rows.Add(new QuestsRow("TID_Quest_12_Title", "Search for Fern ", "Cherche Fern", "Suche nach Fern", "Cerca Finn d'Erba", "Busca a Raíz", "Busca a Fern"));
      Rows.Add(new QuestsRow("TID_Quest_13_Title", "Save BMO!", "Sauve Beemo !", "Rette Beemo!", "Salva BMO!", "¡Salva a Bemo!", "¡Rescata a Beemo!"));
      Rows.Add(new QuestsRow("TID_Quest_14_Title", "Save the Candy Kingdom", "Sauve le Royaume de la Confiserie", "Rette das Candy-Königreich", "Salva il Regno di Dolcelandia", "Salva Chuchelandia", "Salva al Dulce Reino"));
      Rows.Add(new QuestsRow("TID_Quest_15_Title", "Reach the Fire Kingdom ", "Rends-toi au Royaume des Flammes", "Erreiche das Feuerkönigreich", "Raggiungi il Regno di Fuoco", "Ve al Reino del Fuego", "Llega al Reino Flama"));
      Rows.Add(new QuestsRow("TID_Quest_16_Title", "Find Flame Princess", "Trouve la Princesse des Flammes", "Finde die Flammenprinzessin", "Trova la Principessa Fiamma", "Encuentra a la Princesa Llama", "Encuentra a la Princesa Flama"));
      Rows.Add(new QuestsRow("TID_Quest_17_Title", "Block the Valves", "Bloque les vannes", "Blockiere die Ventile", "Blocca le Valvole", "Bloquea las válvulas", "Bloquea las compuertas"));
      Rows.Add(new QuestsRow("TID_Quest_18_Title", "Reach the Core room ", "Rends-toi dans la salle du Cœur", "Erreiche den Kernraum", "Raggiungi la stanza del nucleo", "Ve a la sala de núcleos", "Llega a la sala del núcleo"));
      Rows.Add(new QuestsRow("TID_Quest_19_Title", "Find Torcho", "Trouve Torcho", "Finde Torcho", "Trova Torcho", "Encuentra a Antorcha", "Encuentra a Torcho"));
      Rows.Add(new QuestsRow("TID_Quest_20_Title", "Collect Heat cores", "Récupère les cœurs de chaleur", "Sammle Heizkerne", "Raccogli nuclei di calore", "Reúne núcleos térmicos", "Reúne los radiadores del calentador"));
      Rows.Add(new QuestsRow("TID_Quest_21_Title", "Return to Flame Princess", "Retourne voir la Princesse des Flammes", "Kehre zur Flammenprinzessin zurück", "Torna dalla Principessa Fiamma", "Vuelve donde está la Princesa Llama", "Regresa con la Princesa Flama"));
      Rows.Add(new QuestsRow("TID_Quest_22_Title", "Return to Ice Kingdom", "Retourne au Royaume des Glaces", "Kehre ins Eiskönigreich zurück", "Torna dal Re Ghiaccio", "Vuelve al Reino de Hielo", "Regresa al Reino Helado"));
      Rows.Add(new QuestsRow("TID_Quest_23_Title", "Pull the plug", "Tire sur le bouchon", "Ziehe den Stecker", "Togli il tappo", "Quita el tapón", "Quita el tapón"));
      // Side-quest title rows start here at index 24 and end with TID_SideQuest_13_Title at index
      // 36.
      Rows.Add(new QuestsRow("TID_SideQuest_01_Title", "Cool, Calm and Collected", "Calme et posé", "Cool, ruhig und gesammelt", "Tranquillo, calmo e controllato", "Tranquilo, sereno y compuesto", "Relajado, sereno y tranquilo"));
      Rows.Add(new QuestsRow("TID_SideQuest_02_Title", "Sand Bagger", "Porteur de sacs de sable", "Sandbagger", "Imbroglione", "Bolsas de arena", "Aprovechado"));
      Rows.Add(new QuestsRow("TID_SideQuest_03_Title", "Gate Keeper", "Gardien du portail", "Torwächter", "Portiere", "Guardián de la puerta", "El guardián"));
      Rows.Add(new QuestsRow("TID_SideQuest_04_Title", "There be Pirates!", "Pirates en approche !", "Da sind Piraten!", "Ci sono i Pirati!", "¡Aquí hay piratas!", "¡Vienen los piratas!"));
      Rows.Add(new QuestsRow("TID_SideQuest_05_Title", "Liberation of Stinkweed Island ", "Libération de l’île Puante", "Befreiung der Acker-Hellerkraut-Insel", "Liberazione dell’Isola dei baccelli selvatici", "Liberación de la Isla de la Hierba Fétida", "La liberación de la Isla Apestosa"));
      Rows.Add(new QuestsRow("TID_SideQuest_06_Title", "Apples for Tree Trunks", "Des pommes pour La Trompe", "Äpfel für Rüsseltier", "Mele per Melaverde", "Manzanas para Trompi", "Manzanas para Tronquitos"));
      Rows.Add(new QuestsRow("TID_SideQuest_07_Title", "Pickled Herring  ", "Hareng mariné", "Eingelegter Hering", "Aringa sottaceto", "Arenque en vinagre", "Arenque en escabeche"));
      Rows.Add(new QuestsRow("TID_SideQuest_08_Title", "This is Gunter take a while", "Ça va prendre un bon moment", "Günther wird ne Weile brauchen", "Ci vorrà del tempo", "Marcha de los pingüinos", "Todos los Gunter van al cesto"));
      Rows.Add(new QuestsRow("TID_SideQuest_09_Title", "Shoot, Yeah!", "Tire, allez !", "Schieß, yeah!", "Spara, sì!", "¡Jo que sí!", "¡Dispara! ¡Oh, sí!"));
      Rows.Add(new QuestsRow("TID_SideQuest_10_Title", "The Kraken", "Le Kraken", "Der Krake", "Il Kraken", "El Kraken", "El Kraken"));
      // This title carries a literal "(0/5)" in every column. The row stores fixed text, so
      // nothing in this table changes that count.
      Rows.Add(new QuestsRow("TID_SideQuest_11_Title", "Light it up! (0/5)", "Allume-le ! (0/5)", "Entzünde es! (0/5)", "Accendilo (0/5)", "¡Enciéndela! (0/5)", "¡Enciéndelo! (0/5)"));
      Rows.Add(new QuestsRow("TID_SideQuest_12_Title", "Pest Control", "Contrôle des nuisibles", "Schädlingsbekämpfung", "Controllo dei parassiti", "Control de plagas", "Control de plagas"));
      Rows.Add(new QuestsRow("TID_SideQuest_13_Title", "The Pirate Gang", "Le gang des pirates", "Die Piratenbande", "La banda di pirati", "La cuadrilla pirata", "La pandilla pirata"));
      // Objective rows begin at index 37. Several repeat wording from quest or side-quest titles,
      // but each is a separate row, and editing one leaves the others as they are.
      Rows.Add(new QuestsRow("TID_Objective_Key_for_PB", "Snatch the Key", "Empare-toi de la clé", "Schnapp dir den Schlüssel", "Prendi la chiave", "Consigue la llave", "Roba la llave"));
      Rows.Add(new QuestsRow("TID_Objective_StinkweedPods", "Stinkweed Pods", "Capsules puantes", "Acker-Hellerkraut-Hülsen", "Baccelli selvatici", "Vainas de hierba fétida", "Maleza Apestosa"));
      Rows.Add(new QuestsRow("TID_Objective_Apples", "Apples", "Pommes", "Äpfel", "Mele", "Manzanas", "Manzanas"));
      Rows.Add(new QuestsRow("TID_Objective_MarcelinesHat", "Marceline's Hat", "Chapeau de Marceline", "Marcelines Hut", "Cappello di Marceline", "Sombrero de Marceline", "El sombrero de Marceline"));
      Rows.Add(new QuestsRow("TID_Objective_Sand_Bags", "Sugar Sacks", "Sacs de sucre", "Zuckersäcke", "Sacchi di zucchero", "Sacos de azúcar", "Sacos de azúcar"));
      Rows.Add(new QuestsRow("TID_Objective_Braziers", "Braziers", "Braseros", "Kohlenbecken", "Bracieri", "Braseros", "Braseros"));
      Rows.Add(new QuestsRow("TID_Objective_LetThereBePirates", "Pirates Ships", "Bateaux de pirates", "Piratenschiffe", "Navi dei pirati", "Barcos piratas", "Barcos pirata"));
      Rows.Add(new QuestsRow("TID_Objective_CalmAndCollected", "Candy Kids", "Enfants Bonbons", "Candy-Kinder", "Dolcibotti bambini", "Niños de chuche ", "Niños de Caramelo"));
      Rows.Add(new QuestsRow("TID_Objective_GunterTakeWhile", "Penguins", "Pingouins", "Pinguine", "Pinguini", "Pingüinos", "Pingüinos"));
      Rows.Add(new QuestsRow("TID_Objective_ShootYeahJunk", "Junk", "Ordures", "Müll", "Spazzatura", "Basura", "Basura"));
      Rows.Add(new QuestsRow("TID_Objective_HeatCores", "Heat Cores", "Cœurs de chaleur", "Heizkerne", "Nuclei di calore", "Núcleos térmicos", "Radiadores del calentador"));
      Rows.Add(new QuestsRow("TID_Objective_PestControl", "Pest control", "Contrôle des nuisibles", "Schädlingsbekämpfung", "Controllo dei parassiti", "Control de plagas", "Control de plagas"));
      Rows.Add(new QuestsRow("TID_Objective_ValvesBlocked", "Block the valves", "Bloque les vannes", "Blockiere die Ventile", "Blocca le valvole", "Bloquea las válvulas", "Bloquea las compuertas"));
      Rows.Add(new QuestsRow("TID_Objective_Fish", "Herring", "Hareng", "Hering", "Aringa", "Arenque", "Arenque"));
      // Each column holds only a single connecting word, not a full phrase.
      Rows.Add(new QuestsRow("TID_Objective_of", "out of", "sur", "von", "su", "de", "de"));
      // Quest description rows begin at index 52. Some English values end with one or more spaces,
      // as in the next row; strings are stored exactly as written, so callers receive those spaces
      // too.
      Rows.Add(new QuestsRow("TID_Quest_01_Description", "Speak to the Ice King to find out what happened. Did he cause all of this?", "Parle au Roi des Glaces pour découvrir ce qui s’est passé. Est-il responsable de tout ça?", "Sprich mit dem Eiskönig, um herauszufinden, was passiert ist. Hat er das alles verursacht?", "Parla con il Re Ghiaccio per scoprire cosa è successo. È stato lui a causare tutto questo?", "Habla con el Rey Hielo para averiguar qué ha pasado. ¿Ha sido él el causante de todo esto?", "Habla con el Rey Helado y averigua qué ocurrió. ¿Es el responsable de todo esto?"));
      Rows.Add(new QuestsRow("TID_Quest_02_Description", "Sail to the Candy Kingdom to search for the Ice King's missing crown. ", "Navigue jusqu’au Royaume de la Confiserie pour chercher la couronne perdue du Roi des Glaces.", "Segle ins Candy-Königreich, um nach der verlorenen Krone des Eiskönigs zu suchen.", "Naviga verso il Regno di Dolcelandia per cercare la corona dispersa del Re Ghiaccio.", "Navega a Chuchelandia en busca de la corona perdida del Rey Hielo.", "Navega hacia el Dulce Reino para buscar la corona perdida del Rey Helado."));
      Rows.Add(new QuestsRow("TID_Quest_03_Description", "The Candy Kingdom is on lockdown! Find the head the of security to find out why.", "Le Royaume de la Confiserie est en état d’urgence ! Trouve le responsable de la sécurité pour découvrir pourquoi.", "Das Candy-Königreich steht unter einer Sperre! Finde den Sicherheitschef, um den Grund dafür herauszufinden.", "Il Regno di Dolcelandia è bloccato! Trova il capo della sicurezza per scoprirne il motivo.", "¡Chuchelandia está en toque de queda! Encuentra al jefe de seguridad y averigua por qué.", "¡El Dulce Reino está en estado de alerta! Encuentra al Jefe de seguridad para obtener más información."));
      Rows.Add(new QuestsRow("TID_Quest_04_Description", "Marceline has been missing since the flood. Search the back of the castle for her. ", "Marceline a disparu depuis l’inondation. Cherche-la à l’arrière du château.", "Marceline wird seit der Flut vermisst. Suche im hinteren Bereich des Schlosses nach ihr.", "Marceline è scomparsa dall’alluvione. Cercala sul retro del castello.", "Marceline ha desaparecido desde la inundación. Búscala en la parte de atrás del castillo.", "Marceline está desaparecida desde la inundación. Búscala en la parte trasera del castillo."));
      Rows.Add(new QuestsRow("TID_Quest_05_Description", "Marci can't leave the safety of the shade until she has her hat back. It must be around here somewhere.", "Marci ne peut pas sortir de l’ombre tant qu’elle n’a pas récupéré son chapeau. Il ne doit pas être bien loin.", "Marci kann die Sicherheit des Schattens nicht verlassen, bevor sie ihren Hut nicht wieder hat. Er muss hier irgendwo sein.", "Marci non può lasciare la sicurezza dell’ombra finché non riavrà il suo cappello. Deve essere qui da qualche parte.", "Marci no puede salir de la sombra sin su sombrero. Tiene que estar por aquí, en algún lado.", "Marci no podrá salir de la sombra hasta que recupere su sombrero. Tiene que estar por aquí."));
      Rows.Add(new QuestsRow("TID_Quest_06_Description", "Use the Gumball Guardian to help you find a way back. ", "Utilise le Garde Boule de Gomme pour t’aider à retrouver ton chemin.", "Verwende den Kaugummiwächter, um dir dabei zu helfen, einen Weg zurück zu finden.", "Usa il Guardiano Portagomme per trovare la via del ritorno.", "Usa al Guardián de Chicle para ayudarte a encontrar el camino de vuelta.", "Usa al Guardián de Chicle para que te ayude a encontrar el camino de regreso."));
      Rows.Add(new QuestsRow("TID_Quest_07_Description", "Princess Bubblegum was taken off towards the Evil Forest. Time to head for far off shores.", "La Princesse Chewing-Gum a été emmenée vers la Forêt Maléfique. Il est temps de s’éloigner de la côte.", "Prinzessin Bubblegum wurde zum Verfluchten Wald gebracht. Zeit, ferne Küsten aufzusuchen.", "La Principessa Gommarosa è stata portata verso la Foresta Malvagia. È il momento di spingersi al largo.", "Se han llevado a la Princesa Chicle hacia el Bosque Oscuro. Es hora de dirigirse a tierras remotas.", "Capturaron a la Dulce Princesa y la llevaron al Bosque Negro. Es hora de zarpar hacia tierras extrañas."));
      Rows.Add(new QuestsRow("TID_Quest_08_Description", "Princess Bubblegum could be anywhere. Search for clues. ", "La Princesse Chewing-Gum pourrait être n’importe où. Cherche des indices.", "Prinzessin Bubblegum könnte überall sein. Suche nach Hinweisen.", "La Principessa Gommarosa potrebbe essere ovunque. Cerca indizi.", "La Princesa Chicle podría estar en cualquier lugar. Busca pistas.", "La Dulce Princesa podría estar en cualquier lugar. Busca pistas."));
      Rows.Add(new QuestsRow("TID_Quest_09_Description", "PB must be close by. Head deeper in to the forest to find her.", "La Princesse Chewing-Gum ne doit pas être bien loin. Aventure-toi plus profondément dans la forêt pour la trouver.", "PB muss in der Nähe sein. Dringe tiefer in den Wald ein, um sie zu finden.", "PG deve essere nelle vicinanze. Addentrati nella foresta per trovarla.", "La Princesa Chicle tiene que estar cerca. Adéntrate más en el bosque para encontrarla.", "La Dulce Princesa debe estar cerca. Adéntrate en el bosque y encuéntrala."));
      Rows.Add(new QuestsRow("TID_Quest_10_Description", "Use Marceline to find the key and save PB from her captors.", "Utilise Marceline pour trouver la clé et sauver la Princesse Chewing-Gum de ses ravisseurs.", "Verwende Marceline, um den Schlüssel zu finden und PB vor ihren Entführern zu retten.", "Usa Marceline per trovare la chiave e salvare PG dai suoi rapitori.", "Usa a Marceline para encontrar la llave y rescatar a la Princesa Chicle de sus captores.", "Usa a Marceline para encontrar la llave y rescata a la Dulce Princesa de sus captores."));
      Rows.Add(new QuestsRow("TID_Quest_11_Description", "Take the crown back to the Ice King. Now that it's fixed things should start getting back to normal.", "Ramène la couronne au Roi des Glaces. Maintenant que c’est réglé, les choses devraient rentrer dans l’ordre.", "Bring die Krone zurück zum Eiskönig. Jetzt, da sie repariert ist, sollten sich die Dinge wieder normalisieren.", "Riporta la corona al Re Ghiaccio. Ora che il problema è risolto, le cose dovrebbe tornare alla normalità.", "Devuelve la corona al Rey Hielo. Ahora que se ha solucionado esto, las cosas deberían empezar a volver a la normalidad.", "Regrésale la corona al Rey Helado. Ahora que se solucionó, todo debería volver a la normalidad."));
      Rows.Add(new QuestsRow("TID_Quest_12_Description", "PB needs to get back to her kingdom and help sort out the flood damage. Time to take her home!", "La Princesse Chewing-Gum doit retourner dans son royaume et aider à régler le problème d’inondation. Il est temps de la ramener à la maison !", "PB muss zurück in ihr Königreich und dabei helfen, den durch die Flut verursachten Schaden in Ordnung zu bringen. Zeit, sie nach Hause zu bringen!", "PG deve tornare al suo regno e aiutare a sistemare i danni derivanti dall’inondazione. È il momento di accompagnarla a casa.", "La Princesa Chicle necesita volver a su reino para reparar los daños de la inundación. ¡Es hora de llevarla a casa!", "La Dulce Princesa necesita volver a su reino para ayudar a solucionar el daño ocasionado por la inundación. ¡Es hora de llevarla a casa!"));
      Rows.Add(new QuestsRow("TID_Quest_13_Description", "Head back to the Evil Forest and pick up Fern's trail before he gets away.", "Retourne dans la Forêt Maléfique et retrouve la trace de Fougère avant qu’il ne s’échappe.", "Begib dich zurück zum Verfluchten Wald und spüre Farn auf, ehe er davonkommt.", "Torna nella Foresta Malvagia e intraprendi il sentiero di Fern prima che se ne vada.", "Vuelve al Bosque Oscuro y busca el rastro de Fern antes de que desaparezca.", "Regresa al Bosque Negro y sigue el rastro de Fern antes de que escape."));
      Rows.Add(new QuestsRow("TID_Quest_14_Description", "The Pirates have BMO trapped. Work out a way to free him. ", "Les pirates ont piégé Beemo. Trouve un moyen de le libérer.", "Die Piraten haben Beemo gefangen. Finde einen Weg, um ihn zu befreien.", "I Pirati hanno intrappolato BMO. Escogita un modo per liberarlo.", "Los piratas han atrapado a Bemo. Libéralo.", "Los piratas atraparon a Beemo. Encuentra la manera de rescatarlo."));
      Rows.Add(new QuestsRow("TID_Quest_15_Description", "Full steam back to the Candy Kingdom to take on Mother Varmint!  ", "En avant toute pour le Royaume de la Confiserie pour affronter la Mère Parasite !", "Volle Kraft voraus zurück ins Candy-Königreich, um es mit Mutter Schädling aufzunehmen!", "Torna subito al Regno di Dolcelandia per affrontare la Parassita madre!", "¡Vuelve a Chuchelandia a toda máquina para enfrentarte a Mamá plaga!", "¡Regresemos al Dulce Reino para destruir a la Madre Plaga! ¡A toda máquina!"));
      Rows.Add(new QuestsRow("TID_Quest_16_Description", "The hunt for Fern has gone cold. Head to the Fire Kingdom to see if it hots up again.", "On a perdu la trace de Fern. Retourne au Royaume des Flammes pour voir s’il chauffe à nouveau.", "Die Jagd nach Fern ist vorbei. Begib dich ins Feuerkönigreich, um zu sehen, ob sie wieder aufgenommen werden kann.", "La caccia a Finn d'Erba si è raffreddata. Recati al Regno di Fuoco per vedere se si è surriscaldata nuovamente.", "El rastro de Raíz se ha enfriado. Ve al Reino del Fuego, a ver si la cosa se calienta un poco.", "Hemos perdido el rastro de Fern. Dirígete al Reino Flama para controlar que haya recuperado su acalorado clima."));
      Rows.Add(new QuestsRow("TID_Quest_17_Description", "Search the kingdom for the Flame Princess. She'll know what's going on here!", "Fouille le royaume pour trouver la Princesse des Flammes. Elle saura ce qui se passe ici !", "Suche das Königreich nach der Flammenprinzessin ab. Sie wird wissen, was hier vor sich geht!", "Cerca la Principessa Fiamma per il regno. Saprà cosa sta succedendo qui!", "Busca a la Princesa Llama en el reino. ¡Ella debe de saber qué está pasando!", "Revisa todo el reino y encuentra a la Princesa Flama. ¡Ella debe saber qué está sucediendo!"));
      Rows.Add(new QuestsRow("TID_Quest_18_Description", "The valves have been jammed open. Find a way to block them up again. Quick!", "Les vannes ont été bloquées en position ouverte. Trouve un moyen de les refermer. Vite !", "Die Ventile wurden geöffnet. Finde einen Weg, um sie wieder zu schließen. Schnell!", "Le valvole sono state bloccate in posizione aperta. Trova un modo per chiuderle nuovamente. Veloce!", "Las válvulas se han quedado atascadas abiertas. Busca la forma de volver a bloquearlas. ¡Deprisa!", "Las compuertas están abiertas y quedaron bloqueadas. Encuentra la manera de cerrarlas. ¡Rápido!"));
      Rows.Add(new QuestsRow("TID_Quest_19_Description", "The water level in the Core Room is receding. Head down there to check out the damage.  ", "Le niveau de l’eau baisse dans la salle du Cœur. Va y jeter un œil pour constater les dégâts.", "Der Wasserpegel im Kernraum sinkt. Geh dort runter, um dir den Schaden anzusehen.", "Il livello dell’acqua nella Stanza del nucleo sta scendendo. Vai laggiù per controllare i danni.", "El nivel de agua de la sala de núcleos está bajando. Ve allí a evaluar los daños.", "El nivel del agua en la sala del núcleo está comenzando a disminuir. Deberías ir para revisar los daños."));
      Rows.Add(new QuestsRow("TID_Quest_20_Description", "Head to Firebreak Island to find Torcho. The core needs recharging!  ", "Rends-toi sur l’île Pare-feu pour trouver Torcho. Le cœur a besoin d’être rechargé !", "Begib dich zur Brandschutzinsel, um Torcho zu finden. Der Kern muss wiederaufgeladen werden!", "Recati all’Isola Tagliafuoco per trovare Torcho. Il nucleo ha bisogno di essere ricaricato!", "Ve a la Isla Cortafuego para encontrar a Antorcha. ¡El núcleo debe recargarse!", "Viaja a la Isla de Vapor y encuentra a Torcho. ¡El núcleo necesita una recarga!"));
      Rows.Add(new QuestsRow("TID_Quest_21_Description", "Torcho needs new heat cores to get the Fire Kingdom cooking again. Get collecting!  ", "Torcho a besoin de nouveaux cœurs de chaleur pour que le Royaume des Flammes se remette à chauffer. Pars les récupérer !", "Torcho braucht neue Heizkerne, um das Feuerkönigreich wieder zu entzünden. Mach dich auf die Suche danach!", "Torcho ha bisogno di nuovi nuclei di calore per riscaldare nuovamente il Regno di Fuoco. Colleziona!", "Antorcha necesita núcleos térmicos para devolver al Reino del Fuego a la normalidad. ¡Consíguelos!", "Torcho necesita radiadores del calentador nuevos para que el Reino Flama recupere su calor habitual. ¡Vamos a recolectarlos!"));
      Rows.Add(new QuestsRow("TID_Quest_22_Description", "Head back to the Fire Kingdom Core Room to deliver the cores to Torcho.   ", "Retourne à la salle du Cœur du Royaume des Flammes pour donner les cœurs à Torcho.", "Begib dich zurück in den Kernraum des Feuerkönigreichs, um Torcho die Kerne zu bringen.", "Torna nella Stanza del nucleo del Regno di Fuoco per consegnare i nuclei a Torcho.", "Ve a la sala de núcleos del Reino del Fuego para darle los núcleos a Antorcha.", "Regresa a la sala del núcleo en el Reino Flama para entregarle los radiadores del calentador a Torcho."));
      Rows.Add(new QuestsRow("TID_Quest_23_Description", "There's only one place left to look for Fern. Head back to the Ice Kingdom. ", "Il ne reste qu’un seul endroit où pourrait se trouver Fougère. Retourne au Royaume des Glaces.", "Es gibt nur noch einen Ort, an dem wir noch nicht nach Farn gesucht haben. Begib dich zurück ins Eiskönigreich.", "È rimasto un solo posto dove cercare Fern. Torna al Regno di Ghiaccio.", "Solo queda un lugar donde buscar a Fern. Vuelve al Reino de Hielo.", "Solo queda un lugar donde podría estar Fern. Regresa al Reino Helado."));
      // TID_Quest_24_Description at index 75 is the last quest description, and no title row
      // carries the number 24.
      Rows.Add(new QuestsRow("TID_Quest_24_Description", "Pull the plug to drain the water and wrap this adventure up! ", "Tire sur le bouchon pour évacuer l’eau et terminer cette aventure !", "Ziehe den Stöpsel, um das Wasser ablaufen zu lassen, und schließe dieses Abenteuer ab!", "Togli il tappo per scaricare l’acqua e concludere questa avventura!", "¡Quita el tapón para que bajen las aguas y rematar esta aventura!", "Quita el tapón para vaciar el agua y finalizar esta aventura."));
      Rows.Add(new QuestsRow("TID_SideQuest_01_Description", "Find the missing Candy kids and return them to the Candy Kingdom.", "Trouve les Enfants Bonbons perdus et ramène-les au Royaume de la Confiserie.", "Finde die verlorenen Candy-Kinder und bringe sie zurück ins Candy-Königreich.", "Trova i Dolcibotti bambini scomparsi e riportali al Regno di Dolcelandia.", "Encuentra a los niños de caramelo perdidos y devuélvelos a Chuchelandia.", "Encuentra a los Niños de Dulce perdidos y llévalos al Dulce Reino."));
      // Some side-quest descriptions begin with inline <b> and <br> tags in every column. The tags
      // are part of the stored strings, so whatever reads these rows receives them as text.
      Rows.Add(new QuestsRow("TID_SideQuest_02_Description", "<b>New Hero Ability Unlock</b><br><br>Find sugar sacks to help the Candy person build a wall and protect her house from the flood.", "<b>Nouvelle Technique de Héros Débloquée</b><br><br>Trouve des sacs de sucre pour aider la personne Bonbon à construire un mur et à protéger sa maison de l’inondation.", "<b>Neue Heldenfähigkeiten Freischalten</b><br><br>Finde Zuckersäcke, um der Candy-Person dabei zu helfen, eine Mauer zu bauen, und schütze ihr Haus vor der Flut.", "<b>Nuova Abilità dell' Eroe Sbloccata</b><br><br>Trova sacchi di zucchero per aiutare i Dolcibotti a costruire un muro per proteggere la loro casa dall’inondazione.", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>Encuentra sacos de azúcar para ayudar a los habitantes de Chuchelandia a construir una barrera para proteger su casa de la inundación.", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>Encuentra sacos de azúcar para ayudar a la Dulce persona a construir un muro y proteger su casa de la inundación."));
      Rows.Add(new QuestsRow("TID_SideQuest_03_Description", "<b>New Hero Ability Unlock</b><br><br>Drain the water from the rear of the castle to access the sewers.", "<b>Nouvelle Technique de Héros Débloquée</b><br><br>Évacue l’eau à l’arrière du château pour accéder aux égouts.", "<b>Neue Heldenfähigkeiten Freischalten</b><br><br>Lass das Wasser aus dem hinteren Bereich des Schlosses ab, um Zugang zur Kanalisation zu erhalten.", "<b>Nuova Abilità dell' Eroe Sbloccata</b><br><br>Scarica l’acqua dal retro del castello per accedere alle fogne.", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>Seca el agua de la parte trasera del castillo para acceder a las alcantarillas.", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>Drena el agua que se encuentra en la parte trasera del castillo y así podrás acceder a las alcantarillas."));
      Rows.Add(new QuestsRow("TID_SideQuest_04_Description", "Clear the high seas of the pirate fleet.", "Débarrasse les hautes mers de sa flotte de pirates.", "Säubere die hohe See von der Piratenflotte.", "Pulisci l’alto mare della flotta dei pirati.", "Despeja los mares de la flota pirata.", "Elimina a todos los piratas que se encuentran en alta mar."));
      Rows.Add(new QuestsRow("TID_SideQuest_05_Description", "<b>New Hero Ability Unlock</b><br><br>Clear the area of stinkweed pods that have washed up and remove that stink!", "<b>Nouvelle Technique de Héros Débloquée</b><br><br>Nettoie la zone des capsules puantes qui se sont échouées et débarrasse-toi de cette odeur !", "<b>Neue Heldenfähigkeiten Freischalten</b><br><br>Säubere das Gebiet von Acker-Hellerkraut-Hülsen, die herangespült worden sind, und werde diesen Gestank los!", "<b>Nuova Abilità dell' Eroe Sbloccata</b><br><br>Pulisci l’area dai baccelli selvatici che sono stati portati a riva e rimuovi quel tanfo!", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>¡Despeja el área de vainas de hierba fétida que ha arrastrado el agua y elimina ese olor!", "<b>Nueva habilidad de Héroe desbloqueada</b><br><br>¡Quita toda la Maleza Apestosa de la zona para eliminar ese terrible olor!"));
      Rows.Add(new QuestsRow("TID_SideQuest_06_Description", "Find and collect the fallen apples for Tree Trunks.", "Trouve et ramasse les pommes tombées pour La Trompe.", "Finde und sammle die heruntergefallenen Äpfel für Rüsseltier auf.", "Trova e raccogli le mele cadute per Melaverde.", "Encuentra y recoge las manzanas caídas para Trompi.", "Recoge las manzanas caídas para Tronquitos."));
      Rows.Add(new QuestsRow("TID_SideQuest_07_Description", "Go fishing for herring to help Prismo's pickling business.", "Pars pêcher le hareng pour aider l’entreprise de saumure de Prismo.", "Fische nach Heringen, um Prismos Geschäft mit Einlegeware zu unterstützen.", "Vai a pesca di aringa per contribuire all’attività di prodotti sottaceto di Prismo.", "Pesca arenques para ayudar a Prismo con su negocio de encurtidos.", "Debes salir a pescar arenque para poder ayudar a Prismo con su negocio de escabeche."));
      Rows.Add(new QuestsRow("TID_SideQuest_08_Description", "Collect up all the missing penguins and take them to the tree house.", "Récupère tous les pingouins manquants et emmène à la cabane dans les arbres.", "Sammle alle vermissten Pinguine ein und bring sie zum Baumhaus.", "Raduna tutti i pinguini mancanti e portali alla casa sull’albero.", "Reúne todos los pingüinos perdidos y llévalos al Fuerte del Árbol.", "Reúne a todos los pingüinos perdidos y llévalos a la Casa del Árbol."));
      Rows.Add(new QuestsRow("TID_SideQuest_09_Description", "Clear the area of washed up debris. This place is a mess!", "Nettoie la zone des débris qui se sont échoués. Cet endroit est un gros bazar !", "Säubere das Gebiet von angespültem Strandgut. Dieser Ort ist das reine Chaos!", "Pulisci l’area dai detriti portati a riva. Questo posto è in completo disordine!", "Limpia el área de restos traídos por las aguas. ¡Este lugar está hecho un desastre!", "Limpia la zona para que no quede ningún deshecho. ¡Este lugar es un desastre!"));
      Rows.Add(new QuestsRow("TID_SideQuest_10_Description", "Follow the Kraken and defeat him. Marceline, ready the cannon!", "Suis le Kraken et bats-le. Marceline, pare le canon !", "Folge dem Kraken und besiege ihn. Marceline, mach die Kanone bereit!", "Segui il Kranken e sconfiggilo. Marceline, prepara il cannone!", "Persigue al Kraken y derrótalo. Marceline, ¡prepara el cañón!", "Sigue al Kraken y véncelo. ¡Marceline, prepara el cañón!"));
      Rows.Add(new QuestsRow("TID_SideQuest_11_Description", "Relight all the small fires on the island to access the tower. ", "Rallume tous les petits feux sur l’île pour accéder à la tour.", "Entzünde alle kleinen Feuer auf der Insel wieder, um Zugang zum Turm zu erhalten.", "Riaccendi tutti i piccoli fuochi sull’isola per accedere alla torre.", "Vuelve a encender las pequeñas hogueras de la isla para acceder a la torre.", "Para poder acceder a la torre deberás volver a encender todos los fuegos de la isla."));
      Rows.Add(new QuestsRow("TID_SideQuest_12_Description", "Clear out all the Vermint pests that have washed up. ", "Nettoie les nuisibles Parasites qui se sont échoués.", "Entsorge alle Varmint-Schädlinge, die herangespült wurden.", "Elimina tutti i parassiti che sono stati portati a riva.", "Elimina todas las plagas que han traído las aguas.", "Elimina a todas las plagas que se encuentran en la orilla."));
      // This last Add places the row for index 88. There are 89 Add calls, and that count must
      // equal the length of rowNames for the final keys and enum values to reach rows.
      Rows.Add(new QuestsRow("TID_SideQuest_13_Description", "The poor Candy folk have been locked up. Defeat the pirates to free the island!", "Le pauvre peuple Bonbon a été enfermé. Bats les pirates pour libérer l’île !", "Das arme Candy-Volk wurde eingesperrt. Besiege die Piraten, um die Insel zu befreien!", "I poveri Dolcibotti sono stati rinchiusi. Sconfiggi i pirati per liberare l’isola!", "Han encerrado a los pobres habitantes de Chuchelandia. ¡Derrota a los piratas para liberar la isla!", "¡Pobre Caramelo gente! ¡Los han encerrado! ¡Para liberar a la isla deberás derrotar a los piratas!"));
    }
    /// <summary>
    /// The first read of Instance touches NestedQuests, which creates the single Quests object and
    /// runs its constructor. Every later read returns that same object.
    /// </summary>
    public static Quests Instance { get { return NestedQuests.instance; } }
    /// <summary>
    /// The empty static constructor keeps the runtime from running the holder's field initializer
    /// early. The table is therefore built on first use of Instance rather than at some earlier
    /// point, and the runtime runs a type initializer at most once.
    /// </summary>
    private class NestedQuests { static NestedQuests() {} 
      /// <summary>
      /// Holds the only instance. It is readonly and assigned in its initializer, so nothing can
      /// replace it afterwards.
      /// </summary>
      internal static readonly Quests instance = new Quests();
    }

   /// <summary>
   /// Converts the key to an index through m_lookUpTable and returns that row typed as
   /// IGoogle2uRow. Nothing here catches a failed lookup. An unknown key makes the dictionary throw
   /// KeyNotFoundException, and a null key throws ArgumentNullException, both passed to the caller.
   /// Call HasRow first, or use GetSafeRow, when the key may be absent.
   /// </summary>
   public IGoogle2uRow GetGenRow (string in_RowString)
   {
      IGoogle2uRow row = null;
      // For example, "TID_Objective_Apples" maps to 39, and Rows[39] is the Apples row, the third
      // objective row added.
      row = Rows[(int)m_lookUpTable[in_RowString]];
      return row;
   }
   /// <summary>
   /// Uses the enum's numeric value directly as the list index, so no dictionary lookup happens.
   /// For members 0 to 88 this returns the row added at that position.
   /// </summary>
   public IGoogle2uRow GetGenRow (rowIds in_RowID)
   {
      IGoogle2uRow row = null;
      try
      {
         // The cast turns, for example, rowIds.TID_SideQuest_01_Title into 24, which selects the
         // first side-quest title row.
         row = Rows[(int)in_RowID];
      }
      catch (KeyNotFoundException e)
      {
         // When a KeyNotFoundException is caught, the ID's name and the exception message go to
         // Unity's error log. The row stays null, and the method returns that null.
         Debug.LogError(in_RowID + " not found: " + e.Message);
      }       
      return row;
   }

   /// <summary>
   /// Follows the same index-by-enum path as GetGenRow(rowIds) but returns the concrete QuestsRow,
   /// so callers need no cast.
   /// </summary>
   public QuestsRow GetRow (rowIds in_RowID)
   {
      QuestsRow row = null;
      try
      {
         // For example, rowIds.TID_Quest_05A_Title has value 5 and returns the sixth row, whose
         // English text is "Reach the Gumball Guardian".
         row = Rows[(int)in_RowID];
      }
      catch (KeyNotFoundException e)
      {
         // Logs in the same way as GetGenRow(rowIds) and leaves the result null.
         Debug.LogError(in_RowID + " not found: " + e.Message);
      }
      return row;
   }
  /// <summary>
  /// The string counterpart of GetRow(rowIds). It takes the same dictionary-then-list path as
  /// GetGenRow(string) and throws the same exceptions on an unknown or null key, but returns a
  /// QuestsRow.
  /// </summary>
  public QuestsRow GetRow (string in_RowString)
   {
       QuestsRow row = null;
      // For example, "TID_Quest_05A_Title" becomes 5 and then Rows[5]. "TID_Quest_24_Title" is not
      // a key, so the dictionary throws KeyNotFoundException here.
      row = Rows[(int)m_lookUpTable[in_RowString]];
      return row;
   }

   /// <summary>
   /// Returns null instead of throwing when a key cannot be found. It tries the key as given, then
   /// with "_PC" appended, then with "_All_Platforms" appended, and takes the first that resolves.
   /// Each failed attempt's exception is caught and discarded, whatever its type.
   /// </summary>
   public QuestsRow GetSafeRow (string in_RowString)
   {
      QuestsRow row = null;
      try
      {
         // For any of the 89 keys this first attempt succeeds, and the suffixed attempts never
         // run.
         row = Rows[(int)m_lookUpTable[in_RowString]];
      }
      catch(Exception) 
      {
         try
         {
            // Reached only when the plain key failed. If the key is null, string concatenation
            // treats null as empty, so this step looks up "_PC" on its own rather than failing on
            // null.
            row = Rows[(int)m_lookUpTable[in_RowString + "_PC"]];
         }
         catch(Exception) 
         {
            try
            {
               // This is the last fallback; if it fails too, the empty catch leaves row null. For
               // "Missing", the keys tried are "Missing", "Missing_PC" and
               // "Missing_All_Platforms". None is among the 89 keys, so the result is null.
               row = Rows[(int)m_lookUpTable[in_RowString + "_All_Platforms"]];
            }
            catch(Exception) 
            {
            }
         }
      }
      // Null here means none of the three candidate keys resolved, and callers must check for it
      // before using the row.
      return row;
   }
   /// <summary>
   /// Tests for a key without fetching its row, so it can guard GetRow(string) and
   /// GetGenRow(string). It checks only the exact string, not the suffixed forms GetSafeRow also
   /// tries. It can therefore return false for a key that GetSafeRow would still resolve.
   /// </summary>
   public bool HasRow (string in_RowString)
   {
       // ContainsKey throws ArgumentNullException for a null key, so a null argument raises an
       // exception here instead of returning false.
       return m_lookUpTable.ContainsKey(in_RowString);
   }
   
}
}
