/*
 * Drives a physics-based enemy from spawn to ragdoll death. Awake caches components and scene
 * objects, Start scales the stats, and OnEnable starts the PlayerDetector coroutine, which every
 * 0.1–2 seconds points direcionX toward the player; FixedUpdate feeds direcionX to Move. Damage,
 * Eating, Sleep and the K key zero direcionX, and isStunned freezes steering and turns ColdWeapon
 * hits into finishing moves. Weapon collisions spawn effects, deal damage and may start Stun,
 * while Destroy raises EnemyDestroyed, hands the body to the PullOfDeath object and switches the
 * bones under hip to ragdoll physics.
 */
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.Events;


[System.Serializable]
[RequireComponent(typeof(Stats))]
public abstract class Enemy : MonoBehaviour, IDestroyable
{
    [Header("Рандомное хп")]
    [Tooltip("если тру хп рандоиное")]
    public bool randomhp;
    [Tooltip("Множетель максимального здоровья, минимальное здоровье берется из статси умножается на множетель получаем максимальное значение хп")]
    [Range(1, 10)]
    public int HpMultipler = 3;
    /// <summary>
    /// Health after Increeser has scaled it, recorded in Start.
    /// </summary>
    public float StartHp;
    public float speed = 10f;
    public GameObject Eye;
    public bool facingRight = true;
    public Rank ranked;
    /// <summary>
    /// Steering strength: PlayerDetector sets direcionX to ±animationSpeed/10, so 10 gives full
    /// speed and 0 stands still; FixedUpdate clamps it to 0–10 every step.
    /// </summary>
    [Range(0, 10)]
    public float animationSpeed;
    [Range(0.8f, 10)]
    public float distanceToAttack = 1.7f;
    /// <summary>
    /// Seconds Stun keeps the enemy asleep before calling WakeUp.
    /// </summary>
    public float timeStun = 1.8f;
    public LayerMask m_WhatIsGround;
    public Transform m_GroundCheck;

    private Vector3 v_faceRight = new Vector3(0, 0, 0);
    private Vector3 v_faceLeft = new Vector3(0, 180, 0);
    private Vector3 vecRight, vecLeft;

    [SerializeField] private bool randomSpeed;


    [Space(5)] [Header("Ссылки на внутренние объекты")] public Transform hip;
    /// <summary>
    /// Sprite meshes used during a finishing move; MoveToFinishingLayer activates them and
    /// ReturnOriginLayer hides them again.
    /// </summary>
    [SerializeField] private List<Anima2D.SpriteMeshInstance> meshes;
    /// <summary>
    /// Body-part colliders that SpawnBlood tests for nearby ColdWeapon colliders.
    /// </summary>
    [SerializeField] public List<Collider2D> collidersPart;

    [HideInInspector] public Animator m_Anim;
    [HideInInspector] public Vector3 playerPos;
    [HideInInspector] public Transform player;
    /// <summary>
    /// True while Stun runs; blocks steering in PlayerDetector and makes a ColdWeapon hit call
    /// FinishingSystem.FinishHim instead of dealing damage.
    /// </summary>
    [HideInInspector] public bool isStunned;

    /// <summary>
    /// Set by Eating when it stops the detector, so the same call knows to start it again.
    /// </summary>
    [HideInInspector] public bool playerDetectorCorutineStopped;
    /// <summary>
    /// Adjusted only by Eating as it stops and restarts the detector; starts from OnEnable, WakeUp
    /// and the Q key do not change it.
    /// </summary>
    [SerializeField] private int corutinecount;
    /// <summary>
    /// Handle of the latest PlayerDetector, replaced on every restart so StopCoroutine targets the
    /// current one.
    /// </summary>
    [HideInInspector] public Coroutine playerDetectorCorout;


    // Слот комнаты смерти. Так же ищем объект комнаты смерти, на случай если в пуле больше одного объекта
    private Transform _PullOfDeath;
    [HideInInspector] public PullOfDeath dedpull;


    const float k_GroundedRadius = .2f;
    private Rigidbody2D m_Rigidbody2D;
    private Collider2D[] _mainColliders;
    private FixedJoint2D fixedJoint;
    [HideInInspector] public Stats stat;
    /// <summary>
    /// Shared by all enemies and reloaded from Resources in each Awake; Destroy spawns soul, and
    /// Stun parents a copy of stunedLabel under the enemy.
    /// </summary>
    public static GameObject soul;
    public static GameObject stunedLabel;



