using UnityEngine;

/// <summary>
/// The hitting part of a weapon or spell: enemies touched by its collider (tagged "weapon") take its damage,
/// the weapon's own times the player's damage factor. A swing switches the collider on and off (animation
/// events), and a new swing forgets which enemies the last one hit.
/// </summary>
public class Weapon : MonoBehaviour
{
    public float weaponDamage;
    [HideInInspector] public bool stunningAttack;
    [HideInInspector] public Items.Weapon itemWeapon;
    [HideInInspector] public Collider2D coll;

    Stats playerStats;

    public float damage
    {
        get { return weaponDamage * (playerStats ? playerStats.damageFactor : 1); }
    }

    public virtual void Start()
    {
        coll = GetComponent<Collider2D>();
        Player player = GetComponentInParent<Player>();
        if (player)
            playerStats = player.GetComponent<Stats>();
    }

    public void SwingStart()
    {
        DamageHelper.ClearDamaged();
        coll.enabled = true;
    }

    public void SwingEnd()
    {
        coll.enabled = false;
    }
}
