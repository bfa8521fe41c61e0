/*
 * An enemy that may carry a melee weapon and can be made immune. EnemyWeapon reports a touch on
 * the player through WeaponAttack, which sets a flag that Attack reads to deal stat.damage.
 * AbsoluteImmunity switches Immunity, which Damage checks before passing damage to the base class.
 * An inspector flag can stop the base FixedUpdate movement.
 */
using UnityEngine;



public class EnemyArmored : Enemy
{
    [SerializeField] [Header("Фризит в анимации")] bool FreezMomingInAnim;
    [Header("____________-")] bool weaponCollision;
    [SerializeField] EnemyWeapon eW;
    [SerializeField] bool Immunity;
    public override void Start()
    {
        base.Start();
    }

    public void WeaponAttack(bool wc) {
        weaponCollision = wc;
    }
    

    /// <summary>
    /// With a weapon, damage is dealt only if the weapon touched the player since the last attack.
    /// The flag is cleared on both branches, so each touch gives at most one hit. Without a weapon,
    /// every call deals damage.
    /// </summary>
    public override void Attack()
    {
        if (eW)
        {
            print("я с пухой");
            if (weaponCollision) {
                print("бью по ебалу");
                EventSystem.TriggerEvent<float>(EventKey.DamageOnPlayer, stat.damage);
                weaponCollision = false;
            }
            else
            {
                weaponCollision = false;
            }
        }
        else
        {
            EventSystem.TriggerEvent<float>(EventKey.DamageOnPlayer, stat.damage);
        }
    }

    public virtual void Update()
    {
            
    }
        

    public override void Damage(float value)
    {
        if (!Immunity)
            base.Damage(value);
    }

    /// <summary>
    /// Zero clears immunity; any other value, such as 1 or -1, sets it.
    /// </summary>
    public void AbsoluteImmunity(int enabled) {
        if (enabled == 0)
        {
            Immunity = false;
        }
        else {
            Immunity = true;
        }
    }

    /// <summary>
    /// The weapon's slash effect is hidden before the base destruction runs.
    /// </summary>
    public override void Destroy(Vector3 direction = default(Vector3))
    {

        if (eW)
            eW.OnDestriyWeapon();
        base.Destroy(direction);
    }

    public override void FixedUpdate()
    {
        if (!FreezMomingInAnim)
        {
            base.FixedUpdate();
        }
    }
}
