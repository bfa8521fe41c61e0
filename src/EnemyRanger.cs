/*
 * A ranged StrongEnemy that fires a child NewGun with its Stats damage and stops moving while
 * charging.
 */
using UnityEngine;

public class EnemyRanger : StrongEnemy
{
    /// <summary>
    /// Damage is copied once after base start-up, so RangetAttack does not see later changes to
    /// Stats.
    /// </summary>
    public override void Start()
    {
        base.Start();
        damage = GetComponent<Stats>().damage;
    }

    float damage;
    NewGun weapon;
    public override void Awake()
    {
        if (GetComponentInChildren<NewGun>() != null)
        {
            weapon = GetComponentInChildren<NewGun>();
        }

        base.Awake();
    }


    public void RangetAttack()
    {
        weapon.Shot(damage);
    }

    public override void Destroy(Vector3 direction = default(Vector3))
    {
        weapon.WeaponDestrouy();
        base.Destroy(direction);
    }

    /// <summary>
    /// Speed drops to zero while charging and returns to current_Speed afterwards. Nothing changes
    /// when there is no Animator.
    /// </summary>
    public override void Charge(bool charge)
    {
        if (m_Anim) {
            m_Anim.SetBool("Charge", charge);
            m_Anim.SetBool("Charge", charge);
            if (charge)
            {
                speed = 0;
            }
            else
            {
                speed = current_Speed;
            }
            
        
        }

    }

    /// <summary>
    /// Also clears the Charge animator flag, but speed is left unchanged.
    /// </summary>
    public override void Sleep()
    {
        base.Sleep();
        m_Anim.SetBool("Charge", false);
    }
}
