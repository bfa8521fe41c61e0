/*
 * Drives the endless map through its spawner. Each test saves a starting wave in PlayerPrefs,
 * registers the extra enemy prefabs, loads the endless scene with a list of wave entries, then
 * steps simulated time and checks the spawner's counters, the arena and the saved progress.
 * Endless must run before any assertion, because it both stores the wave and returns the scene's
 * controller.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class EndlessTests : LevelTest
{
    /// <summary>
    /// Builds a queue entry that holds a single enemy type and its power value.
    /// </summary>
    static InfinitySpawnerController.Queue Wave(float power, Wrag type) =>
        new InfinitySpawnerController.Queue { the_power_of_the_enemy = power, enemyTypes = new[] { type } };

    InfinitySpawnerController Endless(int savedWave, params InfinitySpawnerController.Queue[] waves)
    {
        // The wave is saved before Load so that the spawner can read it when the scene builds.
        PlayerPrefs.SetInt("CurrentWave", savedWave);
        Resources.Register("Enemies/" + Wrag.Enemy2, Level.Enemy<EnemySimple>("Enemy2"));
        Resources.Register("Enemies/" + Wrag.Dic, Level.Enemy<EnemyDic>("Dic"));
        Load("Map Endless", e => Level.Endless(e, waves));
        return Object.FindObjectOfType<InfinitySpawnerController>();
    }

    [Fact]
    public void WavesComeBiggerAndStrongerAreSavedBringAnAdEveryTenthAndTheRunEndsFromThePausePanel()
    {
        // The passed-wave counter starts at 8, so the second finished wave is the tenth. That is
        // where the single ad and the reset of the counter to 0 are checked.
        InfinitySpawnerController.countPassedWave = 8;
        var controller = Endless(1, Wave(1, Wrag.Enemy1));
        Map.bonus_exp = 9;
        new GameObject("Player's hand").AddComponent<Autoplay>();
        Assert.True(Host.RunUntil(() => Battleground.Child > 0, 3));
        Assert.Equal("WAVE 1", GameObject.Find("Next Wave").GetComponent<Text>().text);
        // Wave 1 expects 3 enemies and wave 2 expects 4, one more per wave, and the second wave's
        // enemy must also have more health.
        Assert.Equal(3, controller.Get("AllEnemies"));
        Host.Frame();
        float firstHealth = Battleground.instance.GetComponentInChildren<Enemy>().stat.healtPoint;

        // Finishing wave 1 saves 2 as the current wave but shows no ad yet, since the counter has
        // only reached 9.
        Assert.True(Host.RunUntil(() => InfinitySpawnerController.currentWave == 2, 30));
        Assert.Equal(2, PlayerPrefs.GetInt("CurrentWave"));
        Assert.Empty(Advertisement.shown);
        Assert.True(Host.RunUntil(() => Battleground.Child > 0, 3));
        Assert.Equal(4, controller.Get("AllEnemies"));
        Host.Frame();
        Assert.True(Battleground.instance.GetComponentInChildren<Enemy>().stat.healtPoint > firstHealth);

        Assert.True(Host.RunUntil(() => InfinitySpawnerController.currentWave == 3, 40));
        Assert.Single(Advertisement.shown);
        Assert.Equal(0, InfinitySpawnerController.countPassedWave);

        var ui = Object.FindObjectOfType<UI>();
        ui.OnPause();
        Host.Run(0.3f);
        ((GameObject)ui.Get("panelPause")).GetComponent<PanelPause>().EndEndless();
        Assert.True(((GameObject)ui.Get("panelEndlessLevelOver")).activeSelf);
        Assert.Equal(6, ShopManager.fearters);
        Assert.Equal(2 * PullOfDeath.DeathForAllTime, ShopManager.coins);
        Assert.Equal(Map.expOnMap, UpgradeSystem.exp);
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void TheWaveTakesItsEntryRoundTheQueueItsSizeAndPowerGrowAndTheArenaKeepsItsCap()
    {
        // With three entries, saved wave 5 expects entry index 1 and saved wave 6 expects index 2.
        // This fits (wave − 1) mod 3, for example (5 − 1) mod 3 = 1, so wave 5 takes the Enemy2
        // entry.
        var controller = Endless(5, Wave(1, Wrag.Enemy1), Wave(2, Wrag.Enemy2), Wave(3, Wrag.Dic));
        Host.Run(4);
        Assert.Equal(1, controller.Get("waveIndex"));
        // At wave 5 the wave counts 7 enemies but the arena holds only 3 at once, all of them
        // Enemy2, and global power is expected to be 2.4.
        Assert.Equal(7, controller.Get("AllEnemies"));
        Assert.Equal(2.4f, Battleground.globalPower, 3);
        Assert.Equal(3, Battleground.Child);
        Assert.All(Battleground.instance.GetComponentsInChildren<Enemy>(), e => Assert.StartsWith("Enemy2", e.name));

        Restart();
        controller = Endless(6, Wave(1, Wrag.Enemy1), Wave(2, Wrag.Enemy2), Wave(3, Wrag.Dic));
        Host.Run(2);
        Assert.Equal(2, controller.Get("waveIndex"));
    }

    [Fact]
    public void TheDicDoublesItsHealthForEachHundredWavesPastTheFirstHundred()
    {
        Endless(250, Wave(1, Wrag.Dic));
        Assert.True(Host.RunUntil(() => Battleground.Child > 0, 3));
        Host.Frame();
        var dic = Battleground.instance.GetComponentInChildren<EnemyDic>();
        // The expected health is written as the product 30 × 11 × 0.7 × 4 at saved wave 250.
        Assert.Equal(30 * 11 * 0.7f * 4, dic.stat.healtPoint, 1);
    }
}
