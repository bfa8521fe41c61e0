using System.Collections;
using UnityEngine;

/// <summary>
/// Fills the Battleground on a timed map from its child NewSpawners, one enemy at a time, while the
/// Battleground is under its on-screen cap. AllCurrentEnemies is what is still to come.
/// </summary>
public class NewSpawnerController : MonoBehaviour
{
    public static int AllCurrentEnemies;

    [SerializeField, Tooltip("Врагов на сцене одновременно")]
    int EnemyOneTime = 3;
    [SerializeField]
    float delay = 0.5f;

    NewSpawner[] spawners;

    void Awake()
    {
        spawners = GetComponentsInChildren<NewSpawner>();
        AllCurrentEnemies = 0;
        foreach (var spawner in spawners)
            AllCurrentEnemies += spawner.count_enemy;
    }

    void Start()
    {
        StartCoroutine(Spawning());
    }

    IEnumerator Spawning()
    {
        int i = 0;
        while (AllCurrentEnemies > 0)
        {
            yield return new WaitForSeconds(delay);
            Battleground.instance.BGLock(EnemyOneTime);
            if (!Battleground.IsLocked)
            {
                // Spawners take turns; one that has sent all its enemies is passed over.
                NewSpawner next = null;
                for (int tries = 0; tries < spawners.Length && next == null; tries++, i++)
                {
                    if (spawners[i % spawners.Length].count_enemy > 0)
                        next = spawners[i % spawners.Length];
                }
                if (next == null)
                    yield break;
                next.Spawn();
            }
        }
    }
}
