/*
 * Runs endless waves: Start gathers the child spawners and starts NextWave, which sizes and powers
 * a wave from the wave number and spawns one enemy every 0.3 s in turn over the spawners while the
 * arena lock allows. WaveMonitoring then waits for the arena to empty, saves progress and starts
 * NextWave again, so the two coroutines alternate without end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfinitySpawnerController : MonoBehaviour
{
    int waveIndex;
    InfinitySpawner[] Spawners; // спавнеры

    [Header("--    Настройка Волн    --")]
    [SerializeField, Tooltip("Врагов на 1й волне")]
    int MaxEnemyForFirstWave;
    [SerializeField, Tooltip("На сколько увеличивать с каждой волной")]
    int IncrementEnemiesForWave;
    [SerializeField,Tooltip("Врагов на сцене одновременно")]
    int EnemyOneTime;
    [SerializeField]int AllEnemies;
    [SerializeField]int spawnerCount;
    [HideInInspector]
    public int AllCurrentEnemies;

    public static int currentWave;
    public static int countPassedWave; // Сколько пройдено волн
    [System.Serializable]
    public struct Queue   
    {

        [Header("--    Следующая волна    --")]
        public float the_power_of_the_enemy;
        public Wrag[] enemyTypes;
    }
   
    public List <Queue> QueueEnamies = new List <Queue>();

    [Header("--   Информация  --")]
    [SerializeField]float WavePower=1;
    

    public static InfinitySpawnerController instance = null;
    void Awake()
    {
        // The wave number is kept between sessions in PlayerPrefs, and a first run starts at wave
        // 1.
        if (PlayerPrefs.HasKey("CurrentWave"))
        {
            currentWave = PlayerPrefs.GetInt("CurrentWave");
        }
        else
        {
            currentWave = 1;
        }
        spawnerCount = gameObject.transform.childCount;
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    // Start is called before the first frame update
    void Start()
    {
        Spawners = GetComponentsInChildren<InfinitySpawner>();
        StartNextWave();
    }
    private IEnumerator WaveMonitoring()
    {
        // Battleground.Child rises with each spawn, and the wave counts as cleared once a
        // half-second check reads zero.
        while (Battleground.Child > 0)
        {
            yield return new WaitForSeconds(0.5f);
        } 
        Map.fearterOnMap += 3;
        currentWave++;
        countPassedWave++;
        if (countPassedWave >= 10) 
        {
            Advertising.ShowAds();
            countPassedWave = 0;
        }
        PlayerPrefs.SetInt("CurrentWave", currentWave);
        StartCoroutine(NextWave());
    }

    private IEnumerator NextWave()
    {
        yield return new WaitForSeconds(0.5f);
        NextWaveMessage.SayNextWave();
        yield return new WaitForSeconds(1f);
        // Past the list length, the entries cycle. With 5 entries, wave 7 gives 7%5-1 = 1, and
        // wave 10 gives -1, which becomes the last entry, 4. Wave 3 uses entry 2.
        if (currentWave >= QueueEnamies.Count)
        {
            waveIndex = currentWave % QueueEnamies.Count - 1;
            if (waveIndex < 0) waveIndex = QueueEnamies.Count-1;
        }
        else
        {
            waveIndex = currentWave - 1;
        }

        // Power grows 4% per wave, so wave 10 gives 1.4, and this multiplies the entry's base
        // power.
        WavePower = 1f + (currentWave*0.04f);
        Queue q = QueueEnamies[waveIndex];
        AllEnemies = MaxEnemyForFirstWave + (currentWave * IncrementEnemiesForWave);
        // The lowered cap is written back to the field, so later, larger waves keep it.
        if(AllEnemies < EnemyOneTime) 
        {
            EnemyOneTime = AllEnemies;
        }
        Wrag[] enemy = q.enemyTypes;
        AllCurrentEnemies = AllEnemies;
        float power = QueueEnamies[waveIndex].the_power_of_the_enemy * WavePower;
        print("Power a enemies =x"+ power);
        int i = 0;
        // Each Spawn lowers AllCurrentEnemies, so the loop ends after AllEnemies spawns; a locked
        // arena only skips that tick.
        while(AllCurrentEnemies>0) 
        {
            yield return new WaitForSeconds(0.300f);
            Battleground.instance.BGLock(EnemyOneTime);
            if (!Battleground.IsLocked) 
            {
                if (i == Spawners.Length)
                {
                    i = 0;
                }
                var randEnemy = UnityEngine.Random.Range(0, enemy.Length);
                Spawners[i].Spawn(enemy[randEnemy], power);
                i++;
            }
        }

        StartCoroutine(WaveMonitoring());
       
    }

    public void StartNextWave()
    {

        StartCoroutine(NextWave());
    }

}   
