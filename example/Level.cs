/*
 * Builds each level's objects in code, registers the prefabs the game loads by Resources path, and
 * makes the weapon and equipment assets. Obj is the building block: a named object, optionally
 * parented, with its components added in the given order. A caller registers prefabs first, then
 * builds a scene from Arena, then Canvas, then the map objects (Timed or Endless), or from Menu
 * alone. Arena must come before Canvas, because Canvas wires the jump button to the player's
 * PlayerInput, which Arena adds. Fields on the game's components are filled through chained Set
 * calls that name each field.
 */
using System;
using Cinemachine;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The engine's part: builds a level's objects in code as the engine would load them from the scene,
/// registers the prefabs that the game loads by path, and makes the assets (items, equipment).
/// </summary>
public static class Level
{
    /// <summary>
    /// Passing false to SetParent keeps the child's local position, rotation and scale as they are,
    /// so later localPosition values are measured from the parent. A null parent leaves the object
    /// at the scene root. Components are added in array order.
    /// </summary>
    public static GameObject Obj(string name, GameObject parent, params Type[] components)
    {
        var go = new GameObject(name);
        if (parent) go.transform.SetParent(parent.transform, false);
        foreach (var t in components) go.AddComponent(t);
        return go;
    }

    /// <summary>The player's spell states, in the order of the spell buttons.</summary>
    public static readonly string[] SpellStates = { "Weapon_Spell", "Spell2", "Spell3" };

    static Sprite Sprite(string name) => UnityEngine.Sprite.Create(name);
    static RuntimeAnimatorController Controller(string name) => new RuntimeAnimatorController { name = name };

    /// <summary>
    /// The spell prefab starts inactive with its collider off; ClipEvents.Cast activates a spell
    /// object when a spell state plays and, for this weapon's spell, waits WeaponSpellClip's length
    /// before turning it off again.
    /// </summary>
    public static Items.Weapon Scythe()
    {
        var spell = Host.Prefab("Scythe Spell", typeof(WeaponSpell), typeof(BoxCollider2D));
        spell.tag = "weapon";
        spell.GetComponent<BoxCollider2D>().size = new Vector2(4, 2);
        spell.GetComponent<BoxCollider2D>().enabled = false;
        spell.SetActive(false);
        var w = Host.Asset<Items.Weapon>("Scythe");
        w.titleName = "Scythe";
        w.damage = 10;
        w.spelldamage = 25;
        w.SpellColDown = 3;
        // Sprites and animator controllers are paired by index, three of each.
        w.sprites = new[] { Sprite("Scythe 1"), Sprite("Scythe 2"), Sprite("Scythe 3") };
        w.runtimeAnimator = new[] { Controller("Scythe 1"), Controller("Scythe 2"), Controller("Scythe 3") };
        w.Weaponspell = spell;
        w.WeaponSpellClip = new AnimationClip { name = "Scythe Spell" };
        return w;
    }

    /// <summary>
    /// Only the weapon and bottle are filled. spell_1 and spell_2 stay unset, so in ClipEvents the
    /// Spell2 and Spell3 states find no item and cast nothing.
    /// </summary>
    public static EquipmentPreset Equipment(Items.Weapon weapon)
    {
        var preset = Host.Asset<EquipmentPreset>("Equipment");
        preset.weapon = weapon;
        preset.bottle = Host.Asset<Items.Bottle>("Bottle");
        return preset;
    }

    /// <summary>An enemy prefab: body and attack-range colliders, a hip with one detachable leg, eye, ground check.</summary>
    public static GameObject Enemy<T>(string name, float health = 30, float damage = 4) where T : Enemy
    {
        // The components are added inside Host.Build, after Host.Prefab has created the root. The
        // enemy component T is added only after the hip, leg and ground check exist, so its fields
        // can point at them.
        var root = Host.Prefab(name);
        Host.Build(() =>
        {
            root.layer = 12;
            root.AddComponent<Animator>();
            root.AddComponent<Rigidbody2D>();
            root.AddComponent<SkinnedMeshRenderer>();
            root.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
            var range = root.AddComponent<CircleCollider2D>();
            range.isTrigger = true;
            range.radius = 2f;
            var hip = Obj("Hip", root, typeof(Rigidbody2D));
            // Both the hip and the leg start with simulation off.
            hip.GetComponent<Rigidbody2D>().simulated = false;
            var leg = Obj("Leg", hip, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(HingeJoint2D));
            leg.tag = "DETACHABLE";
            leg.transform.localPosition = new Vector3(0, -0.6f, 0);
            leg.GetComponent<Rigidbody2D>().simulated = false;
            leg.GetComponent<BoxCollider2D>().size = new Vector2(0.3f, 0.8f);
            var ground = Obj("GroundCheck", root);
            ground.transform.localPosition = new Vector3(0, -1, 0);
            var enemy = root.AddComponent<T>();
            enemy.speed = 3;
            enemy.animationSpeed = 10;
            enemy.Eye = Obj("Eye", root);
            enemy.hip = hip.transform;
            enemy.m_GroundCheck = ground.transform;
            // The leg is tagged DETACHABLE and listed in collidersPart.
            enemy.collidersPart.Add(leg.GetComponent<BoxCollider2D>());
            var stats = root.GetComponent<Stats>();
            stats.healtPoint = health;
            stats.damage = damage;
            stats.coins = 2;
        });
        return root;
    }

