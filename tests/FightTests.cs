/*
 * Plays out fights between the player and a basic enemy on the timed map: chasing and biting,
 * swing damage with knockback and blood, death into the ragdoll pool with its destroyed event, the
 * stunning third attack, and deaths from falling or touching a hazard. Each test spawns through
 * the level helpers and advances simulated time with the host until a condition holds or the limit
 * passes.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests : LevelTest
{
    [Fact]
    public void EnemyChasesThePlayerBitesItAndSleepsWhenThePlayerDies()
    {
        Timed();
        var enemy = Spawn(8);
        Assert.True(Host.RunUntil(() => enemy.m_Anim.GetBool("Eating"), 10));
        // Eating must begin near the player, within 0.5 of x 1.7.
        Assert.True(enemy.transform.position.x < 1.7f + 0.5f);
        Assert.True(Host.RunUntil(() => playerStats.healtPoint < 98, 3));
        Assert.Equal(97, playerStats.healtPoint, 0);

        // With health at 1 the next bite kills the player. The enemy then shuts its Eye, stops
        // eating and zeroes its direction.
        playerStats.healtPoint = 1;
        Assert.True(Host.RunUntil(() => playerStats.healtPoint == 0, 3));
        Assert.False(enemy.Eye.activeSelf);
        Assert.False(enemy.m_Anim.GetBool("Eating"));
        Assert.Equal(0, enemy.direcionX);
    }

    [Fact]
    public void SwingsDamageKnockBackAndBleedThenTheKillLeavesARagdollInThePullOfDeath()
    {
        Timed();
        var kills = new List<EnemyDestroyedEventData>();
        EventSystem.StartListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, kills.Add);
        var enemy = Spawn(1.6f);
        var body = enemy.gameObject;
        Host.Frame();

        Swing();
        // One swing takes 10 health, leaving 11, gives the enemy positive x velocity and spawns
        // the hit and blood effects.
        Assert.Equal(11, enemy.stat.healtPoint);
        Assert.True(enemy.GetComponent<Rigidbody2D>().velocity.x > 0);
        Assert.NotNull(GameObject.Find("SplashHitWave(Clone)"));
        Assert.NotNull(GameObject.Find("Blood Splash(Clone)"));

        Swing();
        Swing();
        // The third swing kills the enemy. The Enemy component is gone, but its object stays as a
        // ragdoll under PullOfDeath, with the Hip body simulated and the root colliders off.
        Assert.True(enemy == null);
        Assert.Equal("PullOfDeath", body.transform.parent.name);
        Assert.True(body.transform.Find("Hip").GetComponent<Rigidbody2D>().simulated);
        Assert.All(body.GetComponents<Collider2D>(), c => Assert.False(c.enabled));
        // Exactly one destroyed event carries data, and it pays 2 coins. A soul appears under
        // PoolObjects.
        Assert.Equal(2, kills.Single().coins);
        Assert.Equal(0, Battleground.Child);
        Assert.NotNull(GameObject.Find("PoolObjects").transform.Find("Soul(Clone)"));
    }

    [Fact]
    public void OneHitPerSwingAndANewSwingHitsAgain()
    {
        Timed();
        var enemy = Spawn(1.6f);
        // The extra box gives the enemy a second collider in reach, yet health falls by only 10
        // per swing.
        enemy.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
        Host.Frame();
        Swing();
        Assert.Equal(11, enemy.stat.healtPoint);
        Swing();
        Assert.Equal(1, enemy.stat.healtPoint);
    }

    [Fact]
    public void TheStunningThirdAttackStunsAtMostFiveEnemiesWithTheirLabels()
    {
        Timed();
        // Raising the prefab's health to 1000 keeps all six enemies alive through three swings.
        Resources.Load<GameObject>("Enemies/Enemy1").GetComponent<Stats>().healtPoint = 1000;
        var enemies = Enumerable.Range(0, 6).Select(i => Spawn(1.3f + i * 0.05f)).ToList();
        Host.Frame();
        FinishingSystem.enableStunningAttack = true;
        Swing();
        Swing();
        Assert.Empty(FinishingSystem.stunnedEnemies);
        Swing();
        // Six enemies are in reach, but the stunning third attack stuns five, each with a label.
        // After 2 s all are released and the labels removed.
        Assert.Equal(5, enemies.Count(e => e.isStunned));
        Assert.Equal(5, FinishingSystem.GetCountStunned());
        Assert.All(enemies.Where(e => e.isStunned), e => Assert.NotNull(e.transform.Find("Stunned Label(Clone)")));

        Host.Run(2f);
        Assert.DoesNotContain(enemies, e => e.isStunned);
        Assert.Null(enemies[0].transform.Find("Stunned Label(Clone)"));
    }

    [Fact]
    public void FallingIntoTheAbyssOrTouchingLayer19Kills()
    {
        Timed();
        var falling = Spawn(-8);
        // A fall to y -25 and contact with the layer 19 box both kill, and both deaths add to the
        // all-time count.
        falling.transform.position = new Vector3(-8, -25, 0);
        var trapped = Spawn(8);
        var trap = new GameObject("Spikes") { layer = 19 };
        trap.transform.position = new Vector3(8, 0, 0);
        trap.AddComponent<BoxCollider2D>();
        Assert.True(Host.RunUntil(() => falling == null && trapped == null, 3));
        Assert.Equal(2, PullOfDeath.DeathForAllTime);
    }
}
