/*
 * Stages a finishing move: each EnemyDestroyed event adds a rage point, a full bar enables the
 * stunning attack, and FinishHim then plays a scripted kill between the player and one enemy.
 * FinishHim picks a matching animator pair, sleeps all enemies, frames both fighters in the
 * Cinemachine target group, swaps animators and hides the HUD, while two static delegates run in
 * Update to follow the main camera and hold slow motion. EndFinishing undoes all of it. Start must
 * run first, as it fills the static scene references.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Cinemachine;
using TMPro;


public class FinishingSystem : MonoBehaviour
{
    /// <summary>
    /// Kills needed to fill rage and enable the stunning attack.
    /// </summary>
    [SerializeField] public int countSoulToRage;

    [SerializeField] private List<FinishingAnimators> finishingAnimators;
    private Wrag enemyTypes;

    /// <summary>
    /// Stunned enemies; ClearStunned resets their flag, destroys their label child and empties the
    /// list.
    /// </summary>
    public static List<Enemy> stunnedEnemies = new List<Enemy>();
    public static int ragePoint;
    public static bool globalEpic;                                   // определяет - есть ли в данный момент фаталити что-либо
    public static bool enableStunningAttack;

    [Range(0.1f, 0.8f)]
    [SerializeField] private float timeScale = 0.8f;
    private static float oldTimeScale,
                         oldFixedTime;


    /// <summary>
    /// Empty actions let Update call both unconditionally; FinishHim installs real work and
    /// EndFinishing puts the empty ones back.
    /// </summary>
    static private System.Action updateRenderPosition = () => { };
    static private System.Action timeScaleHandler = () => { };

    private static GameObject finishingRender;
    private static Camera main,
                          cameraFinishingRender;

    private static FinishingSystem instance;
    private static Player player;
    private static Enemy currentFinishOffEnemy;

    private static GameObject targetGroup;
    private static GameObject HUD;
    private static CinemachineTargetGroup.Target[] targets;
    private static CinemachineVirtualCameraBase vcam;
    private static CinemachineVirtualCameraBase vcamNoise;
    private static RuntimeAnimatorController oldPlayerAnimator;
    /// <summary>
    /// Ratio of time scale to fixed step taken in Start, used to shrink the fixed step with the
    /// time scale so physics keeps its real-time rate.
    /// </summary>
    private float divAmount;

    void Start()
    {
        finishingRender = GameObject.Find("Finishing Render");
        HUD = GameObject.Find("HUD");

        targetGroup = GameObject.Find("Target Group");
        vcam = GameObject.Find("CM vcam2 Near Cinematic").GetComponent<CinemachineVirtualCameraBase>();
        vcamNoise = GameObject.Find("CM vcam2 Noise").GetComponent<CinemachineVirtualCameraBase>();

        cameraFinishingRender = finishingRender.transform.Find("Camera").GetComponent<Camera>();

        if (finishingRender == null)
            Debug.LogError("Где блять - [Finishing Render] ???");

        player = GetComponent<Player>();
        main = Camera.main;
        instance = this;

        enableStunningAttack = false;
        finishingRender.SetActive(false);

        divAmount = Time.timeScale / Time.fixedDeltaTime;
        ragePoint = 0;
    }

    private void Update()
    {
        updateRenderPosition();
        timeScaleHandler();
    }

    public static void FinishHim(Enemy enemy)
    {
        ClearStunned();
        //Сохраняем старые таймскейлы
        oldTimeScale = Time.timeScale;
        oldFixedTime = Time.fixedDeltaTime;

        //Cохраняем аниматоры игрока, чтобы потом вернуть
        oldPlayerAnimator = player.GetComponent<Animator>().runtimeAnimatorController;


        //Получаем пары аниматоров
        AnimatorsPair data = GetAnimators(enemy);
        // GetAnimators returns a default pair when nothing matches, so a null player animator
        // means no move fits; EndFinishing then restores the saved player animator and state.
        if (data.playerAnimator == null)
        {
            Debug.Log("-=| НЕТ АНИМАТОРОВ! |=-");

            instance.EndFinishing();
            return;
        }

        // Для симуляции физики (нужна будет для удара ногой вращением чтобы этот удар обрабатывался корректно)
        foreach (var collider2d in enemy.collidersPart)
            collider2d.attachedRigidbody.simulated = true;

        Enemy[] enemies = FindObjectsOfType<Enemy>();
        foreach (var item in enemies)
        {
            item.Sleep();
        }


        targets = targetGroup.GetComponent<CinemachineTargetGroup>().m_Targets;

        // A fresh two-entry array replaces the group's targets so the camera frames only the
        // player and this enemy.
        targets = new CinemachineTargetGroup.Target[2];


        targets[0].target = player.transform;
        targets[0].weight = 1;
        targets[0].radius = 4.1f;

        targets[1].target = enemy.transform;
        targets[1].weight = 1;
        targets[1].radius = 4.1f;

        targetGroup.GetComponent<CinemachineTargetGroup>().m_Targets = targets;

      
        // Priority 15 brings in the near cinematic camera; EndFinishing sets it back to 9.
        vcam.m_Priority = 15;

        // Установка игрока в позицию напротив врага
        float sign = Mathf.Sign(player.transform.position.x - enemy.transform.position.x);
        // Example: enemy at x = 3, player at x = 7, distanceToEnemy 2 give sign 1 and place the
        // player at x = 5; Mathf.Sign(0) is 1, so an overlapping player goes right.
        player.transform.position = enemy.transform.position + new Vector3(sign * data.distanceToEnemy, 0, 0);


        var faceRight = new Vector3(0, 0, 0);
        var faceLeft  = new Vector3(0, 180, 0);
        // A player left of the enemy must face 0°, one on the right 180°; otherwise both flip, and
        // the next check then turns the enemy alone to face the player.
        if (sign < 0 && player.transform.eulerAngles != faceRight)
        {
            player.Flip();
            enemy.Flip();
        }
        else if (sign > 0 && player.transform.eulerAngles != faceLeft)
        {
            player.Flip();
            enemy.Flip();
        }

        if (sign > 0 && !enemy.IsRightFace())
            enemy.Flip();
        else if (sign < 0 && enemy.IsRightFace())
            enemy.Flip();

        // Установка аниматора игроку отвечающего за анимацию Фаталити
        player.Action = false;
        player.ForbidMove();
        player.GetComponent<Animator>().runtimeAnimatorController = data.playerAnimator;

        // Root motion lets the enemy's finishing clip move it.
        enemy.GetComponent<Animator>().applyRootMotion = true;
        enemy.GetComponent<Animator>().runtimeAnimatorController = data.enemyAnimator;
        enemy.MoveToFinishingLayer();

        DamageHelper.AddDamaged(enemy);
        finishingRender.SetActive(true);

        HUD.SetActive(false);

        updateRenderPosition = () =>
        {
            finishingRender.transform.position = main.transform.position;
            finishingRender.transform.localRotation = main.transform.localRotation;

            cameraFinishingRender.orthographicSize = main.orthographicSize;
        };

        // Example: divAmount 50 and timeScale 0.8 give a fixed step of 0.8 / 50 = 0.016.
        timeScaleHandler = () =>
        {
            Time.timeScale = instance.timeScale;
            Time.fixedDeltaTime = instance.timeScale / instance.divAmount;
        };
        globalEpic = true;
        instance.StartExecution(enemy);
        // Repeats the facing placement 0.3 s of scaled time later.
        instance.StartCoroutine(CheckPosEnemy(enemy, data));
    }

    static IEnumerator CheckPosEnemy(Enemy enemy, AnimatorsPair finishingData)
    {
        yield return new WaitForSeconds(0.3f);
        // Установка игрока в позицию напротив врага
        float sign = Mathf.Sign(player.transform.position.x - enemy.transform.position.x);
        player.transform.position = enemy.transform.position + new Vector3(sign * finishingData.distanceToEnemy, 0, 0);
    }

    public void SwitchNoiseCamera(float time)
    {
        vcamNoise.m_Priority = 16;
        // Invoke counts scaled time, so during slow motion the noise camera stays up longer in
        // real seconds.
        Invoke(nameof(ReturnFinishingVcam), time);
    }

    public void ReturnFinishingVcam()
    {
        vcamNoise.m_Priority = 9;
    }

    /// <summary>
    /// FinishHim also calls this to back out when no animator pair fits.
    /// </summary>
    public void EndFinishing()
    {
        vcam.m_Priority = 9;
        ragePoint = 0;
        finishingRender.SetActive(false);
        globalEpic = false;
        enableStunningAttack = false;
        HUD.SetActive(true);

        player.GetComponent<Animator>().runtimeAnimatorController = oldPlayerAnimator;

        updateRenderPosition = () => { };
        timeScaleHandler = () => { };

        Weapon[] weapons = FindObjectsOfType<Weapon>();
        foreach (var item in weapons)
        {
            item.stunningAttack = false;
        }

        // При выходе из режима фаталити их просыпаем 
        Enemy[] enemies = FindObjectsOfType<Enemy>();
        foreach (var item in enemies)
        {
            item.WakeUp();
        }
        EventSystem.TriggerEvent(EventKey.UpdateRagePoint);
        Time.timeScale = Map.normalTimeScale;
        Time.fixedDeltaTime = Map.normalFixedDeltaTime;
    }

    private void StartExecution(Enemy enemy)
    {}


    public static int GetCountStunned()
    {
        return stunnedEnemies.Count;
    }

    public static void AddStunned(Enemy enemy)
    {
        stunnedEnemies.Add(enemy);
    }

    public static void RemoveStunned(Enemy enemy)
    {
        stunnedEnemies.Remove(enemy);
    }

    /// <summary>
    /// The label is only looked up on enemies that still exist.
    /// </summary>
    public static void ClearStunned()
    {
        foreach (Enemy e in stunnedEnemies)
        {
            e.isStunned = false;

            if (e)
            {
                Transform t = e.transform.Find("Stunned Label(Clone)");

                if (t)
                    Destroy(t.gameObject);
            }
        }

        stunnedEnemies.Clear();
    }

    /// <summary>
    /// Example: with countSoulToRage 5, the fifth kill sets ragePoint to 5 and enables the stunning
    /// attack; further kills do nothing until ragePoint is reset to 0.
    /// </summary>
    private void OnDestroyEnemy()
    {
        if (ragePoint < countSoulToRage)
        {
            ragePoint ++;

            if (ragePoint >= countSoulToRage)
                enableStunningAttack = true;
            else enableStunningAttack = false;

            EventSystem.TriggerEvent(EventKey.UpdateRagePoint);
        }
    }

    /// <summary>
    /// Gathers every pair listing this enemy's type from the GENERIC set and from sets whose name
    /// occurs in the player's animatorName, then picks one at random; a type listed twice doubles
    /// that pair's chance.
    /// </summary>
    public static AnimatorsPair GetAnimators(Enemy enemy)
    {
        List<AnimatorsPair> matchingPairs = new List<AnimatorsPair>();
        foreach (var item in instance.finishingAnimators)
        {
            if (item.name == "GENERIC" || player.animatorName.IndexOf(item.name) >= 0)
            {
                foreach (var pair in item.pairsAnimators)
                {
                    var type = enemy.GetEnemyType();
                    MonoBehaviour.print(type);
                    foreach (var wr in pair.enemyTypes)
                        if (wr == type)
                            matchingPairs.Add(pair);
                }
            }
        }

        if (matchingPairs.Count > 0)
            return matchingPairs[Random.Range(0, matchingPairs.Count)];

        return new AnimatorsPair { };
    }
    

    /// <summary>
    /// Rage counts only while this component is enabled.
    /// </summary>
    private void OnEnable()
    {
        EventSystem.StartListening(EventKey.EnemyDestroyed, OnDestroyEnemy);
    }

    private void OnDisable()
    {
        EventSystem.StopListening(EventKey.EnemyDestroyed, OnDestroyEnemy);
    }

    /// <summary>
    /// One move: both animators, the x gap between fighters and the enemy types it applies to.
    /// </summary>
    [System.Serializable]
    public struct AnimatorsPair
    {
        public RuntimeAnimatorController playerAnimator;
        public RuntimeAnimatorController enemyAnimator;
        public float distanceToEnemy;
        public Wrag[] enemyTypes;
    }

    [System.Serializable]
    public struct FinishingAnimators
    {
        public string name;
        public List<AnimatorsPair> pairsAnimators;
    }
}
