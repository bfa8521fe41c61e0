/*
 * Drives the boss enemies through whole fights in a timed test level and checks what the player
 * sees and gets. BossPrefab builds a boss prefab with fixed attack distances, vision, speed and
 * ground mask, and tests add parts such as shield, horns or fist to it before spawning.
 * GiveFinisherFor must run before the finishing hit, because it replaces the player's finisher
 * list. Each fact starts with Timed() and then advances simulated time with Host frames and runs.
 */
using System.Collections.Generic;
using System.Linq;
using Cinemachine;
using UnityEngine;
using Xunit;

public class BossTests : LevelTest
{
    /// <summary>
    /// Builds an unspawned boss with 100 health, 10 damage and 10 coins, plus a "Hight" child part
    /// that serves as both its Hight and EffectTransform. Callers can add more parts to the
    /// returned prefab before Spawn copies it.
    /// </summary>
    static GameObject BossPrefab<T>() where T : BossEnemy
    {
        var prefab = Level.Enemy<T>("Boss", health: 100, damage: 10);
        var hight = Part(prefab, "Hight", 0, 1.5f);
        var boss = prefab.GetComponent<T>();
        boss.Set("Hight", hight.transform).Set("EffectTransform", hight.transform).Set("GoldMultipler", 5)
            .Set("punchSouds", new[] { AudioClip.Create("Punch", 0.3f) });
        boss.minDistanceToAttack = 2;
        boss.maxDistanceToAttack = 4;
        boss.VisionX = 12;
        boss.current_Speed = 3;
        // A mask of 1 << 8 selects only layer 8 as ground.
        boss.m_WhatIsGround = 1 << 8;
        prefab.GetComponent<Stats>().coins = 10;
        return prefab;
    }

    /// <summary>
    /// Wraps one player/enemy animator pair for the given enemy type in a single "GENERIC" group
    /// and swaps it in as the player's whole finisher list, so only this pair can be picked.
    /// </summary>
    void GiveFinisherFor(Wrag type)
    {
        var pair = new FinishingSystem.AnimatorsPair
        {
            playerAnimator = new RuntimeAnimatorController { name = "Player Finisher" },
            enemyAnimator = new RuntimeAnimatorController { name = "Boss Finished" },
            distanceToEnemy = 2.5f,
            enemyTypes = new[] { type }
        };
        // Set replaces the list rather than appending, so earlier finishers on the player are
        // dropped.
        player.GetComponent<FinishingSystem>().Set("finishingAnimators", new List<FinishingSystem.FinishingAnimators>
            { new FinishingSystem.FinishingAnimators { name = "GENERIC", pairsAnimators = new List<FinishingSystem.AnimatorsPair> { pair } } });
    }

    [Fact]
    public void TheBossChargesEatsAndStompsShakesTheCameraAndItsFinishedDeathCompletesTheMapWithGold()
    {
        Timed();
        GiveFinisherFor(Wrag.Boss);
        var boss = (BossEnemy)Spawn(10, BossPrefab<BossEnemy>());
        // Starting 3 units up lets the next assertion check that the boss falls to y 0 within two
        // frames.
        boss.transform.position = new Vector3(10, 3, 0);
        Host.Frame(2);
        Assert.Equal(0, boss.transform.position.y, 3);
        Assert.NotNull(GameObject.Find("Healthbar Boss"));
        // Expected coins are the prefab's 10 times the GoldMultipler of 5.
        Assert.Equal(50, boss.stat.coins);

        Assert.True(Host.RunUntil(() => boss.m_Anim.GetBool("Charge"), 1));
        boss.transform.position = new Vector3(3, 0, 0);
        // Moving the boss closer, inside the 2 to 4 attack distances, is expected to stop the
        // charge and start eating.
        Assert.True(Host.RunUntil(() => boss.m_Anim.GetBool("Eating") && !boss.m_Anim.GetBool("Charge"), 1));
        // At 1.6, below minDistanceToAttack of 2, the stomp ("Foot") is expected.
        boss.transform.position = new Vector3(1.6f, 0, 0);
        Assert.True(Host.RunUntil(() => boss.m_Anim.GetBool("Foot"), 1));

        var noise = GameObject.Find("CM vcam1 Noise").GetComponent<CinemachineVirtualCameraBase>();
        boss.CameraShakeOn(0.5f);
        // Priority is raised to 11 only while the 0.5 second shake lasts, so running 0.6 seconds
        // must drop it back to 5.
        Assert.Equal(11, noise.m_Priority);
        Host.Run(0.6f);
        Assert.Equal(5, noise.m_Priority);
        boss.PlayPunchSouds();
        Assert.Contains(SoundManager.instance.workingSorces, s => s.clip != null && s.clip.name == "Punch");

        boss.transform.position = new Vector3(1.6f, 0, 0);
        Swing();
        // One swing takes 10 off the 100 health, and the bar width shrinks with it.
        Assert.Equal(90, boss.stat.healtPoint);
        Assert.Equal(-20, GameObject.Find("Bar").GetComponent<RectTransform>().sizeDelta.x, 2);

        // Dropping health to 2 makes the next swing stun instead of kill, and the swing after that
        // starts the finisher.
        boss.stat.healtPoint = 2;
        Swing();
        Assert.True(boss.isStunned);
        Swing();
        Assert.True(FinishingSystem.globalEpic);
        Assert.Equal("Player Finisher", player.GetComponent<Animator>().runtimeAnimatorController.name);
        boss.DestroyFromFinishing(DirectionRagdoll.Up);
        player.GetComponent<FinishingSystem>().EndFinishing();
        Host.Run(1.2f);
        // Unity's overloaded == makes a destroyed boss compare equal to null.
        Assert.True(boss == null);
        Assert.Equal(50, ShopManager.coins);
        // Finishing this boss is expected to mark the first map as completed.
        Assert.True(SaveController.completedMaps[0]);
    }

