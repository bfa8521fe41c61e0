/*
 * Runs a boss on top of Enemy. Each frame it is snapped onto the ground below it, and the
 * PlayerDetector coroutine turns it toward the player and picks charge, "Eating" or "Foot"
 * animator states from distance bands. Its own collision handler never passes Damage more than
 * current health minus one. At or below 2% of starting health it sets a 9000-second stun, and only
 * a ColdWeapon hit then hands it to FinishingSystem. Boss2Horn shares its Sleep, WakeUp and
 * isStunned state, and Destroy turns it into a ragdoll and raises LevelCompleted a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;

public class BossEnemy : Enemy
{
    [Header("Если тру босс не станится")]
    public bool unstoppable;
    [Header("Множитель голды за первое убийство босса")]
    [SerializeField] private int GoldMultipler;
    [Header("________________________________")]
    [SerializeField] private Transform EffectTransform;
    
    /// <summary>
    /// Used only as the alpha of the gizmo color in OnDrawGizmos.
    /// </summary>
    private const float k_GroundedRadius = .2f;
    [Header("На Земле???")]public bool m_Grounded;

    [Header("________________________________")]
    [SerializeField] private Transform Hight;
    /// <summary>
    /// Base speed that Charge scales: with current_Speed 2 and chargeSpeed 1.5, charging sets speed
    /// to 3, and stopping restores 2.
    /// </summary>
    public float current_Speed;
    private Rigidbody2D body;

    /// <summary>
    /// Both radii are measured from m_GroundCheck to playerPos; "Foot" is only reachable inside
    /// both, because the min check is nested in the max check.
    /// </summary>
    [Range(0, 10)] public float minDistanceToAttack;
    [Range(0, 10)] public float maxDistanceToAttack;
    /// <summary>
    /// VisionX is the radius that allows charging; VisionY is only drawn in the gizmos.
    /// </summary>
    [Range(0, 50)] public float VisionX;
    [Range(0, 50)] public float VisionY;

    bool iSeeThePlayer;

    Cinemachine.CinemachineVirtualCameraBase camNoise;

    Transform _thisTransform;

    /// <summary>
    /// Snapshot of health taken in Start, so later damage never moves the 2% threshold.
    /// </summary>
    float MaxHP;

    [SerializeField] private AudioClip[] punchSouds;

    [SerializeField] private AudioClip[] othetSounds;

    Transform target;
    /// <summary>
    /// Set by Sleep and cleared by WakeUp; Stun does nothing while it is set.
    /// </summary>
    bool sleep;

    /// <summary>
    /// Ends the PlayerDetector loop.
    /// </summary>
    bool dead;

    /// <summary>
    /// Raised by BossWeapon through WeaponAttack and cleared by Attack, so one contact yields at
    /// most one player damage event.
    /// </summary>
    bool weaponCollision;
    [SerializeField] private BossWeapon bW;
    [SerializeField] private float chargeSpeed = 1f;
    /// <summary>
    /// Real-time pause between PlayerDetector passes.
    /// </summary>
    [SerializeField] private float Delay = 0.1f;
    /// <summary>
    /// Scaled-time pause before each direction change.
    /// </summary>
    [SerializeField] private float RotateDelay = 0.4f;

    public override void Awake()
    {
        // Looked up by object name, so the scene needs an object with exactly this name carrying a
        // Cinemachine camera, or Awake throws.
        camNoise = GameObject.Find("CM vcam1 Noise").GetComponent<Cinemachine.CinemachineVirtualCameraBase>();
        _thisTransform = transform;
        base.Awake();
        body = GetComponent<Rigidbody2D>();
    }

    public override void Increeser()
    {

    }

    public override void Start()
    {
        base.Start();
        MaxHP = stat.healtPoint;
        UI.ShowBossHealthbar();
        
        EnemyHB.boss = this;
        // Boss gold is only multiplied while Map.isFinished is false: 10 coins with GoldMultipler
        // 3 become 30.
        if (!Map.isFinished)
        {
            stat.coins *= GoldMultipler;
        }
    }

    void Update()
    {
        // Ищем лучом ground под ногами
        RaycastHit2D groundedLook = Physics2D.Raycast(transform.position, -transform.up, 100, m_WhatIsGround);

        // When the ray hits nothing, point is the zero vector, so the boss is placed relative to y
        // = 0.
        Vector2 horizont = groundedLook.point;

        // Ищем разницу между этой точеу и нашим положением
        Vector3 distanse = transform.position - m_GroundCheck.position;
        // Add distance between transform.pos and groundCHeck.position
        float yAxis = horizont.y + distanse.y;
        // Keeps the offset between the pivot and m_GroundCheck: ground at y 1 with the check 0.5
        // below the pivot gives y 1.5; z is forced to 0.
        transform.position = new Vector3(transform.position.x, yAxis, 0);

    }

    public override void FixedUpdate()
    {
        base.FixedUpdate();
    }
    
    public void CameraShakeOn(float time)
    {
        // Cinemachine makes the highest-priority camera live, so raising it to 11 switches to the
        // noise camera, and 5 hands control back. The method name is passed to Invoke as a string,
        // so renaming CameraShakeOff breaks it.
        camNoise.m_Priority = 11;
        Invoke("CameraShakeOff", time);
    }
    
    void CameraShakeOff()
    {
        camNoise.m_Priority = 5;
    }

    public void PlayPunchSouds()
    {
        if (SoundManager.instance)
        {
            // The int overload excludes the upper bound, so every index is valid; an empty array
            // makes the lookup throw.
            int randNum = Random.Range(0, punchSouds.Length);
            SoundManager.instance.PlaySingle(punchSouds[randNum]);
        }
    }

    public void Effect(ParticleSystem ps)
    {
        if (ps)
        {
            SpecialEffect3.Instance.Explosion(EffectTransform.position, ps);
        }
    }


    public void Charge(bool charge)
    {
        // Without an animator, neither the animator state nor speed changes.
        if (m_Anim)
        {
            m_Anim.SetBool("Charge", charge);
            if (charge)
            {
                speed = current_Speed * chargeSpeed;
            }
            else
            {
                speed = current_Speed;
            }
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(m_GroundCheck.position, minDistanceToAttack);
        Gizmos.DrawWireSphere(m_GroundCheck.position, maxDistanceToAttack);
        // Set after the spheres, so this tint only affects the cube.
        Gizmos.color = new Color(1, 0, 0, k_GroundedRadius);


        Debug.DrawRay(m_GroundCheck.position, m_GroundCheck.right * VisionX, Color.blue);
        Debug.DrawRay(m_GroundCheck.position, -m_GroundCheck.right * VisionX, Color.blue);
        Debug.DrawRay(m_GroundCheck.position, m_GroundCheck.up * VisionY, Color.red);
        Gizmos.DrawCube(m_GroundCheck.position, new Vector3(VisionX * 2, VisionY * 2, 0));
    }

    public override void Damage(float value)
    {
        base.Damage(value);
        // Raised after the base handling, on every damage call including capped ones.
        EventSystem.TriggerEvent(EventKey.DamageOnBoss);
    }

    public override IEnumerator Stun()
    {
        // Unstoppable or sleeping bosses skip the stun entirely, so a boss asleep from a Boss2Horn
        // hit is not stunned, and Stun's own Sleep blocks nested stuns.
        if (!unstoppable)
        {
            if (!sleep)
            {
                isStunned = true;
                Sleep();
                print("Стан " + gameObject.name);
                GameObject label = Instantiate(stunedLabel, transform, true);
                // z of -1 puts the label in front of the boss sprite.
                label.transform.localPosition = new Vector3(0, 0f, -1f);
                FinishingSystem.AddStunned(this);
                // With the 9000 set at low health, this wait outlasts any normal fight, leaving
                // the boss in FinishingSystem's stunned list.
                yield return new WaitForSeconds(timeStun);

                isStunned = false;
                print("СтанCнят " + gameObject.name);
                WakeUp();
                FinishingSystem.RemoveStunned(this);
                Destroy(label);
            }
        }
    }

    public override void Sleep()
    {
        base.Sleep();
        sleep = true;
        // Charge(false) also restores speed to current_Speed.
        Charge(false);
        m_Anim.SetBool("Charge", false);
        m_Anim.SetBool("Foot", false);
        m_Anim.SetBool("Eating", false);
        print("Жду Пиздюлей");
    }

    public override void WakeUp()
    {
        base.WakeUp();
        sleep = false;
    }

    public override IEnumerator PlayerDetector()
    {
        delayDetect = Delay;
        while (!dead)
        {
            // Real-time wait ignores timeScale, while the RotateDelay waits below use scaled time.
            yield return new WaitForSecondsRealtime(delayDetect);
            if (!isStunned)
            {
                // Outside the attack radius the boss turns at full rate: with animationSpeed 10,
                // direcionX becomes -1 or 1, and equal x moves right.
                if (Vector3.Distance(playerPos, m_GroundCheck.position) >= maxDistanceToAttack)
                {
                    if (playerPos.x < _thisTransform.position.x)
                    {
                        yield return new WaitForSeconds(RotateDelay);
                        direcionX =  -((animationSpeed / 10));
                    }
                    else if (playerPos.x > _thisTransform.position.x)
                    {
                        yield return new WaitForSeconds(RotateDelay);
                        direcionX = 1.0f * (animationSpeed / 10);
                    }
                    else
                    {
                        yield return new WaitForSeconds(RotateDelay);
                        direcionX = 1f * animationSpeed / 10;
                    }
                }
                else
                {
                    // Inside the radius it only turns when facing away, at a tenth of the rate
                    // (0.1 for animationSpeed 10); otherwise it stops.
                    if (facingRight && playerPos.x < _thisTransform.position.x)
                    {
                        yield return new WaitForSeconds(RotateDelay);
                        direcionX = -0.1f *  (animationSpeed/10);
                    }
                    else if (!facingRight && playerPos.x > _thisTransform.position.x)
                    {
                        yield return new WaitForSeconds(RotateDelay);
                        direcionX = 0.1f * (animationSpeed/10);
                    }
                    else
                        direcionX = 0;
                }

                // Uses the 3D distance, compared against VisionX as a radius.
                if (Vector3.Distance(playerPos, m_GroundCheck.position) <= VisionX)
                {
                    if (player.position.y <= Hight.position.y)
                    {
                        Charge(true);
                        m_Anim.SetBool("Eating", false);
                        m_Anim.SetBool("Foot", false);
                        if (Vector3.Distance(playerPos, m_GroundCheck.position) <= maxDistanceToAttack)
                        {
                            m_Anim.SetBool("Eating", true);
                            m_Anim.SetBool("Foot", false);
                            Charge(false);
                            // Slows the turn: 0.1 becomes 0.01, and 0.001 once the min check also
                            // passes.
                            direcionX = direcionX * 0.1f;
                            if(Vector3.Distance(playerPos, m_GroundCheck.position) <= minDistanceToAttack)
                            {
                                m_Anim.SetBool("Eating", false);
                                m_Anim.SetBool("Foot", true);
                                Charge(false);
                                direcionX = direcionX * 0.1f;
                            }
                        }
                    }
                }
            }
        }
    }

    float PercentHp(float percent)
    {
        // With MaxHP 500, PercentHp(2) returns 10.
        return percent * MaxHP / 100;
    }

    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "weapon" && !DamageHelper.IsDamaged(this))
        {
            float dmg = col.collider.GetComponent<Weapon>().damage;
            float HP = stat.healtPoint;
            // Above the 2% line the hit applies; at or below it, the hit only stuns or finishes.
            if (HP >  PercentHp(2))
            {
                DamageHelper.AddDamaged(this);
                Vector2 spawnYourAssHere = transform.position;

                if (col.contacts.Length > 0)
                {
                    spawnYourAssHere = col.contacts[col.contacts.Length - 1].point;
                }

                PoolObjects.Spawn(Poolable.SplashHitWave, spawnYourAssHere);
                PoolObjects.Spawn(GetRandomSplash(), spawnYourAssHere, 5);

                Blood.Spawn(transform, spawnYourAssHere);
                // Capped below lethal: HP 30 and dmg 50 gives Damage(29).
                if (dmg < HP)
                {
                    Damage(dmg);
                }
                else
                {
                    Damage(HP -1);
                }
                

                // A follow-up stun needs health left, a stunning weapon, and fewer than five
                // enemies already stunned.
                if (stat.healtPoint > 0 && col.collider.GetComponent<Weapon>().stunningAttack && FinishingSystem.GetCountStunned() < 5)
                {
                    StartCoroutine(Stun());
                }
            }
            else
            {
                
                    // Clearing unstoppable lets the long stun run; this branch never records the
                    // hit in DamageHelper and deals no damage.
                    if (!isStunned)
                    {
                        timeStun = 9000;
                        unstoppable = false;
                        StartCoroutine(Stun());
                    }
                    else
                    {
                        // While stunned, only ColdWeapon hits finish the boss.
                        if (col.collider.GetComponent<ColdWeapon>())
                        FinishingSystem.FinishHim(this);

                    }
            }
        }
    }


    public override void Destroy(Vector3 direction = new Vector3())
    {
        // Also ends the PlayerDetector loop, though StopAllCoroutines below halts it too.
        dead = true;
        if (SoundManager.instance)
        {
            SoundManager.instance.RandomEffect(SoundHelper.Instance.EnemyScream);
        }

        dedpull.GetBody(gameObject);

        StopAllCoroutines();
        direcionX = 0;

        hip.GetComponent<Rigidbody2D>().simulated = true;

        // Enables ragdoll bodies at most three levels below hip; deeper children stay as they are.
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

        // BoxCollider2D is optional, but a missing CircleCollider2D makes the next lines throw.
        Destroy(GetComponent<Animator>());
        Destroy(GetComponent<Rigidbody2D>());

        if (GetComponent<BoxCollider2D>())
            GetComponent<BoxCollider2D>().enabled = false;
        GetComponent<CircleCollider2D>().enabled = false;

        // Raised twice, once with experience and coin data and once without.
        EventSystem.TriggerEvent(EventKey.EnemyDestroyed, new EnemyDestroyedEventData(stat.MaxExpPoint, stat.coins));
        EventSystem.TriggerEvent(EventKey.EnemyDestroyed);
        PoolObjects.Spawn(soul, transform.position, Random.Range(0, 0.5f));
        // The component is destroyed at 1.01 s, just after this 1 s invoke fires.
        Invoke("LevelCompleted", 1f);

        Destroy(this, 1.01f);

    }
    void LevelCompleted()
    {

        EventSystem.TriggerEvent(EventKey.LevelCompleted);

    }
    public void WeaponAttack(bool wc)
    {
        weaponCollision = wc;

    }

    public override void Attack()
    {
        // With a BossWeapon assigned, damage only follows a reported contact; without one, every
        // Attack call damages the player.
        if (bW)
        {
            if (weaponCollision)
            {
                print("puc");
                EventSystem.TriggerEvent(EventKey.DamageOnPlayer, stat.damage);
                weaponCollision = false;
            }
        }
        else
        {
            
            EventSystem.TriggerEvent(EventKey.DamageOnPlayer, stat.damage);
        }
    }

    /// <summary>
    /// Same turn rule as PlayerDetector's close-range branch, applied immediately with no
    /// RotateDelay.
    /// </summary>
    public void AnimRotate()
    {
        if (facingRight && playerPos.x < _thisTransform.position.x)
        {
            direcionX = -0.1f * (animationSpeed/10);

        }
        else if (!facingRight && playerPos.x > _thisTransform.position.x)
        {
            direcionX = 0.1f * (animationSpeed/10);

        }
        else
            direcionX = 0;
    }

    /// <summary>
    /// Empty overrides replace the base Enemy handling of eating and triggers with nothing.
    /// </summary>
    public override void Eating(bool eat)
    {
        
    }


    public override void OnTriggerExit2D(Collider2D collider)
    {
    }

    public override void OnTriggerEnter2D(Collider2D collider)
    {
    }
    private void OnTriggerStay2D(Collider2D collider)
    {
    }


}