    /// <summary>
    /// Current wait between detector passes, rerolled on each pass.
    /// </summary>
    [HideInInspector] public float delayDetect;

    /// <summary>
    /// Speed factor from 1 to 1.2 rolled in Awake and multiplied into every Move step.
    /// </summary>
    private float randomCoefficient;
    /// <summary>
    /// Signed movement input read by Move each FixedUpdate; its sign chooses the facing and its
    /// magnitude scales speed.
    /// </summary>
    [HideInInspector] public float direcionX;



    /// <summary>
    /// Scales health and damage by Map.Location and Battleground.globalPower; Start calls it once,
    /// after Awake has assigned stat. Example with randomhp, r = 2, Location 1.5, globalPower 1:
    /// health 100 becomes 100 × 2 × 1.5 × 0.7 = 210 and damage 10 becomes 15.
    /// </summary>
    public virtual void Increeser()
    {
        int minMul = 1;
        if (randomhp == true)
        {
            // Integer Range excludes its maximum, so this rolls 1 to HpMultipler inclusive, 1–3 by
            // default.
            float r = UnityEngine.Random.Range(minMul, HpMultipler + 1);
            GetComponent<Stats>().healtPoint *= r * (Map.Location);
        }
        else
        {
            GetComponent<Stats>().healtPoint *= Map.Location;
        }
        stat.damage *= Map.Location;
        stat.healtPoint *= Battleground.globalPower*0.7f;
        stat.damage *= Battleground.globalPower;
    }

    public virtual void Awake()
    {
        // vecLeft keeps the spawn scale and vecRight mirrors x; Flip assigns vecLeft whenever
        // facingRight becomes true, matching its default of true.
        vecRight = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
        vecLeft = new Vector3(transform.localScale.x, transform.localScale.y, transform.localScale.z);
        // search pull
        if (GameObject.Find("PullOfDeath"))
        {
            _PullOfDeath = GameObject.Find("PullOfDeath").transform;
        }

        dedpull = _PullOfDeath.GetComponent<PullOfDeath>();

        // Needs a Player-tagged object at Awake; its transform is reused for steering, knockback
        // and ragdoll direction.
        player = GameObject.FindGameObjectWithTag("Player").transform;
        stat = GetComponent<Stats>();
        m_Anim = GetComponent<Animator>();

        m_Rigidbody2D = GetComponent<Rigidbody2D>();
        _mainColliders = GetComponents<Collider2D>();

        // Created disabled and enabled only by AttachToHip during Destroy, tying this body to the
        // ragdoll hip.
        fixedJoint = gameObject.AddComponent<FixedJoint2D>();
        fixedJoint.enabled = false;

        randomCoefficient = UnityEngine.Random.Range(1f, 1.2f);

        soul = Resources.Load<GameObject>("Soul");
        stunedLabel = Resources.Load<GameObject>("Stunned Label");

    }
    
    public virtual void Start()
    {
        Increeser();
        // Recorded after scaling, so StartHp holds the boosted value.
        StartHp = stat.healtPoint;

        // No detector has been stopped yet, so this only clears the animator's Eating flag.
        Eating(false);

    }

    public virtual void FixedUpdate()
    {

        if (player)
            playerPos = player.position;

        animationSpeed = Mathf.Clamp(animationSpeed, 0, 10);
        // Inside FixedUpdate Time.deltaTime equals the fixed step. Example: animationSpeed 5 gives
        // direcionX 0.5; with speed 10 and coefficient 1.1 the enemy covers 5.5 units per second.
        Move(direcionX);

    }

    public virtual void Attack()
    {
        EventSystem.TriggerEvent(EventKey.DamageOnPlayer, stat.damage);
    }

    public virtual void Damage(float value)
    {
        // Halts walking until the detector's next pass sets a direction again.
        direcionX = 0;

        // Knockback points away from the player; the impulse is 25–38 times the mass (int Range
        // excludes 39), so the velocity change is 25–38 whatever the mass.
        Vector3 v = (transform.position - player.position).normalized;
        float rate = UnityEngine.Random.Range(25, 39) * m_Rigidbody2D.mass;
        m_Rigidbody2D.AddForce(v * rate, ForceMode2D.Impulse);

        stat.OnDamage(value);

    }

