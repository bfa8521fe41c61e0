/*
 * Plays the first timed map with Autoplay steering, frame by frame, and prints bites, kills,
 * spawns, hits, stuns and the timer as it goes. Game events set the end message that stops the
 * loop. The host is then reset and the same scene is built without Autoplay, to show what the new
 * run reads from the saved state. The exit code reports whether the level was completed and saved.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The start: plays the first timed map from its scene, frame by frame, printing what happens, then starts
/// the program again in-process to show what the new run finds saved.
/// </summary>
public static class Program
{
    static void Say(string line) => Console.WriteLine($"[{Time.time,6:F1}s] {line}");

    public static int Main()
    {
        var equipment = Level.Equipment(Level.Scythe());
        Level.RegisterPrefabs();
        // Autoplay goes on its own object after the level's objects are built.
        SceneManager.Register("map1", () => { Level.Timed(1, 1, 90, 4, equipment); new GameObject("Player's hand").AddComponent<Autoplay>(); });
        SceneManager.Build("map1");
        Console.WriteLine($"Saved at start: map 1 completed = {SaveController.completedMaps[0]}, map 2 open = {SaveController.accessToMaps[1]}, coins = {ShopManager.coins}");

        string end = null;
        var player = UnityEngine.Object.FindObjectOfType<Player>();
        var playerStats = player.GetComponent<Stats>();
        EventSystem.StartListening<float>(EventKey.DamageOnPlayer, d => Say($"bite for {d}: player health {playerStats.healtPoint:F1}"));
        EventSystem.StartListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, e => Say($"kill: +{e.exp} exp, +{e.coins} coins ({PullOfDeath.DeathForAllTime} dead)"));
        EventSystem.StartListening(EventKey.LevelCompleted, () => end = "LEVEL COMPLETED");
        EventSystem.StartListening<string>(EventKey.GameOver, m => end = m);

        var health = new Dictionary<Enemy, float>();
        var stunned = new HashSet<Enemy>();
        int onArena = 0, lastClock = -1;
        // The 200-second cap stops the loop if neither LevelCompleted nor GameOver arrives.
        while (end == null && Time.time < 200)
        {
            Host.Frame();
            // Only a rise in the arena's count is printed; deaths only lower onArena.
            if (Battleground.Child > onArena) Say($"spawned: {Battleground.Child} on the arena, {NewSpawnerController.AllCurrentEnemies} to come");
            onArena = Battleground.Child;
            foreach (var enemy in UnityEngine.Object.FindObjectsOfType<Enemy>())
            {
                // A hit is reported only for an enemy already seen in an earlier frame whose
                // health has dropped since then, and only while StartHp is above zero.
                if (enemy.StartHp > 0 && health.TryGetValue(enemy, out float before) && enemy.stat.healtPoint < before)
                    Say($"hit {enemy.name}: health {before:F1} -> {enemy.stat.healtPoint:F1}");
                health[enemy] = enemy.stat.healtPoint;
                if (enemy.isStunned && stunned.Add(enemy)) Say($"{enemy.name} stunned");
            }
            // The integer division changes every 10 seconds: at 9.9 s it gives 0 and at 10.0 s it
            // gives 1, so the timer is printed once per 10-second span.
            if ((int)Time.time / 10 != lastClock) { lastClock = (int)Time.time / 10; Say("timer " + GameObject.Find("TimerObject").GetComponent<UnityEngine.UI.Text>().text); }
        }
        Host.Run(2);
        Say($"END: {end}; map 1 completed = {SaveController.completedMaps[0]}, map 2 open = {SaveController.accessToMaps[1]}, coins = {ShopManager.coins}, exp = {UpgradeSystem.exp}");

        Host.Reset();
        Level.RegisterPrefabs();
        // The second run rebuilds the same map without Autoplay, after prefabs are registered
        // again following Host.Reset.
        SceneManager.Register("map1", () => Level.Timed(1, 1, 90, 4, equipment));
        SceneManager.Build("map1");
        Console.WriteLine($"Next run finds: map 1 completed = {SaveController.completedMaps[0]}, map 2 open = {SaveController.accessToMaps[1]}, coins = {ShopManager.coins}");
        // The exit code is 0 only when the level was completed and, in the new run, map 1 reads as
        // completed and map 2 as open.
        return end == "LEVEL COMPLETED" && SaveController.completedMaps[0] && SaveController.accessToMaps[1] ? 0 : 1;
    }
}