    /// <summary>The prefabs that the game loads from Resources: enemies, soul, stun label, pooled effects, blood.</summary>
    public static void RegisterPrefabs()
    {
        // The key "Enemies/" plus Wrag.Enemy1 names the same enemy that the timed map's spawners
        // are given in Timed.
        Resources.Register("Enemies/" + Wrag.Enemy1, Enemy<EnemySimple>("Enemy1"));
        Resources.Register("Soul", Host.Prefab("Soul", typeof(SpriteRenderer)));
        Resources.Register("Stunned Label", Host.Prefab("Stunned Label", typeof(SpriteRenderer)));
        // Each Poolable value is registered under its own name, with a ParticleSystem prefab.
        foreach (Poolable p in Enum.GetValues(typeof(Poolable)))
            Resources.Register(p.ToString(), Host.Prefab(p.ToString(), typeof(ParticleSystem)));
        // Blood keys are "Blood/" plus the BloodType name, e.g. "Blood/Splash". Blood.Spawn and
        // BloodColorPanel load exactly these keys, so this must run before any level's Canvas is
        // built.
        foreach (BloodType b in Enum.GetValues(typeof(BloodType)))
            Resources.Register("Blood/" + b, Host.Prefab("Blood " + b, typeof(ParticleSystem)));
    }

    /// <summary>The objects every fighting level holds: saves, events, arena, pull of death, cameras, UI and the player.</summary>
    public static Player Arena(EquipmentPreset equipment)
    {
        // The object holding ClipEvents is created first, so that its Update runs ahead of the
        // game's scripts in each frame. Autoplay finds "Battleground" by name and treats its
        // children as the enemies on the arena.
        Obj("Engine", null, typeof(ClipEvents));
        Obj("SaveController", null, typeof(SaveController));
        Obj("EventSystem", null, typeof(EventSystem));
        Obj("Battleground", null, typeof(Battleground));
        Obj("PullOfDeath", null, typeof(PullOfDeath));
        var ground = Obj("Ground", null, typeof(BoxCollider2D));
        ground.layer = 8;
        ground.transform.position = new Vector3(0, -1.5f, 0);
        // The ground is a trigger strip 200 units wide, centred at y = -1.5.
        ground.GetComponent<BoxCollider2D>().size = new Vector2(200, 1);
        ground.GetComponent<BoxCollider2D>().isTrigger = true;

        var sound = Obj("SoundManager", null, typeof(SoundHelper), typeof(SoundManager));
        var manager = sound.GetComponent<SoundManager>();
        manager.sorcesCount = 4;
        manager.effectSound = Obj("Effect Sound", sound, typeof(AudioSource)).GetComponent<AudioSource>();
        manager.effectSound2 = Obj("Effect Sound 2", sound, typeof(AudioSource)).GetComponent<AudioSource>();
        manager.music = Obj("Music", sound, typeof(AudioSource)).GetComponent<AudioSource>();
        sound.GetComponent<SoundHelper>().EnemyScream = new[] { AudioClip.Create("Scream", 0.5f) };

        var cam = Obj("Main Camera", null, typeof(Camera), typeof(CinemachineBrain));
        cam.tag = "MainCamera";
        Obj("Target Group", null, typeof(CinemachineTargetGroup));
        var cameras = Obj("Cameras", null, typeof(CamerasController));
        // Cinemachine makes the enabled virtual camera with the highest priority live, so "CM
        // vcam1" (priority 10) leads at start and the other six (priority 5) wait.
        foreach (var n in new[] { "CM vcam1", "CM vcam1 Noise", "CM vcam1 Group", "CM vcam1 Group Noise", "CM vcam2 Near Cinematic", "CM vcam2 Noise", "CM vcam2 Near Weapon" })
            Obj(n, cameras, typeof(CinemachineVirtualCamera)).GetComponent<CinemachineVirtualCamera>().m_Priority = n == "CM vcam1" ? 10 : 5;
        cameras.transform.Find("CM vcam1").gameObject.AddComponent<CinemachineConfiner>();
        cameras.GetComponent<CamerasController>()
            .Set("m_Vcam1Group", cameras.transform.Find("CM vcam1 Group").GetComponent<CinemachineVirtualCameraBase>())
            .Set("m_Vcam1GroupNoise", cameras.transform.Find("CM vcam1 Group Noise").GetComponent<CinemachineVirtualCameraBase>());
        Obj("Cam Collider", null, typeof(BoxCollider2D)).GetComponent<BoxCollider2D>().enabled = false;
        var render = Obj("Finishing Render", null);
        Obj("Camera", render, typeof(Camera));

        // The player is built last and gets PlayerInput here, because Canvas later reads that
        // component for the jump button.
        var player = PlayerObject(equipment);
        player.AddComponent<PlayerInput>();
        player.AddComponent<FinishingSystem>().countSoulToRage = 3;
        return player.GetComponent<Player>();
    }

