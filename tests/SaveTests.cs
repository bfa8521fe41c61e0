/*
 * Checks that the SaveController keeps its values in PlayerPrefs across a program start. Each test
 * builds a controller and writes through its static Save methods or through item methods. Restart
 * then resets the static fields and the host objects but keeps the saves file, so the Load methods
 * and LoadData can only return what that file holds. The last test reads the raw stored strings
 * and the defaults that apply when nothing was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SaveTests : SceneTest
{
    /// <summary>
    /// Builds the controller inside Host.Build; it has to be built again after every Restart
    /// because Restart resets the host.
    /// </summary>
    static void Saves() => Host.Build(() => new GameObject("SaveController").AddComponent<SaveController>());

    [Fact]
    public void EverySavedValueIsReadBackWhenTheProgramStartsAgain()
    {
        Saves();
        SaveController.completedMaps[2] = true;
        SaveController.accessToMaps[3] = true;
        UpgradeSystem.exp = 120;
        // SaveData writes the map flags and UpgradeSystem.exp together; coins, fearters, stats,
        // volume and time each need their own Save call below.
        SaveController.SaveData();
        SaveController.SaveCoins(40);
        SaveController.SaveFearters(7);
        // 57.9 is read back as 57 at the checks below, so HP loses its fraction when stored or
        // loaded.
        SaveController.SaveHP(57.9f);
        SaveController.SaveHealthRegen(0.5f);
        SaveController.SaveArmor(2.5f);
        SaveController.SaveDamageFactor(1.25f);
        SaveController.SaveVolume(0.3f);
        SaveController.SaveTime(15);
        var equipment = Level.Equipment(Level.Scythe());
        equipment.spell_2 = Host.Asset<Items.Spell>("Fireball");
        // The equipment string holds only item names, so it is saved before the weapon and spell
        // change; their progress is stored under their own keys by AddExp and SaveData.
        SaveController.SaveEquipment(equipment);
        equipment.weapon.unlocked = true;
        // 12.5 exp leaves the scythe at level 2 with 2.5 exp and evolution level 1, the values
        // asserted after the restart.
        equipment.weapon.AddExp(12.5f, w => { });
        equipment.spell_2.unlocked = true;
        equipment.spell_2.SaveData();

        // Everything set above is wiped here except the PlayerPrefs file, which the next Saves and
        // LoadData read.
        Restart();
        Saves();
        SaveController.LoadData();
        Assert.True(SaveController.completedMaps[2]);
        Assert.True(SaveController.accessToMaps[3]);
        Assert.Equal(120, UpgradeSystem.exp);
        // LoadData also fills the shop's static coins and fearters, not only the controller's own
        // arrays.
        Assert.Equal((40, 7), (ShopManager.coins, ShopManager.fearters));
        SaveController.LoadHP(out float hp);
        SaveController.LoadHealthRegen(out float regen);
        SaveController.LoadArmor(out float armor);
        SaveController.LoadDamageFactor(out float factor);
        Assert.Equal((57f, 0.5f, 2.5f, 1.25f), (hp, regen, armor, factor));
        Assert.Equal(0.3f, SaveController.LoadVolume());
        Assert.Equal(15, SaveController.LoadTime());

        // Item assets fetched after the restart already carry the unlocked flag and progress
        // written before it.
        var scythe = Host.Asset<Items.Weapon>("Scythe");
        var fireball = Host.Asset<Items.Spell>("Fireball");
        Assert.True(scythe.unlocked && fireball.unlocked);
        Assert.Equal((2, 2.5f, 1), (scythe.currentLvl, scythe.exp, scythe.evolutionLvl));
        var loaded = Host.Asset<EquipmentPreset>("Equipment");
        // LoadEquipment matches saved names against this list regardless of its order, and a saved
        // "null" leaves spell_1 empty.
        SaveController.LoadEquipment(loaded, new List<Item> { fireball, scythe });
        Assert.Same(scythe, loaded.weapon);
        Assert.Null(loaded.spell_1);
        Assert.Same(fireball, loaded.spell_2);
    }

    [Fact]
    public void GameDataGivesTheMapsAndBossMapsAndCompletingIndexes7And15OpensTheMapsAfterThem()
    {
        Saves();
        // The defaults are 24 maps with bosses at 7, 15 and 23, and only map 0 open.
        Assert.Equal(24, SaveController.accessToMaps.Length);
        Assert.Equal(new[] { 7, 15, 23 }, SaveController.indexesMapsWithBoss);
        Assert.True(SaveController.accessToMaps[0]);
        Assert.False(SaveController.accessToMaps[1]);
        SaveController.completedMaps[7] = SaveController.completedMaps[15] = true;
        SaveController.SaveData();
        // Both arrays are stored as their bool values joined by ';', so index 7 is the eighth
        // entry of "completed".
        Assert.StartsWith("True;False;False;", PlayerPrefs.GetString("maps"));
        Assert.StartsWith("False;False;False;False;False;False;False;True;False;", PlayerPrefs.GetString("completed"));

        Restart();
        Saves();
        SaveController.LoadData();
        // On load, a completed boss map opens the map right after it: 7 opens 8 and 15 opens 16,
        // while 9 stays locked.
        Assert.True(SaveController.accessToMaps[8]);
        Assert.True(SaveController.accessToMaps[16]);
        Assert.False(SaveController.accessToMaps[9]);
    }

    [Fact]
    public void TheSavedStringsOfEquipmentWeaponsAndItemsAndTheDefaults()
    {
        // With nothing saved, coins, fearters and time read 0 and volume reads 1.
        Assert.Equal((0, 0, 1f, 0), (SaveController.LoadCoins(), SaveController.LoadFearters(), SaveController.LoadVolume(), SaveController.LoadTime()));
        var equipment = Level.Equipment(Level.Scythe());
        equipment.spell_2 = Host.Asset<Items.Spell>("Fireball");
        SaveController.SaveEquipment(equipment);
        // Slots are stored as weapon;spell_1;spell_2 with a trailing ';' and "null" for an empty
        // slot.
        Assert.Equal("Scythe;null;Fireball;", PlayerPrefs.GetString("Equipment"));
        equipment.weapon.unlocked = true;
        equipment.weapon.AddExp(12, w => { });
        // AddExp saves the weapon at once as unlocked;currentLvl;exp;evolutionLvl, here 12 exp
        // giving level 2 with 2 exp left.
        Assert.Equal("True;2;2;1", PlayerPrefs.GetString("Scythe"));
        equipment.spell_2.Reset();
        // Resetting a spell stores only its unlocked flag, now False.
        Assert.Equal("False", PlayerPrefs.GetString("Fireball"));
    }
}