    [Fact]
    public void HitsAreCappedBelowHealthAndAt2PercentOnlyTheColdWeaponFinishes()
    {
        Timed();
        var boss = (BossEnemy)Spawn(1.6f, BossPrefab<BossEnemy>());
        // With unstoppable set, a hit is capped so it leaves 1 health; for example, 5 health minus
        // 10 damage stays at 1.
        boss.unstoppable = true;
        Host.Frame();
        boss.stat.healtPoint = 5;
        Swing();
        Assert.Equal(1, boss.stat.healtPoint);
        Assert.False(boss.isStunned);

        Swing();
        Assert.True(boss.isStunned);
        Assert.Equal(9000, boss.timeStun);
        // A spell weapon with 50 damage is placed on the stunned boss and must neither end the
        // stun nor lower the 1 health.
        var spell = new GameObject("Spell") { tag = "weapon" };
        spell.AddComponent<WeaponSpell>().weaponDamage = 50;
        spell.AddComponent<BoxCollider2D>();
        spell.transform.position = boss.transform.position;
        Host.Run(0.1f);
        Assert.True(boss.isStunned);
        Assert.Equal(1, boss.stat.healtPoint);

        // A further normal swing ends the stun and clears the stunned list, but it still does not
        // kill the boss.
        Swing();
        Assert.False(boss.isStunned);
        Assert.Empty(FinishingSystem.stunnedEnemies);
        Assert.Equal(1, boss.stat.healtPoint);
    }