    public Wrag GetEnemyType()
    {
        // Strips the clone suffix and returns the first value, in Enum.GetValues order, whose name
        // occurs anywhere in the object name; with no match it returns Wrag.Enemy1.
        string id = this.gameObject.name.Replace("(Clone)", string.Empty);
        var vals = Enum.GetValues(typeof(Wrag));
        foreach (var val in vals)
        {
            if (id.IndexOf(val.ToString()) >= 0) { return (Wrag)val; }
        }
        return Wrag.Enemy1;
    }

    void Update()
    {
        // K stops the detector, which would otherwise set direcionX again on its next pass, and
        // halts the enemy.
        if (Input.GetKeyDown(KeyCode.K))
        {
            StopCoroutine(playerDetectorCorout);
            direcionX = 0;
            Move(0);
        }

        // Q shows Eye and restarts the detector, which waits its initial 0.6–2 s before steering.
        if (Input.GetKeyDown(KeyCode.Q))
        {
            Eye.SetActive(true);
            StopCoroutine(playerDetectorCorout);
            playerDetectorCorout = StartCoroutine(PlayerDetector());
        }
    }

    public void Move(float move)
    {
        // The walk blend gets only the magnitude; facing is handled by Flip.
        if (m_Anim)
        {
            //Устанавливаем скорость передвижения
            m_Anim.SetFloat("Speed", Mathf.Abs(move));
        }

        // A zero move keeps the current facing.
        if ((move > 0) && (!facingRight))
        {
            Flip();
        }
        else if ((move < 0) && (facingRight))
        {
            Flip();
        }

        // Translates the transform in world space rather than setting Rigidbody2D velocity;
        // distance per call is move × speed × randomCoefficient × step time.
        transform.Translate(new Vector3(move * speed * randomCoefficient * Time.deltaTime, 0, 0), Space.World);
    }

    public void Flip()
    {
        facingRight = !facingRight;
        if (facingRight)
        {
            transform.localScale = vecLeft;
        }
        else
        {
            transform.localScale = vecRight;
        }
    }

    public bool IsRightFace()
    {
        return facingRight;
    }
    public virtual IEnumerator PlayerDetector()
    {
        // The first wait is 0.6–2 s, so enemies spawned together start steering at different
        // moments; realtime waits keep counting when Time.timeScale is 0.
        delayDetect = UnityEngine.Random.Range(0.6f, 2f);

        while (true)
        {

            // Бездна ждет...
            yield return new WaitForSecondsRealtime(delayDetect);


            // Falling below y = −20 runs the full death sequence.
            if (transform.position.y < -20)
            {
                Destroy();
            }


            // Later passes wait 0.1–2 s.
            delayDetect = UnityEngine.Random.Range(0.1f, 2f);

            if (!isStunned)
            {


                // Equal x leaves direcionX unchanged; while stunned it keeps the zero that Sleep
                // set.
                if (playerPos.x < transform.position.x)
                {
                    direcionX = -1f * (animationSpeed / 10);
                }
                else if (playerPos.x > transform.position.x)
                {
                    direcionX = 1f * (animationSpeed / 10);
                }
            }

        }

    }

    /// <summary>
    /// With eat true and the detector running, it is stopped, flagged, and in the same call started
    /// again, so direcionX stays zero until the new coroutine's first 0.6–2 s wait ends;
    /// OnTriggerStay2D repeats this every physics step while the player is in range. With eat false
    /// and nothing flagged, only the animator's Eating flag changes.
    /// </summary>
    public virtual void Eating(bool eat)
    {

        if (m_Anim)
        {
            m_Anim.SetBool("Eating", eat);

            if (eat == true)
            {
                if (playerDetectorCorutineStopped == false)
                {
                    StopCoroutine(playerDetectorCorout);
                    corutinecount -= 1;

                    playerDetectorCorutineStopped = true;
                }
                direcionX = 0;
            }
            if (playerDetectorCorutineStopped == true)
            {
                playerDetectorCorutineStopped = false;
                playerDetectorCorout = StartCoroutine(PlayerDetector());
                corutinecount += 1;
            }
        }
    }


    public virtual void OnTriggerEnter2D(Collider2D collider)
    {
    }

    public virtual void OnTriggerExit2D(Collider2D collider)
    {
        // Leaving the trigger clears the eating state.
        if (collider.gameObject == player.gameObject)
        {
            Eating(false);
        }
    }

