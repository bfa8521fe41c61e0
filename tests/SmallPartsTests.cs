/*
 * Runs small level components on a timed level and checks what each does when used: effect
 * spawning and expiry, sprite frame cycling, a flying rock, self-destroying objects, a child
 * search, a thrown shovel, a gun's bullet pool and a dynamite click. A second test feeds axis and
 * button input to a key combo frame by frame.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SmallPartsTests : LevelTest
{
    [Fact]
    public void EffectsFramesRocksExplosionsFittersChildrenShovelsGunAndDynamite()
    {
        // Builds the timed level; its player and current weapon are used by the shovel test below.
        Timed();
        var blast = Host.Prefab("Blast", typeof(ParticleSystem));
        // A lifetime of 0.5 lets the blast clones disappear within the 0.6 s run further down,
        // while the smoke clone remains.
        blast.GetComponent<ParticleSystem>().startLifetime = 0.5f;
        var smoke = Host.Prefab("Smoke", typeof(ParticleSystem));
        var effects = new GameObject("Effects").AddComponent<SpecialEffect3>();
        effects.effects = new[] { blast.GetComponent<ParticleSystem>(), smoke.GetComponent<ParticleSystem>() };
        SpecialEffect3.Instance.Explosion(new Vector3(3, 1, 0));
        // This overload spawns the given effect as a child of the player instead of at a position.
        SpecialEffect3.Instance.Explosion(player.transform, blast.GetComponent<ParticleSystem>());
        Assert.Equal(new Vector3(3, 1, 0), GameObject.Find("Blast(Clone)").transform.position);
        Assert.NotNull(player.transform.Find("Blast(Clone)"));
        Host.Run(0.6f);
        Assert.Null(GameObject.Find("Blast(Clone)"));
        Assert.NotNull(GameObject.Find("Smoke(Clone)"));

        var frames = new GameObject("Frames", typeof(SpriteRenderer)).AddComponent<FrameSwitcher>();
        frames.Set("frames", new[] { Sprite.Create("0"), Sprite.Create("1"), Sprite.Create("2") });
        // Going back from the first frame wraps to the last one, and going forward from the last
        // wraps to the first.
        frames.PreviousFrame();
        Assert.Equal("2", frames.GetComponent<SpriteRenderer>().sprite.name);
        frames.NextFrame();
        Assert.Equal("0", frames.GetComponent<SpriteRenderer>().sprite.name);

        var rock = new GameObject("Rock").AddComponent<AirRock>();
        // Two frames later the rock is expected between 89.5 and 90 on the opposite side.
        rock.transform.position = new Vector3(-89.9f, 5, 0);
        var explosion = new GameObject("Explosion").AddComponent<ExplosionScript>();
        // The object is deactivated as soon as the component is added, and 0.1 s later the
        // component itself is gone.
        var hidden = new GameObject("Hidden", typeof(FitterEnableGameobjekt));
        Assert.False(hidden.activeSelf);
        Host.Frame(2);
        Assert.InRange(rock.transform.position.x, 89.5f, 90f);
        Host.Run(0.1f);
        // Unity's == reports a destroyed object as null, which Assert.Null on the reference would
        // not see.
        Assert.True(explosion == null);
        Assert.Null(hidden.GetComponent<FitterEnableGameobjekt>());

        var root = new GameObject("Root");
        var b = Level.Obj("B", root);
        Level.Obj("C", b);
        Level.Obj("D", root);
        var helper = new FindChildHelper();
        // The second call must again return exactly the three descendants, children listed before
        // their parents: C, B, D.
        helper.FindChild(root.transform);
        Assert.Equal(new[] { "C", "B", "D" }, helper.FindChild(root.transform).Select(t => t.name));

        var shovel = Host.Prefab("Shovel", typeof(SpriteRenderer), typeof(ShovelSpell));
        var spawn = new GameObject("Shovel Spawn");
        // The spawn is kept inactive while its weapon and prefab are set, so the throw on
        // activation sees them. The shovel appears at the weapon's position with the weapon's
        // sprite "Scythe 1".
        spawn.SetActive(false);
        spawn.AddComponent<ShovelSpawn>().Set("weapon", player.currentWeapon.transform).prefub = shovel;
        spawn.SetActive(true);
        var thrown = GameObject.Find("Shovel(Clone)");
        Assert.Equal(player.currentWeapon.transform.position, thrown.transform.position);
        Assert.Equal("Scythe 1", thrown.GetComponent<SpriteRenderer>().sprite.name);

        var bullet = Host.Prefab("Bullet");
        var gun = new GameObject("Gun");
        // The gun is built inactive in the same way. On activation it fills a pool of 10 inactive
        // bullets named with their index.
        gun.SetActive(false);
        gun.AddComponent<Gun>().bullet = bullet.transform;
        gun.transform.position = new Vector3(4, 2, 0);
        gun.SetActive(true);
        Assert.Equal(10, gun.transform.childCount);
        var shot = gun.transform.GetChild(3).gameObject;
        Assert.Equal("Bullet(Clone) 3", shot.name);
        Assert.False(shot.activeSelf);
        shot.transform.parent = null;
        shot.transform.position = Vector3.zero;
        shot.SetActive(true);
        // Back returns a fired bullet to the pool, parented to the gun, moved to its position and
        // inactive.
        gun.GetComponent<Gun>().Back(shot);
        Assert.Same(gun.transform, shot.transform.parent);
        Assert.Equal(gun.transform.position, shot.transform.position);
        Assert.False(shot.activeSelf);

        new GameObject("Dynamite").AddComponent<DinamitExplosion>();
        // A left click on the dynamite is expected to log a message, checked as the last debug
        // entry.
        Input.PressMouseButton(0);
        Host.Frame();
        Assert.Equal("SOSI", Debug.messages.Last());
    }

    [Fact]
    public void AComboStepsOnEachNewInputRestartsAfterAPauseAndReadsLeftOnTheHorizontalAxis()
    {
        var combo = new GameObject("Combo").AddComponent<KeyCombo>();
        combo.buttons = new[] { "down", "left", "Fire1" };
        // Clears both axes before setting the one under test, calls Check, then advances a frame,
        // so each call is one frame of input.
        bool Step(string axis, float value)
        {
            Input.SetAxis("Vertical", 0);
            Input.SetAxis("Horizontal", 0);
            if (axis != null) Input.SetAxis(axis, value);
            bool done = combo.Check();
            Host.Frame();
            return done;
        }
        Assert.False(Step("Vertical", -1));
        // Holding down over two frames advances the combo only once.
        Assert.False(Step("Vertical", -1));
        Assert.Equal(1, combo.Get("currentIndex"));
        Assert.False(Step("Horizontal", -1));
        Input.PressButton("Fire1");
        // The last input completes the combo: Check returns true and the index goes back to 0.
        Assert.True(Step(null, 0));
        Assert.Equal(0, combo.Get("currentIndex"));

        Step("Vertical", -1);
        // After a 0.5 s pause the combo starts over, so the left input no longer continues it.
        Host.Run(0.5f);
        Assert.False(Step("Horizontal", -1));
        Assert.Equal(0, combo.Get("currentIndex"));

        combo.buttons = new[] { "down", "down" };
        // Repeating the same input counts only after a frame with no input in between.
        Assert.False(Step("Vertical", -1));
        Assert.False(Step("Vertical", -1));
        Assert.False(Step(null, 0));
        Assert.True(Step("Vertical", -1));
    }
}
