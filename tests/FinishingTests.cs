/*
 * Covers rage and finishing moves. Kills fill the rage bar to a cap of 3, which turns on the
 * stunning attack. The third swing then stuns, and the next swing starts a finisher whose animator
 * pair is picked by enemy type. EndFinishing puts camera, HUD, time, animator and rage back.
 * Finishers must be installed on the player's FinishingSystem before the fight, because the pair
 * lookup reads that list.
 */
using System.Collections.Generic;
using Cinemachine;
using UnityEngine;
using Xunit;

public class FinishingTests : LevelTest
{
    /// <summary>
    /// Names both controllers after the label so the test can tell which pair was applied. 2.5 is
    /// the distance the player is expected to stand from the enemy.
    /// </summary>
    static FinishingSystem.AnimatorsPair Pair(string name, params Wrag[] types) => new FinishingSystem.AnimatorsPair
    {
        playerAnimator = new RuntimeAnimatorController { name = name + " player" },
        enemyAnimator = new RuntimeAnimatorController { name = name + " enemy" },
        distanceToEnemy = 2.5f,
        enemyTypes = types
    };

    void Finishers(params (string name, FinishingSystem.AnimatorsPair pair)[] entries)
    {
        var list = new List<FinishingSystem.FinishingAnimators>();
        foreach (var (name, pair) in entries)
            list.Add(new FinishingSystem.FinishingAnimators { name = name, pairsAnimators = new List<FinishingSystem.AnimatorsPair> { pair } });
        // Each entry becomes a named group with one pair, and the list replaces the player's
        // finishers.
        player.GetComponent<FinishingSystem>().Set("finishingAnimators", list);
    }

    [Fact]
    public void KillsFillTheRageThenTheThirdAttackStunsAndTheColdWeaponFinishesUntilEndFinishingPutsAllBack()
    {
        Timed();
        Finishers(("GENERIC", Pair("Cut", Wrag.Enemy1)));
        Resources.Load<GameObject>("Enemies/Enemy1").GetComponent<Stats>().healtPoint = 1000;
        var enemy = Spawn(1.6f);
        var other = Spawn(-10);
        var glow = GameObject.Find("Ragebar").transform.Find("Glow").gameObject;
        var fill = GameObject.Find("Rage Fill").GetComponent<RectTransform>();
        Host.Frame();
        // The empty bar's fill is -184 wide, and the full bar's fill is 0.
        Assert.Equal(-184, fill.sizeDelta.x, 2);

        // Each Kill raises both death events. Two kills are not enough, while four reach the cap
        // of 3 and light the glow.
        Kill(2);
        Assert.False(FinishingSystem.enableStunningAttack);
        Assert.False(glow.activeSelf);
        Kill(2);
        Assert.Equal(3, FinishingSystem.ragePoint);
        Assert.True(FinishingSystem.enableStunningAttack);
        Assert.True(glow.activeSelf);
        Assert.Equal(0, fill.sizeDelta.x, 2);

        Swing();
        Swing();
        Assert.False(enemy.isStunned);
        Swing();
        Assert.True(enemy.isStunned);
        // A swing on the stunned enemy starts the finisher: epic mode on, other enemies asleep,
        // and time at 0.8. The HUD is hidden, the near camera has priority 15, the player stands
        // 2.5 left of the enemy facing it, and the Cut pair is on both animators.
        Swing();
        Host.Frame();
        Assert.True(FinishingSystem.globalEpic);
        Assert.False(other.Eye.activeSelf);
        Assert.Equal(0.8f, Time.timeScale, 3);
        Assert.Null(GameObject.Find("HUD"));
        Assert.Equal(15, GameObject.Find("CM vcam2 Near Cinematic").GetComponent<CinemachineVirtualCameraBase>().m_Priority);
        Assert.Equal(Camera.main.transform.position, GameObject.Find("Finishing Render").transform.position);
        Assert.Equal(enemy.transform.position.x - 2.5f, player.transform.position.x, 3);
        Assert.True(player.IsRightFace());
        Assert.False(enemy.IsRightFace());
        Assert.Equal("Cut player", player.GetComponent<Animator>().runtimeAnimatorController.name);
        Assert.Equal("Cut enemy", enemy.m_Anim.runtimeAnimatorController.name);

        var body = enemy.gameObject;
        // After the ragdoll death and EndFinishing, the player's override controller is back, rage
        // is 0 and the stunning attack and glow are off.
        enemy.DestroyFromFinishing(DirectionRagdoll.Right);
        player.GetComponent<FinishingSystem>().EndFinishing();
        Host.Frame();
        Assert.True(enemy == null);
        Assert.Equal("PullOfDeath", body.transform.parent.name);
        Assert.False(FinishingSystem.globalEpic);
        Assert.Equal(1, Time.timeScale);
        Assert.NotNull(GameObject.Find("HUD"));
        Assert.Null(GameObject.Find("Finishing Render"));
        Assert.Same(player.animatorOverrideController, player.GetComponent<Animator>().runtimeAnimatorController);
        Assert.True(other.Eye.activeSelf);
        Assert.Equal(0, FinishingSystem.ragePoint);
        Assert.False(player.currentWeapon.stunningAttack);
        Assert.False(glow.activeSelf);
    }

    [Fact]
    public void RageStopsAtItsCapUntilEndFinishingEmptiesIt()
    {
        Timed();
        // Five kills still leave 3 points. After EndFinishing one kill gives 1, which does not
        // enable the stunning attack.
        Kill(5);
        Assert.Equal(3, FinishingSystem.ragePoint);
        player.GetComponent<FinishingSystem>().EndFinishing();
        Kill();
        Assert.Equal(1, FinishingSystem.ragePoint);
        Assert.False(FinishingSystem.enableStunningAttack);
    }

    [Fact]
    public void TheAnimatorPairIsChosenByEnemyTypeFromGenericAndThePlayersAnimatorEntries()
    {
        Timed();
        // Load equips the scythe. Enemy1 therefore gets the Scythe pair even though Axe also lists
        // it, and Enemy2 falls back to GENERIC. The minion, listed only under Axe, gets no player
        // animator.
        Finishers(("GENERIC", Pair("Generic", Wrag.Enemy2)), ("Scythe", Pair("Scythe", Wrag.Enemy1)), ("Axe", Pair("Axe", Wrag.Enemy1, Wrag.Minion)));
        var enemy1 = Spawn(5);
        var enemy2 = Spawn(6, Level.Enemy<EnemySimple>("Enemy2"));
        var minion = Spawn(7, Level.Enemy<Boss1Minion>("Minion"));
        Assert.Equal("Scythe player", FinishingSystem.GetAnimators(enemy1).playerAnimator.name);
        Assert.Equal("Generic player", FinishingSystem.GetAnimators(enemy2).playerAnimator.name);
        Assert.Null(FinishingSystem.GetAnimators(minion).playerAnimator);

        // Finishing an enemy that has no pair does not start epic mode, keeps the HUD and empties
        // the stunned list.
        FinishingSystem.AddStunned(minion);
        FinishingSystem.FinishHim(minion);
        Assert.False(FinishingSystem.globalEpic);
        Assert.Empty(FinishingSystem.stunnedEnemies);
        Assert.NotNull(GameObject.Find("HUD"));
    }
}
