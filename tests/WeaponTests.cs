/*
 * Exercises weapon and spell equipment on a level player: the animator override, sprites, damage
 * and spell children set on equip, and how kills evolve the weapon with or without an evolution
 * effect in the scene. It also checks how an Items.Weapon asset climbs levels by itself. The level
 * tests set both weapon thresholds to 1 in the before hook, so two kills reach an evolution.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WeaponTests : LevelTest
{
    /// <summary>
    /// Builds a spell whose inactive prefab has a root and a Flame child, each with a Weapon and a
    /// disabled collider tagged weapon. The test expects both parts to get the spell's damage of
    /// 30.
    /// </summary>
    static Items.Spell Fireball()
    {
        var prefab = Host.Prefab("Fireball", typeof(Weapon), typeof(BoxCollider2D));
        Part(prefab, "Flame", 0, 0, typeof(Weapon), typeof(BoxCollider2D));
        foreach (var c in prefab.GetComponentsInChildren<BoxCollider2D>()) { c.enabled = false; c.gameObject.tag = "weapon"; }
        prefab.SetActive(false);
        var spell = Host.Asset<Items.Spell>("Fireball");
        spell.spell = prefab;
        spell.damage = 30;
        spell.SpellColDown = 2;
        spell.spellClip = new AnimationClip { name = "Fireball" };
        return spell;
    }

    [Fact]
    public void TheEquipmentDressesThePlayerAndKillsEvolveTheWeaponAtOnceWithoutTheEffect()
    {
        Items.Spell fireball = null;
        Timed(before: e => { e.spell_2 = fireball = Fireball(); e.weapon.expToNextLevel = 1; e.weapon.countLvlToNextEvolution = 1; });
        var animator = player.GetComponent<Animator>();
        var over = player.animatorOverrideController;
        Assert.Same(over, animator.runtimeAnimatorController);
        Assert.Equal("Scythe 1", over.runtimeAnimatorController.name);
        Assert.Equal("Scythe 1", player.animatorName);
        Assert.Equal("Scythe 1", player.currentWeapon.GetWeaponSprite().name);
        Assert.Equal(10, player.currentWeapon.weaponDamage);
        var weaponSpell = player.transform.Find("WeaponSpell").GetChild(0);
        Assert.Equal("Scythe Spell", weaponSpell.name);
        Assert.Equal(25, weaponSpell.GetComponent<WeaponSpell>().weaponDamage);
        var spell = player.transform.Find("Spells").GetChild(0);
        Assert.Equal("Fireball", spell.name);
        Assert.All(spell.GetComponentsInChildren<Weapon>(true), w => Assert.Equal(30, w.weaponDamage));
        // Override slots follow the equipment: Void holds the weapon spell clip, Void 1 is empty
        // because no first spell is set, and Void 2 holds the fireball clip.
        Assert.Equal("Scythe Spell", over["Void"].name);
        Assert.Null(over["Void 1"]);
        Assert.Same(fireball.spellClip, over["Void 2"]);

        Kill();
        Assert.Equal("Scythe 1", player.animatorName);
        // The first kill leaves the animator alone and the second evolves the weapon. Without the
        // effect object, the animator name switches at once.
        Kill();
        Assert.Equal(2, equipment.weapon.evolutionLvl);
        Assert.Equal("Scythe 2", player.animatorName);
        Assert.Equal("Scythe 2", player.currentWeapon.GetWeaponSprite().name);

        var enemy = Spawn(0.8f, Level.Enemy<EnemySimple>("Tough", health: 300));
        Host.Frame();
        float health = enemy.stat.healtPoint;
        var button = GameObject.Find("Btn_Spell2").GetComponent<Button>();
        button.onClick.Invoke();
        Assert.Equal("Spell3", animator.currentState);
        Assert.False(button.interactable);
        // The cooldown keeps the button off for at least 1.9 seconds, while the spell's 30 damage
        // lands.
        Host.Run(1.9f);
        Assert.False(button.interactable);
        Assert.Equal(health - 30, enemy.stat.healtPoint);
        Assert.False(spell.gameObject.activeSelf);
        GameObject.Find("Btn_Weapon_Spell").GetComponent<Button>().onClick.Invoke();
        Host.Run(1.5f);
        // The weapon spell adds its 25, for 55 in total.
        Assert.Equal(health - 55, enemy.stat.healtPoint);
        Host.Run(0.2f);
        Assert.True(button.interactable);
        var empty = GameObject.Find("Btn_Spell1").GetComponent<Button>();
        empty.onClick.Invoke();
        // Clicking the slot with no spell leaves its button interactable.
        Assert.True(empty.interactable);
    }

    /// <summary>
    /// Creates the named objects the evolution effect looks for: a camera, an overlay with a
    /// transparent shade, an inactive Level Up animator and a Sparks particle system.
    /// </summary>
    static void EvolutionEffect()
    {
        var effect = new GameObject("Effect Evolution Weapon");
        Level.Obj("Effect Camera", effect, typeof(Camera));
        var overlay = Level.Obj("Overlay", effect);
        var image = Level.Obj("Shade", overlay, typeof(Image));
        image.GetComponent<Image>().color = new Color(0, 0, 0, 0);
        Level.Obj("Level Up", image, typeof(Animator)).SetActive(false);
        Level.Obj("Sparks", overlay, typeof(ParticleSystem));
    }

    [Fact]
    public void WithTheEffectInTheSceneEvolutionSlowsTimeShowsTheNewSpriteAndChangesTheAnimatorLast()
    {
        Timed(before: e => { e.weapon.expToNextLevel = 1; e.weapon.countLvlToNextEvolution = 1; }, more: EvolutionEffect);
        var near = GameObject.Find("CM vcam2 Near Weapon").GetComponent<Cinemachine.CinemachineVirtualCameraBase>();
        Kill(2);
        Host.Frame(10);
        // Mid-effect, the HUD is hidden, the near camera is raised to 11, time is slowed and the
        // old sprite still shows.
        Assert.Null(GameObject.Find("HUD"));
        Assert.Equal(11, near.m_Priority);
        Assert.True(Time.timeScale < 0.9f);
        Assert.Equal("Scythe 1", player.currentWeapon.GetWeaponSprite().name);

        Assert.True(Host.RunUntil(() => GameObject.Find("HUD") != null, 10));
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(3, near.m_Priority);
        Assert.Equal("Scythe 2", player.currentWeapon.GetWeaponSprite().name);
        // Once the HUD returns, time and camera are restored and the sprite has changed, but the
        // animator switches only after a further delay.
        Assert.Equal("Scythe 1", player.animatorName);
        Host.Run(0.9f);
        Assert.Equal("Scythe 2", player.animatorName);
        Assert.Equal(1, GameObject.Find("Sparks").GetComponent<ParticleSystem>().main.simulationSpeed);
    }

    [Fact]
    public void AWeaponGainsOneLevelPerCallPastItsThresholdAndEvolvesUpToThree()
    {
        var weapon = Host.Asset<Items.Weapon>("Axe");
        int evolutions = 0;
        weapon.AddExp(10, w => evolutions++);
        // 10 experience reaches level 1, yet 1000 still gives only one level per call.
        Assert.Equal(1, weapon.currentLvl);
        weapon.AddExp(1000, w => evolutions++);
        Assert.Equal(2, weapon.currentLvl);
        while (weapon.currentLvl < 4) weapon.AddExp(1000, w => evolutions++);
        Assert.Equal(2, weapon.evolutionLvl);
        while (weapon.currentLvl < 12) weapon.AddExp(1000, w => evolutions++);
        Assert.Equal(3, weapon.evolutionLvl);
        // Evolution 2 comes by level 4 and evolution 3 by level 12, each firing the callback once.
        Assert.Equal(2, evolutions);

        weapon.LoadData();
        Assert.Equal(12, weapon.currentLvl);
    }
}
