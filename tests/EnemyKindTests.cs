/*
 * Checks the enemy kinds beyond the basic one on the timed map: a Dic scaled by map number, a
 * flame effect stopped on death, the armored enemy's weapon-gated bite and immunity, and the
 * ranger's pooled bullets. Prefabs are assembled here from parts added with Part before Spawn
 * copies them. Every part and link must therefore be set on the prefab first.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyKindTests : LevelTest
{
    /// <summary>
    /// Builds the armored enemy's weapon under the prefab: a trigger box holding an EnemyWeapon,
    /// with a Slash child. It links both ways, with the armored enemy pointing to the weapon as eW
    /// and the weapon pointing back as eA and to the slash transform, so each spawned copy carries
    /// the links.
    /// </summary>
    static EnemyWeapon ArmoredWeapon(GameObject prefab)
    {
        var weapon = Part(prefab, "Weapon", 0, 3, typeof(BoxCollider2D), typeof(EnemyWeapon));
        weapon.GetComponent<BoxCollider2D>().isTrigger = true;
        var slash = Part(weapon, "Slash", 0, 0);
        var armored = prefab.GetComponent<EnemyArmored>();
        armored.Set("eW", weapon.GetComponent<EnemyWeapon>());
        return weapon.GetComponent<EnemyWeapon>().Set("eA", armored).Set("Slash", slash.transform);
    }

    [Fact]
    public void TheOtherKindsScaleStopTheirFlamesAndSleepAtTheLevelsEnd()
    {
        Timed();
        // Map number 3 is set before spawning, so the Dic's stats are expected to include the map
        // scaling: health 21 + 60, damage 12 and attack distance 1.1.
        Object.FindObjectOfType<Map>().number = 3;
        var dic = Spawn(-8, Level.Enemy<EnemyDic>("Dic"));
        var flamesPrefab = Level.Enemy<EnemyFlames>("Flames");
        Part(flamesPrefab, "Flame", 0, 1, typeof(ParticleSystem));
        var flames = Spawn(8, flamesPrefab);
        var minion = Spawn(-12, Level.Enemy<Boss1Minion>("Minion"));
        var flame = flames.GetComponentInChildren<ParticleSystem>();
        // The flame is started first so that the check after Destroy shows that death stops it.
        flame.Play();
        Host.Frame();

        Assert.Equal(21 + 60, dic.stat.healtPoint);
        Assert.Equal(12, dic.stat.damage);
        Assert.Equal(1.1f, dic.distanceToAttack, 3);

        flames.Destroy(Vector3.zero);
        Assert.False(flame.isPlaying);

        minion.transform.position = new Vector3(1.6f, 0, 0);
        // Placing the minion at x 1.6 puts it in reach of one swing, which leaves it at 11 health.
        // After LevelCompleted only the minion's Eye turns off, not the Dic's.
        Swing();
        Assert.Equal(11, minion.stat.healtPoint);
        EventSystem.TriggerEvent(EventKey.LevelCompleted);
        Assert.False(minion.Eye.activeSelf);
        Assert.True(dic.Eye.activeSelf);
    }

    [Fact]
    public void TheArmoredBitesOnlyAfterItsWeaponTouchedThePlayerAndIgnoresHitsWhileImmune()
    {
        Timed();
        var prefab = Level.Enemy<EnemyArmored>("Armored");
        ArmoredWeapon(prefab);
        var armored = (EnemyArmored)Spawn(1.6f, prefab);
        Host.Frame();

        // This first Attack does nothing because the weapon has not touched the player yet. After
        // the weapon is moved onto the player for 0.1 s, one Attack takes 3 health and an
        // immediate second one takes none.
        armored.Attack();
        Assert.Equal(100, playerStats.healtPoint);
        armored.transform.Find("Weapon").position = player.transform.position;
        Host.Run(0.1f);
        armored.Attack();
        Assert.Equal(97, playerStats.healtPoint, 0);
        armored.Attack();
        Assert.Equal(97, playerStats.healtPoint, 0);

        // While immunity is 1 a swing leaves health at 21. With immunity 0 the same swing takes it
        // down by 10.
        armored.AbsoluteImmunity(1);
        Swing();
        Assert.Equal(21, armored.stat.healtPoint);
        armored.AbsoluteImmunity(0);
        Swing();
        Assert.Equal(11, armored.stat.healtPoint);

        var slash = armored.transform.Find("Weapon/Slash").gameObject;
        // Destroying the armored enemy also turns off its slash child.
        armored.Destroy(Vector3.zero);
        Assert.False(slash.activeSelf);

        // A prefab built without ArmoredWeapon still destroys and is gone a frame later.
        var bare = (EnemyArmored)Spawn(-1.6f, Level.Enemy<EnemyArmored>("Bare"));
        Host.Frame();
        bare.Destroy(Vector3.zero);
        Host.Frame();
        Assert.True(bare == null);
    }

    [Fact]
    public void TheRangerShootsAPooledBulletThatHurtsOnceAndComesBackAndItsDeathTakesTheBullets()
    {
        Timed();
        var bullet = Host.Prefab("Bullet", typeof(SpriteRenderer), typeof(CircleCollider2D), typeof(EnemyBullet));
        bullet.GetComponent<CircleCollider2D>().radius = 0.2f;
        bullet.GetComponent<EnemyBullet>().speed = 20;
        var prefab = Level.Enemy<EnemyRanger>("Ranger");
        // The gun is a part of the ranger prefab and refers to the bullet prefab it copies.
        Part(prefab, "Gun", 0.6f, 0.5f, typeof(NewGun)).GetComponent<NewGun>().bullet = bullet.GetComponent<EnemyBullet>();
        var ranger = (EnemyRanger)Spawn(-6, prefab);
        var gun = ranger.GetComponentInChildren<NewGun>();
        Host.Frame();

        ranger.RangetAttack();
        // The bullet hits once for 3. Half a second later health is unchanged and the gun holds 5
        // inactive bullets, so a bullet is not active again after its hit.
        Assert.True(Host.RunUntil(() => playerStats.healtPoint < 100, 1));
        Assert.Equal(97, playerStats.healtPoint, 0);
        Host.Run(0.5f);
        Assert.Equal(97, playerStats.healtPoint, 0);
        Assert.Equal(5, gun.transform.childCount);
        Assert.All(gun.GetComponentsInChildren<EnemyBullet>(true), b => Assert.False(b.gameObject.activeSelf));

        // Charge(true) drops speed to 0. Charge(false) restores it from current_Speed, which is
        // set to 3 first to show this.
        ranger.Charge(true);
        Assert.Equal(0, ranger.speed);
        ranger.current_Speed = 3;
        ranger.Charge(false);
        Assert.Equal(3, ranger.speed);

        // Killing the ranger removes the bullets under its gun by the next frame.
        ranger.Destroy(Vector3.zero);
        Host.Frame();
        Assert.Equal(0, gun.transform.childCount);
    }
}
