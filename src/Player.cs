using System.Collections;
using UnityEngine;

/// <summary>
/// The player: walks by the joystick, jumps, swings its ColdWeapon, takes the enemies' damage less its armor,
/// regains health by its regen and dies once, which ends the game. Facing is the y rotation: 0 right, 180 left.
/// </summary>
[RequireComponent(typeof(Stats))]
public class Player : MonoBehaviour, IDestroyable
{
    public float speed = 8f;
    public float jumpForce = 12f;
    public float blowForce = 10f;
    public EquipmentPreset equipment;

    [HideInInspector] public ColdWeapon currentWeapon;
    [HideInInspector] public AnimatorOverrideController animatorOverrideController;
    [HideInInspector] public string animatorName;
    [HideInInspector] public bool Action;

    Stats stats;
    Animator animator;
    Rigidbody2D body;
    float maxHealth;
    bool stunned;
    bool dead;
    bool started;
    Coroutine stun;

    void Awake()
    {
        stats = GetComponent<Stats>();
        animator = GetComponent<Animator>();
        body = GetComponent<Rigidbody2D>();
        animatorOverrideController = new AnimatorOverrideController();
        currentWeapon = GetComponentInChildren<ColdWeapon>(true);
        currentWeapon.GetPlayer = () => this;
    }

    void Start()
    {
        AddStats();
        maxHealth = stats.healtPoint;
        equipment.Equip(this);
    }

    void Update()
    {
        if (!dead)
            stats.healtPoint = Mathf.Min(maxHealth, stats.healtPoint + stats.healthRegen * Time.deltaTime);
    }

    /// <summary>
    /// The saved health, regen, armor and damage factor go into the Stats.
    /// </summary>
    public void AddStats()
    {
        SaveController.LoadHP(out stats.healtPoint);
        SaveController.LoadHealthRegen(out stats.healthRegen);
        SaveController.LoadArmor(out stats.armor);
        SaveController.LoadDamageFactor(out stats.damageFactor);
    }

    public void Move(float direction)
    {
        if (dead || stunned)
            direction = 0;
        if (direction != 0)
            StartGame();

        animator.SetFloat("Speed", Mathf.Abs(direction));
        if ((direction > 0 && !IsRightFace()) || (direction < 0 && IsRightFace()))
            Flip();

        transform.Translate(new Vector3(direction * speed * Time.deltaTime, 0, 0), Space.World);
    }

    public bool IsRightFace()
    {
        return transform.eulerAngles.y < 90;
    }

    public void Flip()
    {
        transform.eulerAngles = new Vector3(0, IsRightFace() ? 180 : 0, 0);
    }

    /// <summary>
    /// Stops the player where it stands; the next Move sets it going again.
    /// </summary>
    public void ForbidMove()
    {
        body.velocity = Vector2.zero;
        animator.SetFloat("Speed", 0);
    }

    public void Jump(float direction)
    {
        if (dead || stunned)
            return;

        StartGame();
        animator.SetTrigger("Jump");
        body.velocity = new Vector2(direction * speed, jumpForce);
    }

    /// <summary>
    /// Starts a swing; the clip's events switch the weapon's collider on and off.
    /// </summary>
    public void Attack()
    {
        if (dead || stunned)
            return;

        StartGame();
        Action = true;
        animator.SetTrigger("Attack");
    }

    /// <summary>
    /// The player's first move or attack starts the game, once.
    /// </summary>
    void StartGame()
    {
        if (started)
            return;

        started = true;
        EventSystem.TriggerEvent(EventKey.StartGame);
    }

    /// <summary>
    /// Plays a spell's state by name (Weapon_Spell, Spell2, Spell3); its button then waits out the cooldown.
    /// </summary>
    public void Spell(string stateName)
    {
        if (dead || stunned)
            return;

        animator.Play(stateName);
        UI.Coldown(stateName);
    }

    /// <summary>
    /// A new stun replaces the running one, so the player stays stunned for the whole time of the latest.
    /// </summary>
    public void Stun(float time)
    {
        if (stun != null)
            StopCoroutine(stun);
        stun = StartCoroutine(Stunned(time));
    }

    IEnumerator Stunned(float time)
    {
        stunned = true;
        ForbidMove();
        animator.SetBool("Stun", true);
        yield return new WaitForSeconds(time);
        animator.SetBool("Stun", false);
        stunned = false;
    }

    /// <summary>
    /// Pushes the player along x, by the sign of direction, for one step.
    /// </summary>
    public void Blowing(float direction)
    {
        transform.Translate(new Vector3(direction * blowForce * Time.deltaTime, 0, 0), Space.World);
    }

    void OnDamage(float damage)
    {
        if (!dead)
            stats.OnDamage(Mathf.Max(0, damage - stats.armor));
    }

    public void Destroy(Vector3 direction)
    {
        EventSystem.TriggerEvent(EventKey.PlayerDestroy);
    }

    void OnPlayerDestroy()
    {
        if (dead)
            return;

        dead = true;
        ForbidMove();
        animator.SetBool("Death", true);
        EventSystem.TriggerEvent(EventKey.GameOver);
        EventSystem.TriggerEvent<string>(EventKey.GameOver, "GAME OVER");
    }

    void OnEnable()
    {
        EventSystem.StartListening<float>(EventKey.DamageOnPlayer, OnDamage);
        EventSystem.StartListening(EventKey.PlayerDestroy, OnPlayerDestroy);
    }

    void OnDisable()
    {
        EventSystem.StopListening<float>(EventKey.DamageOnPlayer, OnDamage);
        EventSystem.StopListening(EventKey.PlayerDestroy, OnPlayerDestroy);
    }
}