    [Fact]
    public void TheShieldBlocksOnlyHitsOnTheSideTheBossFaces()
    {
        Timed();
        var prefab = BossPrefab<BossEnemy>();
        var shield = Part(prefab, "Shield", 0, 0, typeof(BoxCollider2D), typeof(BossShild));
        shield.GetComponent<BoxCollider2D>().isTrigger = true;
        shield.GetComponent<BossShild>().Set("pipka", Part(shield, "Pipka", 0, 0)).Set("Boss", prefab)
            .Set("sparks", Host.Prefab("Sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>());
        var boss = (BossEnemy)Spawn(1.6f, prefab);
        var body = boss.GetComponent<Rigidbody2D>();
        Host.Frame();
        // The first swing lands while the boss faces away from the shield side, so it is not
        // blocked, leaving the body Dynamic and spawning no sparks.
        boss.Sleep();

        Swing();
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.Null(boss.transform.Find("Shield/Sparks(Clone)"));

        // After flipping, the shield faces the player, so the attack button is expected to be
        // blocked.
        boss.Flip();
        GameObject.Find("btnAttack").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Host.Run(0.1f);
        // A block briefly freezes the body as Static and shows Pipka with sparks, and both revert
        // within 0.3 seconds.
        Assert.Equal(RigidbodyType2D.Static, body.bodyType);
        Assert.True(boss.transform.Find("Shield/Pipka").gameObject.activeSelf);
        Assert.NotNull(boss.transform.Find("Shield/Sparks(Clone)"));
        Host.Run(0.3f);
        Assert.Equal(RigidbodyType2D.Dynamic, body.bodyType);
        Assert.False(boss.transform.Find("Shield/Pipka").gameObject.activeSelf);
    }

    [Fact]
    public void HornsHitFromAboveDazeTheBossAndItsWeaponMustTouchThePlayerBeforeItsBlowLands()
    {
        Timed();
        var prefab = BossPrefab<BossEnemy>();
        var horns = Part(prefab, "Horns", 0, 0, typeof(BoxCollider2D), typeof(Boss2Horn));
        horns.GetComponent<BoxCollider2D>().isTrigger = true;
        Part(horns, "Horn L", 0, 0, typeof(SpriteRenderer));
        Part(horns, "Horn R", 0, 0, typeof(SpriteRenderer));
        // The fist starts 4 units up, away from the player, so the first Attack below cannot land.
        var fist = Part(prefab, "Fist", 0, 4, typeof(BoxCollider2D), typeof(BossWeapon));
        var horn = horns.GetComponent<Boss2Horn>();
        // The horn and fist are linked to the prefab's boss, and Spawn copies those references to
        // the spawned boss.
        horn.zatup = 1;
        horn.normal = Color.white;
        horn.damaged = Color.red;
        horn.Set("boss", prefab.GetComponent<BossEnemy>());
        fist.GetComponent<BossWeapon>().Set("bE", prefab.GetComponent<BossEnemy>());
        prefab.GetComponent<BossEnemy>().Set("bW", fist.GetComponent<BossWeapon>());
        var boss = (BossEnemy)Spawn(1.6f, prefab);
        var renderers = boss.transform.Find("Horns").GetComponentsInChildren<SpriteRenderer>();
        Host.Frame();

        // A hit on the horns hides the Eye and tints both horn renderers with the damaged color,
        // and one second later both are restored.
        Swing();
        Assert.False(boss.Eye.activeSelf);
        Assert.All(renderers, r => Assert.Equal(Color.red, r.color));
        Host.Run(1);
        Assert.True(boss.Eye.activeSelf);
        Assert.All(renderers, r => Assert.Equal(Color.white, r.color));
        // Three more horn hits, each followed by a second of recovery, are expected to leave the
        // animator in the "Foot" state.
        for (int i = 0; i < 3; i++) { Swing(); Host.Run(1); }
        Assert.Equal("Foot", boss.m_Anim.currentState);

        float health = playerStats.healtPoint;
        boss.Attack();
        Assert.Equal(health, playerStats.healtPoint);
        // Once the fist has touched the player for one 0.1 second step, the same Attack call is
        // expected to damage the player.
        boss.transform.Find("Fist").position = player.transform.position;
        Host.Run(0.1f);
        boss.Attack();
        Assert.True(playerStats.healtPoint < health);
    }

    [Fact]
    public void TheOlderBossFillsItsBarAndTheGolemsSandWaveStunsAndBlowsThePlayerAway()
    {
        Timed();
        var prefab = Level.Enemy<EnemySimple>("Old Boss", health: 150);
        Host.Build(() => prefab.AddComponent<Boss>().maxHP = 200);
        var old = Spawn(1.6f, prefab);
        Host.Frame();
        Assert.NotNull(GameObject.Find("Healthbar Boss"));
        Swing();
        Assert.InRange(old.stat.healtPoint, 1, 149);
        // Bar width is expected to equal health minus maxHP 200; for example, 140 health gives
        // -60.
        Assert.Equal(old.stat.healtPoint - 200, GameObject.Find("Bar").GetComponent<RectTransform>().sizeDelta.x, 2);

        Spawn(6, BossPrefab<BossGolemDesert>());
        var wave = new GameObject("Sand Wave");
        wave.AddComponent<BoxCollider2D>().size = new Vector2(8, 2);
        wave.GetComponent<BoxCollider2D>().isTrigger = true;
        wave.AddComponent<SandWaveHelper>();
        // The sand wave spawned with the golem is expected to stun the player and push them past x
        // -1.
        Host.Run(0.5f);
        Assert.True(player.GetComponent<Animator>().GetBool("Stun"));
        Assert.True(player.transform.position.x < -1);
        Host.Run(2.5f);
        // A copy of the wave placed on the player after the first stun ends is expected to stun
        // again for between 5 and 6 seconds.
        Object.Instantiate(wave).transform.position = player.transform.position;
        Host.Run(5);
        Assert.True(player.GetComponent<Animator>().GetBool("Stun"));
        Host.Run(1);
        Assert.False(player.GetComponent<Animator>().GetBool("Stun"));
    }
}
