using System.Collections.Generic;
using UnityEngine;
using Items;

/// <summary>
/// Map progress is held in static arrays. Other values are kept under individual PlayerPrefs keys.
/// </summary>
public class SaveController : MonoBehaviour {
    public static bool[] accessToMaps;//true - если открыта, false - если ещё закрыта
    public static bool[] completedMaps;//true - если пройдена, false - если ещё не пройдена
    public static int[] indexesMapsWithBoss;//Индексы сцен с боссом (Уже привязанные к индексам в массиве accessToMaps, т.е. враховано то что индекс в массиве на 1 меньше чем на такой же сцене)

    public void Awake() {
        string data = Resources.Load("GameData").ToString();
        // GameData must start with "Count Maps = " followed by two characters, e.g. "Count Maps =
        // 20" gives 20.
        int countMaps = int.Parse(data.Substring("Count Maps = ".Length, 2));
        int bossIndex = data.IndexOf("BOSS");
        string[] splitForIndex = new string[0];
        // "BOSS = 8,16" lists one-based scene numbers, which are stored as {7, 15}.
        if (bossIndex > 0) {
            string bossString = data.Substring(bossIndex + "BOSS = ".Length);
            splitForIndex = bossString.Trim().Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
        }
        indexesMapsWithBoss = new int[splitForIndex.Length];
        for (int i = 0; i < splitForIndex.Length; i++) {
            indexesMapsWithBoss[i] = int.Parse(splitForIndex[i]) - 1;
        }

        accessToMaps = new bool[countMaps];
        // The first map is always open.
        accessToMaps[0] = true;//Первая карта всегда открыта
        completedMaps = new bool[countMaps];
    }

    public static void LoadData() { //Функция для загрузки данных о доступе к сценам и их окончанию
        // With no saved "maps" key, the arrays stay as Awake built them.
        if (!PlayerPrefs.HasKey("maps")) { //Если "пустой" файл - то ничего не делаем (Если будет New GameData то начнётся новая игра)
            return;
        }
        //Итд это массивы bool - Пройдено ли, и открыто ли 
        string data = PlayerPrefs.GetString("maps");
        string dataCompleted = PlayerPrefs.GetString("completed");

        if (data.Length == 0) {
            return;
        }


        // Entries look like "True;False;…". bool.Parse ignores case.
        string[] codeMaps = data.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        string[] codeCompletedMaps = dataCompleted.Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);

        // Arrays are sized from the saved data only when Awake has not created them.
        if (accessToMaps == null) accessToMaps = new bool[codeMaps.Length];
        if (completedMaps == null) completedMaps = new bool[codeMaps.Length];

        // "completed" must hold at least as many entries as "maps".
        for (int i = 0; i < codeMaps.Length; i++) {
            accessToMaps[i] = bool.Parse(codeMaps[i]);
            completedMaps[i] = bool.Parse(codeCompletedMaps[i]);
        }

        // Completing map index 7 opens 8, and completing 15 opens 16. This needs at least 17 maps.
        if (completedMaps[7]) accessToMaps[8] = true;
        if (completedMaps[15]) accessToMaps[16] = true;

