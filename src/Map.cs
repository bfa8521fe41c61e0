using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class Map : MonoBehaviour
{

    [Header("--  Уровень Бесконечный???   --")]
    [SerializeField] bool isInfinity = false;
    Text Timer;
    [Header("--    Продолжительноость Уровня   --")]
    public int minute;
    public int second;// длительность выставлять в инспекторе на каждый отдельный уровень
    [Header("--_________________________--")]
    [Header("--    Номер локации и Номер Карты  --")]
    [SerializeField]
    public int location;  // 8 карт на одной локации 
    [SerializeField]
    public int number;
    [Header("-- Бонус за уровень --")]
    [SerializeField] int BonusExp;

    public readonly static int countMapsOnLocation = 8;

    [Space(8)]
    public static int Location;
    public static bool lvlActive;
    public static int coinsOnMap;
    public static int fearterOnMap;  // пера
    public static int bonus_exp;
    public static int expOnMap; // количество экспы которая будет начислена за уровень
    public static float normalTimeScale;      // нормализованные данные времени
	public static float normalFixedDeltaTime;
    [HideInInspector]
    public GameTime2 timer;
    [HideInInspector]
    public static bool isFinished;           // пройдена или нет
    public  static Map instance;
    public static int countStartMap;

    /// <summary>
    /// Reads saved progress before the completion flag and map index are used.
    /// </summary>
    private void Awake()
    {
       
        Application.targetFrameRate = 60;
        SaveController.LoadData();
        instance = this;
        normalTimeScale = Time.timeScale;
		normalFixedDeltaTime = Time.fixedDeltaTime;        lvlActive = true;// на уровне ли 
       
        if (isInfinity)
        {
            Location = location = 1; // всегда первая делаем всегда волну за волной сначала пока не уроним игру
            StartCoroutine(AlterUpdate());
        }
        else 
        {
            SaveController.LoadData();
            isFinished = SaveController.completedMaps[GetMapIndex()];  // сохранение уровня/пройден он или нет
            bonus_exp = BonusExp; // возможность задать бонус экспы в зависминости от выбраного уровня  уровень пройден или нет

            Location = location;
            StartCoroutine(AlterUpdate());
		    
        }
        Application.targetFrameRate = 60;
    }
    public int GetMapIndex()
    {
        // Maps are numbered from 1 within a location, e.g. location 2, map 3 gives index 10.
        return countMapsOnLocation * (location - 1) + instance.number - 1;
    }
    // Start is called before the first frame update
    void Start()
    {
        Timer = GameObject.Find("TimerObject").GetComponent<Text>();
        if (isInfinity)
        {
            timer = new GameTime2();
        }
        else 
        {
            timer = new GameTime2{Second=second,Minute= minute,Millisecond=100};
        }
        Analytics.AddAnalEvent("Map Number" + GetMapIndex().ToString(), 0);
        Analytics.AddAnalEvent("All Coins", ShopManager.coins);
        countStartMap++;
    }
    /// <summary>
    /// The statics outlive the scene, so per-map counters are zeroed each time the map is enabled.
    /// </summary>
    private void OnEnable()
    {
        coinsOnMap =0;
        fearterOnMap = 0;
        expOnMap=0;
        EventSystem.StartListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, CountKill);
        EventSystem.StartListening(isInfinity ? EventKey.PlayerDestroy : EventKey.LevelCompleted, Credit);
    }

    private void OnDisable()
    {
        EventSystem.StopListening<EnemyDestroyedEventData>(EventKey.EnemyDestroyed, CountKill);
        EventSystem.StopListening(isInfinity ? EventKey.PlayerDestroy : EventKey.LevelCompleted, Credit);
    }

    void CountKill(EnemyDestroyedEventData kill)
    {
        coinsOnMap += kill.coins;
        expOnMap += kill.exp;
    }

    /// <summary>
    /// The earnings of the map go to the saves when it is completed, or when the endless run ends; a timed map
    /// adds its bonus exp, and is then marked completed and the next one opened. A boss map hears
    /// LevelCompleted from the boss and from its own check, so the credit is taken once.
    /// </summary>
    void Credit()
    {
        EventSystem.StopListening(isInfinity ? EventKey.PlayerDestroy : EventKey.LevelCompleted, Credit);
        ShopManager.coins += coinsOnMap;
        ShopManager.fearters += fearterOnMap;
        UpgradeSystem.exp += expOnMap + (isInfinity ? 0 : bonus_exp);
        if (!isInfinity)
        {
            SaveController.completedMaps[GetMapIndex()] = true;
            OpenNextMap();
        }
        SaveController.SaveData();
    }
 

    private void Defeat()
    {
        Timer.text = "Defeat";
    }
    public void OpenNextMap()
    {
        if (!isInfinity) 
        {
            int j = number - 1; // индекс первой карты= 0
            j += (location - 1) * countMapsOnLocation; // второй локации = 8 
            int dindex = j + 1;
            try
            {
                // The last map has no successor, so nothing is unlocked for it.
                if (dindex < SaveController.accessToMaps.Length)
                {
                    SaveController.accessToMaps[dindex] = true;
                    SaveController.SaveData();
                }
            }
            catch (System.Exception) {}
        }
    }



    void Update()
    {
        if (lvlActive)
        {
            if (isInfinity)
            {
                if (Time.timeScale > 0)
                {
                    // Dividing by timeScale counts real seconds, so slow motion does not slow the
                    // clock; a scale of 0 (pause) is skipped, which also avoids dividing by zero.
                    timer.AddTime(Time.deltaTime / Time.timeScale);
                    Timer.text = timer.FormattedTime();
                }
            }
            else 
            {
                if (Time.timeScale > 0)
                {
                    timer.DeleteTime(Time.deltaTime / Time.timeScale);
                    Timer.text = timer.FormattedTime();
                }
                // The countdown ends only at exactly zero in all three fields.
                if (timer.Minute == 0 && timer.Second == 0 && timer.Millisecond == 0)
                {


                    // Clearing lvlActive stops this check from firing again and ends AlterUpdate;
                    // the defeat text shows after 1 s, then game over after 2 s.
                    Invoke("Defeat", 1);
                    lvlActive = false;
                    Invoke("GameOver", 2);
                }
            }
        }
    }

    private IEnumerator AlterUpdate()
    {
        while (lvlActive)
        {
            yield return new WaitForSeconds(0.5f);
            if (!isInfinity) {
                // A timed map is won only when nothing is left to spawn and no enemy remains in
                // the arena.
                if (NewSpawnerController.AllCurrentEnemies==0 && Battleground.instance.transform.childCount == 0)   // если врагов всех убили и на арене их нет
                {
                   
                    // Invoke looks the method up by name, so renaming LevelCompleted breaks it.
                    Invoke("LevelCompleted", 1);  // то выводим и засчитываем уровень как пройденный
                    lvlActive = false;
                }
            }
        }
    }

    #region AnalitycPlayer

    void OnApplicationFocus(bool focus)
    {
        if (!focus)
        {
            Analytics.AddAnalEvent("time_in_game " + MainMenu.GetTimeInGame().ToString()+" : "+countStartMap.ToString(), 0);
            Analytics.AddAnalEvent("time_total " + MainMenu.timeInGameTotal.ToString(), 0);
        }
        else
        {
            MainMenu.SetTimeStartGame();
        }
    }
    #endregion



    void LevelCompleted()
    {
        EventSystem.TriggerEvent(EventKey.LevelCompleted);
    }
    void GameOver()
    {
        EventSystem.TriggerEvent(EventKey.GameOver);
        EventSystem.TriggerEvent<string>(EventKey.GameOver, "TIME OVER");
    }

    public static bool IsInfinity()// перечислим условия при которых уровень бесконечный
    {
        return instance.isInfinity;
    }


}
