/*
 * Plays timed levels through to victory and to timeout, and checks what is saved and shown
 * afterwards. It also checks the countdown arithmetic of GameTime2 on its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TimedLevelTests : LevelTest
{
    [Fact]
    public void KillingEveryEnemyCompletesTheMapOpensTheNextAndCreditsTheEarnings()
    {
        Timed(perSpawner: 2);
        new GameObject("Player's hand").AddComponent<Autoplay>();
        // RunUntil is expected to return true once the panel shows, the level is inactive and
        // coins were credited, within its limit of 60.
        Assert.True(Host.RunUntil(() => GameObject.Find("Panel Level Completed") != null && Map.lvlActive == false && ShopManager.coins > 0, 60));
        Assert.Equal(0, NewSpawnerController.AllCurrentEnemies);
        // With two enemies per spawner, four deaths are counted and 8 coins are credited.
        Assert.Equal(4, PullOfDeath.DeathForAllTime);
        Assert.Equal(8, ShopManager.coins);

        Restart();
        Timed();
        Assert.True(SaveController.completedMaps[0]);
        Assert.True(SaveController.accessToMaps[1]);
        Assert.False(SaveController.accessToMaps[2]);
        // Exp earned from the won level is saved and expected between 4 and 12.
        Assert.InRange(UpgradeSystem.exp, 4, 12);
    }

    [Fact]
    public void WhenTimeRunsOutTheMapSaysDefeatThenShowsTimeOver()
    {
        Timed(perSpawner: 1, seconds: 2);
        var timer = GameObject.Find("TimerObject").GetComponent<Text>();
        var gameOver = (GameObject)Object.FindObjectOfType<UI>().Get("panelGameOver");
        // With a 2 s limit, the timer shows zeros at 2.2 s, reads "Defeat" a second later, and
        // only after one more second opens the game over panel.
        Host.Run(2.2f);
        Assert.Equal("00:00:000", timer.text);
        Host.Run(1);
        Assert.Equal("Defeat", timer.text);
        Assert.False(gameOver.activeSelf);
        Host.Run(1);
        Assert.True(gameOver.activeSelf);
        Assert.Equal("TIME OVER", GameObject.Find("Message").GetComponent<TMPro.TextMeshProUGUI>().text);
        Assert.False(SaveController.completedMaps[0]);
    }

    [Fact]
    public void TheCountdownStopsAtExactlyZero()
    {
        var time = new GameTime2 { Minute = 0, Second = 1, Millisecond = 100 };
        // 1.1 s minus 0.6 s leaves 500 ms. The 5 s subtraction after it stops at zero rather than
        // going negative.
        time.DeleteTime(0.6f);
        Assert.Equal("00:00:500", time.FormattedTime());
        time.DeleteTime(5f);
        Assert.Equal((0, 0, 0), (time.Minute, time.Second, time.Millisecond));
        // 61.25 s is split into 1 minute, 1 second and 250 ms.
        time.AddTime(61.25f);
        Assert.Equal("01:01:250", time.FormattedTime());
    }
}