        if (PlayerPrefs.HasKey("exp")) UpgradeSystem.exp = PlayerPrefs.GetInt("exp");
    }

    public static void SaveData() { //Функция для сохранения 
        string data = string.Empty;
        string dataCompleted = string.Empty;
        print(accessToMaps.Length + " Ёбфнирот----");
        // Two maps, the first open and not completed, give "True;False;" and "False;False;".
        for (int i = 0; i < accessToMaps.Length; i++) {//Всё сохраняется очень тупо, составляя строку из true и false  ("true;false;false;false;...")
            data += string.Format("{0};", accessToMaps[i]);
            dataCompleted += string.Format("{0};", completedMaps[i]);
        }
        PlayerPrefs.SetString("completed", dataCompleted);
        PlayerPrefs.SetString("maps", data);
        PlayerPrefs.SetInt("exp", UpgradeSystem.exp);
        PlayerPrefs.Save();

    }

    public static void SaveCoins(int coins) {
        PlayerPrefs.SetInt("coins", coins);
        PlayerPrefs.Save();
        ShopManager.UpdateCoins();
    }

    public static int LoadCoins() {
        if (!PlayerPrefs.HasKey("coins")) {
            return 0;
        }
        return PlayerPrefs.GetInt("coins");
    }
    public static void SaveFearters(int fearters) {
        PlayerPrefs.SetInt("fearters", fearters);
        PlayerPrefs.Save();
        ShopManager.UpdateCoins();
    }

    public static int LoadFearters() {
        if (!PlayerPrefs.HasKey("fearters")) {
            return 0;
        }
        return PlayerPrefs.GetInt("fearters");
    }

    public static void SaveHP(float hp) {
        // HP is stored truncated to an int: 57.9 becomes 57.
        PlayerPrefs.SetInt("hp", (int) hp);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// A missing key falls back to the Stats on the scene's Player, so a Player must exist.
    /// </summary>
    public static void LoadHP(out float hp) {
        //Без инициализации это потому что мы выполняем LoadData в день установки звездюлей, а реально статы платсера в функции AddStats в классе Player
        if (!PlayerPrefs.HasKey("hp")) {
            hp = FindObjectOfType<Player>().GetComponent<Stats>().healtPoint;
            return;
        }
        hp = PlayerPrefs.GetInt("hp");
    }

    public static void SaveHealthRegen(float regenValue) {
        PlayerPrefs.SetFloat("hr", regenValue);
        PlayerPrefs.Save();
    }

    public static void LoadHealthRegen(out float regenValue) {
        //Без инициализации это потому что мы выполняем LoadData в день установки звездюлей, а реально статы платсера в функции AddStats в классе Player
        if (!PlayerPrefs.HasKey("hr")) {
            regenValue = FindObjectOfType<Player>().GetComponent<Stats>().healthRegen;
            return;
        }
        regenValue = PlayerPrefs.GetFloat("hr");
    }

    public static void SaveArmor(float armor) {
        PlayerPrefs.SetFloat("armor", armor);
        PlayerPrefs.Save();
    }

    public static void LoadArmor(out float armor) {
        //Без инициализации это потому что мы выполняем LoadData в день установки звездюлей, а реально статы платсера в функции AddStats в классе Player
        if (!PlayerPrefs.HasKey("armor")) {
            armor = FindObjectOfType<Player>().GetComponent<Stats>().armor;
            return;
        }
        armor = PlayerPrefs.GetFloat("armor");
    }

    public static void SaveDamageFactor(float damageFactor) {
        PlayerPrefs.SetFloat("damageFactor", damageFactor);
        PlayerPrefs.Save();
    }

    public static void LoadDamageFactor(out float damageFactor) {
        //Без инициализации это потому что мы выполняем LoadData в день установки звездюлей, а реально статы платсера в функции AddStats в классе Player
        if (!PlayerPrefs.HasKey("damageFactor")) {
            damageFactor = FindObjectOfType<Player>().GetComponent<Stats>().damageFactor;
            return;
        }
        damageFactor = PlayerPrefs.GetFloat("damageFactor");
    }

    public static void SaveEquipment(EquipmentPreset ep) {
        // Saved under the preset's own name as "weapon;spell1;spell2;", with "null" for an empty
        // spell slot. The weapon must be set.
        string data = string.Format("{0};{1};{2};", ep.weapon.name, ep.spell_1 ? ep.spell_1.name : "null", ep.spell_2 ? ep.spell_2.name : "null");
        PlayerPrefs.SetString(ep.name, data);
        PlayerPrefs.Save();

        print("ебать я сохранил");
    }

    public static void LoadEquipment(EquipmentPreset ep, System.Collections.Generic.List<Item> items) {
        //Не инициализируем всё потому что может быть пустое сохранение и пресет будет пустым
        if (!PlayerPrefs.HasKey(ep.name)) {
            return;
        }
        string[] items_names = PlayerPrefs.GetString(ep.name).Split(new char[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries);
        //Может быть проблемой: есть шанс будет просто лапша если будет много предметов в игре. (Бенчмарки не проверял, мб норм. Можно заменить на вероятностные структуры ссылка: https://ru.m.wikipedia.org/wiki/%D0%92%D0%B5%D1%80%D0%BE%D1%8F%D1%82%D0%BD%D0%BE%D1%81%D1%82%D0%BD%D0%B0%D1%8F_%D1%81%D1%82%D1%80%D1%83%D0%BA%D1%82%D1%83%D1%80%D0%B0_%D0%B4%D0%B0%D0%BD%D0%BD%D1%8B%D1%85)
        foreach (Item item in items) {
            // Matching is by name. Because of the else-if chain, a name matching the weapon is
            // never taken as a spell.
            if (item.name == items_names[0]) {
                ep.weapon = (Items.Weapon)item;
            }
            else if (item.name == items_names[1]) {
                // A "null" entry matches only an item named "null". Otherwise the slot is left
                // unchanged.
                ep.spell_1 = items_names[1] == "null" ? null : (Items.Spell)item;
            }
            else if (item.name == items_names[2]) {
                ep.spell_2 = items_names[2] == "null" ? null : (Items.Spell)item;
            }
        }
    }

    public static void SaveVolume(float value) {
        PlayerPrefs.SetFloat("volume", value);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Volume defaults to 1 when it has never been saved.
    /// </summary>
    public static float LoadVolume() {
        if (PlayerPrefs.HasKey("volume")) {
            return (PlayerPrefs.GetFloat("volume"));
        }
        return 1;
    }

    public static void SaveTime(int value) {
        PlayerPrefs.SetInt("timeInGame", value);
        PlayerPrefs.Save();
    }

    public static int LoadTime() {
        if (PlayerPrefs.HasKey("timeInGame")) {
            return (PlayerPrefs.GetInt("timeInGame"));
        }
        // Time defaults to 0 when it has never been saved.
        return 0;
    }
}
