using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>A timed map loaded from its scene, as the example builds it, with helpers that act as the player.</summary>
public abstract class LevelTest : SceneTest
{
    protected Player player;
    protected Stats playerStats;
    protected EquipmentPreset equipment;

    /// <summary>Registers the prefabs and the scene that build makes with the equipment, loads it and runs its first frame.</summary>
    protected void Load(string scene, System.Action<EquipmentPreset> build, System.Action<EquipmentPreset> before = null)
    {
        equipment = Level.Equipment(Level.Scythe());
        before?.Invoke(equipment);
        Level.RegisterPrefabs();
        SceneManager.Register(scene, () => build(equipment));
        SceneManager.Build(scene);
        player = Object.FindObjectOfType<Player>();
        playerStats = player.GetComponent<Stats>();
        Host.Frame();
    }

    protected void Timed(int perSpawner = 0, int seconds = 90, System.Action<EquipmentPreset> before = null, System.Action more = null) =>
        Load("map1", e => { Level.Timed(1, 1, seconds, perSpawner, e); more?.Invoke(); }, before);

    /// <summary>An enemy (by default Enemy1) sent by a spawner placed at x.</summary>
    protected Enemy Spawn(float x, GameObject prefab = null)
    {
        var spawner = Object.FindObjectOfType<NewSpawner>();
        if (prefab) spawner.enemy = prefab;
        spawner.transform.position = new Vector3(x, 0, 0);
        spawner.Spawn();
        var arena = Battleground.instance.transform;
        return arena.GetChild(arena.childCount - 1).GetComponent<Enemy>();
    }

    /// <summary>A prefab part: made under the prefab, so it gets no messages until the prefab is copied.</summary>
    protected static GameObject Part(GameObject parent, string name, float x, float y, params System.Type[] components)
    {
        GameObject part = null;
        Host.Build(() => part = Level.Obj(name, parent, components));
        part.transform.localPosition = new Vector3(x, y, 0);
        return part;
    }

    /// <summary>The two events an enemy's death raises.</summary>
    protected static void Kill(int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            EventSystem.TriggerEvent(EventKey.EnemyDestroyed, new EnemyDestroyedEventData(1, 1));
            EventSystem.TriggerEvent(EventKey.EnemyDestroyed);
        }
    }

    protected static void Swing()
    {
        GameObject.Find("btnAttack").GetComponent<Button>().onClick.Invoke();
        Host.Run(0.35f);
    }
}
