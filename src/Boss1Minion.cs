/*
 * Handles weapon hits on a minion. A "weapon"-tagged collision not already recorded in
 * DamageHelper is recorded, spawns a hit wave, a random splash and blood, then applies the
 * weapon's damage. LevelEnd also puts the minion to sleep.
 */
using UnityEngine;

public class Boss1Minion : Enemy 
{
    public override void OnCollisionEnter2D(Collision2D col)
    {
        if (col.collider.tag == "weapon" && !DamageHelper.IsDamaged(this))
        {
            DamageHelper.AddDamaged(this);
            Vector2 spawnYourAssHere = transform.position;

            // The last contact point is used when there is one; otherwise the effects appear at
            // the minion's own position.
            if (col.contacts.Length > 0)
            {
                spawnYourAssHere = col.contacts[col.contacts.Length - 1].point;
            }

            PoolObjects.Spawn(Poolable.SplashHitWave, spawnYourAssHere);
            PoolObjects.Spawn(GetRandomSplash(), spawnYourAssHere, 5);

            Blood.Spawn(transform, spawnYourAssHere);
            Damage(col.collider.GetComponent<Weapon>().damage);
        }
    }

    public override void LevelEnd()
    {
        base.LevelEnd();
        Sleep();
    }
}