    public virtual void OnTriggerStay2D(Collider2D collider)
    {

        if (collider.gameObject == player.gameObject)
        {
            // Range is measured from the cached playerPos, which FixedUpdate refreshes.
            if (Vector3.Distance(playerPos, transform.position) < distanceToAttack)
            {
                Eating(true);

            }
            else if (Vector3.Distance(playerPos, transform.position) >= distanceToAttack)
            {
                Eating(false);
            }
            else
            {
                Eating(false);
            }
        }

    }

    /// <summary>
    /// Waits half a second, then rerolls randomCoefficient in the same 1–1.2 range when randomSpeed
    /// is set.
    /// </summary>
    private IEnumerator RandomSpeed()
    {
        yield return new WaitForSeconds(0.5f);
        if (randomSpeed == true)
        {
            randomCoefficient = UnityEngine.Random.Range(1f, 1.2f);
        }
    }
    public virtual void OnCollisionEnter2D(Collision2D col)
    {
        // A weapon hit counts only when DamageHelper has not already registered this enemy;
        // AddDamaged below registers it.
        if (col.collider.tag == "weapon" && !DamageHelper.IsDamaged(this))
        {
            if (!isStunned)
            {

                DamageHelper.AddDamaged(this);

                Vector2 v = transform.position;

                // Effects appear at the last contact point, or at the enemy's own position when no
                // contacts are reported.
                if (col.contacts.Length > 0)
                {
                    v = col.contacts[col.contacts.Length - 1].point;
                }

                PoolObjects.Spawn(Poolable.SplashHitWave, v, 1f);
                PoolObjects.Spawn(GetRandomSplash(), v, 5f);

                Blood.Spawn(transform, v);
                Damage(col.collider.GetComponent<Weapon>().damage);

                // Stun starts only when the hit left the enemy alive, the weapon stuns, and fewer
                // than five enemies are currently stunned.
                if (stat.healtPoint > 0 && col.collider.GetComponent<Weapon>().stunningAttack
                    && FinishingSystem.GetCountStunned() < 5)
                {
                    StartCoroutine(Stun());
                }

            }
            else if (col.collider.GetComponent<ColdWeapon>())
            {
                // A stunned enemy takes no damage from weapons; a ColdWeapon hands it to the
                // finishing system instead.
                FinishingSystem.FinishHim(this);
            }

        }
        else if (col.gameObject.layer == 19 && !GetComponent<Boss>())
        {
            // Reached when the collider is not a weapon or the hit was already registered;
            // touching layer 19 kills any enemy without a Boss component.
            Destroy();
        }

    }

    /// <summary>
    /// Sleep stops steering and hides Eye, and the enemy stays registered with FinishingSystem for
    /// timeStun seconds; WakeUp restarts the detector before isStunned clears.
    /// </summary>
    public virtual IEnumerator Stun()
    {
        isStunned = true;
        Sleep();

        // The copy is named "Stunned Label(Clone)", the name Destroy looks up to remove it.
        GameObject label = Instantiate(stunedLabel, transform, true);
        label.transform.localPosition = new Vector3(0, 0, -1);

        FinishingSystem.AddStunned(this);

        yield return new WaitForSeconds(timeStun);

        WakeUp();

        FinishingSystem.RemoveStunned(this);
        Destroy(label);

        isStunned = false;
    }


    /// <summary>
    /// Each part collider within 1.1 units of a ColdWeapon adds its position once per such weapon
    /// collider, and the last weapon found sets col; blood spawns at the average position, parented
    /// to a part collider lying within 0.3 of it.
    /// </summary>
    public void SpawnBlood(float angleZ)
    {
        Collider2D col = null;
        List<float> xes = new List<float>();
        List<float> yes = new List<float>();

        foreach (var item in collidersPart)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(item.transform.position, 1.1f);
            foreach (var i in cols)
            {
                if (i.GetComponent<ColdWeapon>())
                {
                    xes.Add(item.transform.position.x);
                    yes.Add(item.transform.position.y);
                    col = i;
                }
            }
        }