    /// <summary>The player's figure: body, stats, its cold weapon (tagged "weapon") and the spell holders.</summary>
    public static GameObject PlayerObject(EquipmentPreset equipment)
    {
        var player = Obj("Player", null, typeof(Rigidbody2D), typeof(Animator), typeof(BoxCollider2D));
        player.tag = "Player";
        player.GetComponent<BoxCollider2D>().size = new Vector2(0.8f, 2);
        var stats = player.AddComponent<Stats>();
        stats.healtPoint = 100;
        stats.armor = 1;
        stats.healthRegen = 0.5f;
        // The weapon's collider starts disabled; during an attack ClipEvents calls the weapon's
        // SwingStart and, after swingTime, SwingEnd.
        var weapon = Obj("Weapon", player, typeof(BoxCollider2D), typeof(ColdWeapon));
        weapon.tag = "weapon";
        weapon.transform.localPosition = new Vector3(1f, 0, 0);
        weapon.GetComponent<BoxCollider2D>().size = new Vector2(1.4f, 0.6f);
        weapon.GetComponent<BoxCollider2D>().enabled = false;
        Obj("Sprite", weapon, typeof(SpriteRenderer));
        // ClipEvents.Cast looks these up by name: the first child of "WeaponSpell" for the weapon
        // spell, and a child of "Spells" named after the item's spell. Both start empty here.
        Obj("WeaponSpell", player);
        Obj("Spells", player);
        Obj("Hip", Obj("Bones", player));
        // Player is added after all children exist, with its equipment set right away.
        player.AddComponent<Player>().equipment = equipment;
        return player;
    }

