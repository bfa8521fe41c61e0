/*
 * Drives the menu's upgrade screen through per-property rows, checking how learning points move
 * between the pool and each row and how the Add and Sub buttons follow that balance. It also
 * checks that saved values reach both a reloaded menu and the player in a level. Rows and their
 * buttons are found by the property's enum name, so each row object must carry that name.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpgradeTests : LevelTest
{
    static UpgradableProperty Row(Property p) => GameObject.Find(p.ToString()).GetComponent<UpgradableProperty>();
    static Button Button(Property p, string name) => GameObject.Find(p.ToString()).transform.Find(name).GetComponent<Button>();

    void Menu() => Load("Menu", Level.Menu);

    [Fact]
    public void PointsAreSpentAndTakenBackRowByRowSurviveARestartAndTheLevelsPlayerGetsTheStats()
    {
        // Setting experience before the menu loads yields level 3 with 2 points to spend.
        UpgradeSystem.exp = 250;
        Menu();
        var system = Object.FindObjectOfType<UpgradeSystem>();
        Assert.Equal((3, 2), (UpgradeSystem.level, system.learningPoints));
        Row(Property.HealthPoint).Add();
        Row(Property.HealthPoint).Add();
        Assert.Equal(0, system.learningPoints);
        Assert.Equal("120", GameObject.Find("HealthPoint").transform.Find("Amount").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.All(System.Enum.GetValues<Property>(), p => Assert.False(Button(p, "Add").interactable));
        Assert.True(Button(Property.HealthPoint, "Sub").interactable);
        Assert.False(Button(Property.Armor, "Sub").interactable);
        Row(Property.Armor).Add();
        // With no points left, Add itself refuses, so armor stays at its base of 1.
        Assert.Equal(1, system.GetValueProperty(Property.Armor));

        Row(Property.HealthPoint).Sub();
        Assert.Equal(1, system.learningPoints);
        Assert.All(System.Enum.GetValues<Property>(), p => Assert.True(Button(p, "Add").interactable));
        Row(Property.Armor).Add();
        Row(Property.HealthPoint).Sub();
        // Two Adds show 120 and two Subs return to 100, so each HealthPoint step is 10. At that
        // base Sub is disabled.
        Assert.False(Button(Property.HealthPoint, "Sub").interactable);
        SaveController.SaveData();

        Restart();
        Menu();
        Assert.Equal(1, Object.FindObjectOfType<UpgradeSystem>().learningPoints);
        Assert.Equal(100, Object.FindObjectOfType<UpgradeSystem>().GetValueProperty(Property.HealthPoint));
        Assert.Equal(1.1f, Object.FindObjectOfType<UpgradeSystem>().GetValueProperty(Property.Armor), 3);

        Restart();
        Timed();
        Assert.Equal(100, playerStats.healtPoint);
        Assert.Equal(1.1f, playerStats.armor, 3);
    }
}
