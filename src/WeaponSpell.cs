using UnityEngine;

/// <summary>
/// A weapon's special strike, put under the player's "WeaponSpell" by the equipment.
/// </summary>
public class WeaponSpell : Weapon
{
    public override void Start()
    {
        base.Start();
    }

    public virtual void OnCollisionEnter2D(Collision2D collision)
    {
    }
}