        if (xes.Count > 0)
        {
            Vector3 v = new Vector3(xes.Average(), yes.Average(), 0);

            Collider2D[] cols = Physics2D.OverlapCircleAll(v, 0.3f);
            Transform t = null;

            foreach (var i in cols)
            {
                foreach (var c in collidersPart)
                {
                    if (i == c) { t = i.transform; }
                }
            }

            // Mirrors the angle by side: enemy at x = 5 and weapon at x = 3 gives sign +1 and
            // keeps it; with the enemy on the left it is negated.
            angleZ *= Mathf.Sign(transform.position.x - col.transform.position.x);

            Blood.Spawn(t, v, angleZ, BloodType.Burst);
            PoolObjects.Spawn(GetRandomSplash(), t, v, 5f);
        }
    }

    /// <summary>
    /// Paired with ReturnOriginLayer: puts the meshes on layer 15 and shows them while hiding the
    /// skinned renderer, which the other method reverses.
    /// </summary>
    public void MoveToFinishingLayer()
    {
        //Перемещаем спрайты с меш рендер на слой завершения удара

        foreach (var item in meshes)
        {
            item.gameObject.layer = 15;
            item.gameObject.SetActive(true);
        }
        if (GetComponent<SkinnedMeshRenderer>())
        {
            GetComponent<SkinnedMeshRenderer>().enabled = false;
        }
    }

    public void ReturnOriginLayer()
    {
        foreach (var item in meshes)
        {
            item.gameObject.layer = 12;
            item.gameObject.SetActive(false);
        }

        gameObject.layer = 12;
        GetComponent<SkinnedMeshRenderer>().enabled = true;

    }

    /// <summary>
    /// An exception from stopping the detector is caught and printed so the rest of Sleep still
    /// runs.
    /// </summary>
    public virtual void Sleep()
    {
        try
        {
            StopCoroutine(playerDetectorCorout);
        }
        catch (Exception)
        {
            print("Карутина не запущена");

        }
        direcionX = 0;
        // Move(0) also sets the animator Speed to zero.
        Move(0);

        if (Eye)
        {
            Eye.SetActive(false);
        }
        m_Anim.SetBool("Eating", false);
    }


    /// <summary>
    /// Starts a new detector only when a handle was stored before, which OnEnable ensures; it does
    /// not stop an existing one, so Stun calls it after Sleep.
    /// </summary>
    public virtual void WakeUp()
    {
        if (Eye)
        {
            Eye.SetActive(true);
        }
        if (playerDetectorCorout != null)
            playerDetectorCorout = StartCoroutine(PlayerDetector());
    }

    public void OnPlayerDestroy()
    {
        Sleep();
    }

    void GameOver()
    {
        Sleep();
    }

    public virtual void LevelEnd()
    {

    }

    /// <summary>
    /// Each enable starts a fresh detector and subscribes three handlers; OnDisable removes the
    /// same three and stops every coroutine on this component, including the detector and a running
    /// Stun.
    /// </summary>
    public void OnEnable()
    {
        playerDetectorCorout = StartCoroutine(PlayerDetector());

        EventSystem.StartListening(EventKey.PlayerDestroy, OnPlayerDestroy);
        EventSystem.StartListening(EventKey.GameOver, GameOver);
        EventSystem.StartListening(EventKey.LevelCompleted, LevelEnd);
    }

    public void OnDisable()
    {
        EventSystem.StopListening(EventKey.PlayerDestroy, OnPlayerDestroy);
        EventSystem.StopListening(EventKey.GameOver, GameOver);
        EventSystem.StopListening(EventKey.LevelCompleted, LevelEnd);
        StopAllCoroutines();
    }

    /// <summary>
    /// A zero direction, the default, makes RagdollEnabled push parts away from the player; a
    /// non-zero vector is applied as an impulse. Calls below that pass an object, such as
    /// Destroy(GetComponent&lt;Animator&gt;()), resolve to Unity's Object.Destroy, not this method.
    /// </summary>
    public virtual void Destroy(Vector3 direction = new Vector3())
    {
        if (SoundManager.instance)
        {
            SoundManager.instance.RandomEffect(SoundHelper.Instance.EnemyScream); // play sounds            

        }
        dedpull.GetBody(this.gameObject); // Перенос в комнату Смерти... 

        direcionX = 0;
        hip.GetComponent<Rigidbody2D>().simulated = true;

        // Walks up to three levels below hip, descending only through children that have a
        // Rigidbody2D.
        for (int i = 0; i < hip.childCount; i++)
        {
            if (hip.GetChild(i).GetComponent<Rigidbody2D>())
            {
                RagdollEnabled(hip.GetChild(i), direction);

                for (int j = 0; j < hip.GetChild(i).childCount; j++)
                {
                    if (hip.GetChild(i).GetChild(j).GetComponent<Rigidbody2D>())
                    {
                        RagdollEnabled(hip.GetChild(i).GetChild(j), direction);

                        for (int k = 0; k < hip.GetChild(i).GetChild(j).childCount; k++)
                        {
                            if (hip.GetChild(i).GetChild(j).GetChild(k).GetComponent<Rigidbody2D>())
                            {
                                RagdollEnabled(hip.GetChild(i).GetChild(j).GetChild(k), direction);
                            }
                        }
                    }

                }
            }
        }

        // With the Animator removed, physics alone moves the bones.
        Destroy(GetComponent<Animator>());
        AttachToHip();

        foreach (var item in _mainColliders)
        {
            item.enabled = false;
        }

        // Int Range excludes its maximum, so +1 makes MaxExpPoint reachable.
        int currentExpPoint = UnityEngine.Random.Range(stat.MinExpPoint, stat.MaxExpPoint + 1);

        // Raised twice, once with experience and coins and once without data, for listeners of
        // either form.
        EventSystem.TriggerEvent(EventKey.EnemyDestroyed, new EnemyDestroyedEventData(currentExpPoint, stat.coins));
        EventSystem.TriggerEvent(EventKey.EnemyDestroyed);


        PoolObjects.Spawn(soul, this.transform.position, UnityEngine.Random.Range(0, 0.5f));

        if (isStunned)
        {
            // The label exists only while stunned and is found by its instantiated name.
            Destroy(transform.Find("Stunned Label(Clone)").gameObject);
        }

        // Object.Destroy takes effect at the end of the frame, so this method still finishes,
        // leaving a plain ragdoll.
        Destroy(GetComponent<Enemy>());
        Destroy(GetComponent<Stats>());
    }

    private void AttachToHip()
    {
        fixedJoint.enabled = true;
        fixedJoint.connectedBody = hip.GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// With a zero direction the force is x 300–490 times the x of the unit vector away from the
    /// player and y 150–370, applied as continuous force; otherwise the given vector plus −15 to 14
    /// jitter per axis is applied as an impulse.
    /// </summary>
    public void RagdollEnabled(Transform part, Vector3 directionForce)
    {
        Vector3 force;

        if (directionForce == Vector3.zero)
        {
            directionForce = (transform.position - player.position).normalized;
            force = new Vector2(UnityEngine.Random.Range(30, 50), UnityEngine.Random.Range(15, 38));
            force *= 10f;
            force.x *= directionForce.x;
            part.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Force);
        }
        else
        {
            force = directionForce;
            force += new Vector3(UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15));
            part.GetComponent<Rigidbody2D>().AddForce(force, ForceMode2D.Impulse);
        }
        // The same vector is then added again in the default Force mode once simulation is on.
        part.GetComponent<Rigidbody2D>().simulated = true;
        part.GetComponent<Rigidbody2D>().AddForce(force);

        // Range(0,10) > 5 passes for 6–9, a 40% chance to detach a DETACHABLE part; 80% of those
        // also spawn flowing blood, and removing the HingeJoint2D frees the part.
        if (part.tag == "DETACHABLE" && UnityEngine.Random.Range(0, 10) > 5)
        {
            if (UnityEngine.Random.Range(0, 10) < 8)
            {
                Blood.Spawn(part, part.position, 0, BloodType.Flows);
            }

            Destroy(part.GetComponent<HingeJoint2D>());
        }
    }

    /// <summary>
    /// Each listed direction becomes a 15-unit base vector; any other value leaves zero, which
    /// Destroy treats as the default push away from the player.
    /// </summary>
    public void DestroyFromFinishing(DirectionRagdoll dirType)
    {
        var dir = Vector3.zero;

        switch (dirType)
        {
            case DirectionRagdoll.Up:
                dir = new Vector3(0, 15);
                break;
            case DirectionRagdoll.Right:
                dir = new Vector3(15, 0);
                break;

            case DirectionRagdoll.Left:
                dir = new Vector3(-15, 0);
                break;
        }

        Destroy(dir);
    }

    /// <summary>
    /// Picks one of five splash effects with equal chance; int Range excludes list.Count.
    /// </summary>
    public static Poolable GetRandomSplash()
    {
        List<Poolable> list = new List<Poolable>()
        {
            Poolable.SplashHit_1,
            Poolable.SplashHit_2,
            Poolable.SplashHit_3,
            Poolable.SplashHit_4,
            Poolable.SplashHit_5
        };

        int r = UnityEngine.Random.Range(0, list.Count);
        return list[r];
    }
}