    /// <summary>The menu: its screens' animator, loading panel with tips, intro, map grid in pages, and upgrades.</summary>
    public static void Menu(EquipmentPreset equipment)
    {
        Obj("SaveController", null, typeof(SaveController));
        Obj("EventSystem", null, typeof(EventSystem));
        // The menu gets the player's figure without Arena's PlayerInput and FinishingSystem.
        PlayerObject(equipment);
        var canvas = new GameObject("Canvas");
        var loading = Obj("Panel Loading", canvas);
        var tips = Obj("Tips", loading);
        for (int i = 1; i <= 3; i++) Obj("Tip " + i, tips);
        loading.AddComponent<PanelLoading>().Set("holderTolltips", tips.transform);
        var intro = Obj("Intro", canvas, typeof(AnimationsLauncher));
        intro.GetComponent<AnimationsLauncher>().Set("intro", Obj("Intro Clip", intro));
        // The receiver Obj(...) is evaluated before Set's arguments, so GameObject.Find("Main
        // Menu") already finds the object made on this line.
        Obj("Main Menu", canvas, typeof(Animator), typeof(MainMenu)).GetComponent<MainMenu>()
            .Set("animator", GameObject.Find("Main Menu").GetComponent<Animator>()).Set("panelLoading", loading)
            .Set("panelMain", Obj("Panel Main", canvas)).Set("animationsLauncher", intro.GetComponent<AnimationsLauncher>());

        // The map button prefab holds a "Number" text and a "Boss Mark" that starts hidden.
        var button = Host.Prefab("Map Button", typeof(Button));
        Host.Build(() => { Obj("Number", button, typeof(Text)); Obj("Boss Mark", button).SetActive(false); });
        var pages = Obj("Pages", canvas);
        // There are three pages, each with a title and a rows holder. "Padding" is added after
        // them as the last child of "Pages".
        for (int i = 1; i <= 3; i++)
        {
            var page = Obj("Page " + i, pages, typeof(Image));
            Obj("Title", page, typeof(Text));
            Obj("Rows", page);
        }
        Obj("Padding", pages);
        Obj("Maps", canvas, typeof(ManagerPanelMaps)).GetComponent<ManagerPanelMaps>().Set("btn", button.transform)
            .Set("rowBtns", Host.Prefab("Row").transform).Set("btnEmpty", Host.Prefab("Empty Button").transform)
            .Set("horizontalGroup", pages.transform).Set("scrollbar", Obj("Scrollbar", canvas, typeof(Scrollbar)).GetComponent<Scrollbar>());

        var upgrades = Obj("Upgrades", canvas, typeof(UpgradeSystem));
        // There is one upgrade row per Property value. Its Sub button starts non-interactable, and
        // the step is 10 for HealthPoint and 0.1 for every other property.
        foreach (Property p in Enum.GetValues(typeof(Property)))
        {
            var row = Obj(p.ToString(), upgrades);
            var sub = Obj("Sub", row, typeof(Button)).GetComponent<Button>();
            sub.interactable = false;
            row.AddComponent<UpgradableProperty>().Set("property", p).Set("step", p == Property.HealthPoint ? 10f : 0.1f)
                .Set("txtAmount", Obj("Amount", row, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("btnAdd", Obj("Add", row, typeof(Button)).GetComponent<Button>()).Set("btnSub", sub);
        }
    }

    /// <summary>The level's canvas: timer, HUD, joystick, attack, jump and spell buttons, and the panels.</summary>
    public static GameObject Canvas(Player player, EquipmentPreset equipment)
    {
        var canvas = new GameObject("Canvas");
        Obj("TimerObject", canvas, typeof(Text));
        var hud = Obj("HUD", canvas);
        var bossBar = Obj("Healthbar Boss", hud);
        // The boss bar starts inactive until UI.ShowBossHealthbar, which Boss.Start calls.
        Obj("Bar", bossBar, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        bossBar.AddComponent<EnemyHB>().Set("bar", bossBar.transform.Find("Bar").GetComponent<Image>());
        bossBar.SetActive(false);
        var joystick = Obj("Joystick", hud, typeof(Image), typeof(InputJoystick));
        joystick.GetComponent<RectTransform>().sizeDelta = new Vector2(200, 200);
        // InputJoystick.Start takes child 0 as its handle, so "Handle" must stay the joystick's
        // first child.
        Obj("Handle", joystick, typeof(Image));
        // Autoplay finds this button by the name "btnAttack" and invokes its onClick.
        var attack = Obj("btnAttack", hud, typeof(Button));
        attack.GetComponent<Button>().onClick.AddListener(player.Attack);
        Obj("btnJump", hud, typeof(Button)).GetComponent<Button>().onClick.AddListener(player.GetComponent<PlayerInput>().Jumping);
        string[] buttons = { "Btn_Weapon_Spell", "Btn_Spell1", "Btn_Spell2" };
        for (int i = 0; i < 3; i++)
        {
            // The state is copied into a local variable on each pass, so that each listener keeps
            // its own state. Capturing i would leave every button with the loop's final value, 3,
            // which is out of range for SpellStates.
            var spell = SpellStates[i];
            var button = Obj(buttons[i], hud, typeof(SpellButton));
            // The slot is set by value at build time. Its index matches SpellStates, so slot 0 is
            // Weapon_Spell.
            button.GetComponent<SpellButton>().Set("equipment", equipment).Set("slot", i);
            button.GetComponent<Button>().onClick.AddListener(() => player.Spell(spell));
        }
        var rage = Obj("Ragebar", hud);
        Obj("Rage Fill", rage, typeof(Image)).GetComponent<RectTransform>().sizeDelta = new Vector2(200, 20);
        rage.AddComponent<Ragebar>().Set("bar", rage.transform.Find("Rage Fill").GetComponent<Image>()).Set("glow", Obj("Glow", rage));
        Obj("btn Change Color Blood", hud, typeof(Button));
        Obj("Damage Effect", hud, typeof(Animator), typeof(PlayerDamageEffect));

        // Of the panels, only pause and endless-over start inactive; level-completed and game-over
        // are left active.
        var pause = Obj("Panel Pause", canvas, typeof(Image));
        pause.AddComponent<PanelPause>().Set("holderButtons", Obj("Buttons", pause, typeof(Image)).GetComponent<Image>())
            .Set("joystick", joystick).Set("btnAttack", attack);
        pause.SetActive(false);
        var completed = Obj("Panel Level Completed", canvas);
        var gameOver = Obj("Panel Game Over", canvas);
        gameOver.AddComponent<PanelGameOver>().Set("txtGameOverMessage", Obj("Message", gameOver, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        var endless = Obj("Panel Endless Over", canvas);
        endless.SetActive(false);
        // UI is handed every panel, plus a new blood colour prefab from BloodColorPanel.
        canvas.AddComponent<UI>().Set("panelPause", pause).Set("panelLevelCompleted", completed)
            .Set("panelGameOver", gameOver).Set("panelEndlessLevelOver", endless).Set("panelChangeColorBlood", BloodColorPanel());
        Obj("EffectsHelper", canvas, typeof(EffectsHelper));
        Obj("Dev Text", canvas, typeof(Text), typeof(devText));
        return canvas;
    }

    /// <summary>The blood colour panel's prefab: a button per colour set, recolouring the blood effects' prefabs.</summary>
    static GameObject BloodColorPanel()
    {
        var colors = Host.Asset<ColorBloodHolder>("Color Blood");
        // There are two colour sets, one with two colours and one with three.
        colors.colorSets.Add(new ColorBloodHolder.ColorSet { colors = new[] { Color.red, new Color(0.5f, 0, 0) } });
        colors.colorSets.Add(new ColorBloodHolder.ColorSet { colors = new[] { Color.green, new Color(0, 0.5f, 0), Color.black } });
        var button = Host.Prefab("Color Button", typeof(Button));
        Host.Build(() => { Obj("Frame", button, typeof(Image)); Obj("Swatch", button, typeof(Image)); });
        var panel = Host.Prefab("Panel Change Color Blood");
        Host.Build(() => Obj("Buttons", panel));
        var bloods = new System.Collections.Generic.List<ParticleSystem>();
        // This loads the prefabs registered by RegisterPrefabs; without them, Resources.Load has
        // nothing to return for these keys.
        foreach (BloodType b in Enum.GetValues(typeof(BloodType)))
            bloods.Add(Resources.Load<GameObject>("Blood/" + b).GetComponent<ParticleSystem>());
        Host.Build(() => panel.AddComponent<PanelChangeColorBlood>().Set("colorBlood", colors).Set("bloods", bloods)
            .Set("btnSelectColor", button).Set("btnGroup", panel.transform.Find("Buttons")));
        return panel;
    }

    /// <summary>The endless map: waves from the queue, sent by two InfinitySpawners, with the next-wave message.</summary>
    public static void Endless(EquipmentPreset equipment, params InfinitySpawnerController.Queue[] waves)
    {
        var player = Arena(equipment);
        // Set returns the Map, so location is assigned on the same component.
        Obj("Map", null, typeof(Map)).GetComponent<Map>().Set("isInfinity", true).location = 1;
        var canvas = Canvas(player, equipment);
        Obj("Next Wave", canvas, typeof(Text), typeof(Animator), typeof(NextWaveMessage));
        var spawners = new GameObject("Infinity Spawners");
        // Two spawners are placed symmetrically at x = -12 and x = 12.
        foreach (var x in new[] { -12f, 12f })
            Obj("Spawner", spawners, typeof(InfinitySpawner)).transform.position = new Vector3(x, 0, 0);
        var controller = spawners.AddComponent<InfinitySpawnerController>()
            .Set("MaxEnemyForFirstWave", 2).Set("IncrementEnemiesForWave", 1).Set("EnemyOneTime", 3);
        // The given waves are appended to the controller's queue in argument order.
        controller.QueueEnamies.AddRange(waves);
    }

    /// <summary>A timed map: its clock, and spawners that send the given number of Enemy1 each.</summary>
    public static void Timed(int location, int number, int seconds, int enemiesPerSpawner, EquipmentPreset equipment)
    {
        var player = Arena(equipment);
        var map = Obj("Map", null, typeof(Map)).GetComponent<Map>();
        map.location = location;
        map.number = number;
        // Seconds are split into the map's clock. For example, 90 gives minute 1 and second 30.
        map.minute = seconds / 60;
        map.second = seconds % 60;
        Canvas(player, equipment);
        var spawners = Obj("Spawners", null);
        foreach (var x in new[] { -12f, 12f })
        {
            var s = Obj("Spawner", spawners, typeof(NewSpawner)).GetComponent<NewSpawner>();
            s.transform.position = new Vector3(x, 0, 0);
            // Each spawner sends count_enemy of Enemy1, the prefab registered under "Enemies/" in
            // RegisterPrefabs.
            s.enanies = Wrag.Enemy1;
            s.count_enemy = enemiesPerSpawner;
        }
        spawners.AddComponent<NewSpawnerController>();
    }
}
