/*
 * Weapon hitbox of an EnemyArmored: it reports contact with objects tagged Player and hides its
 * slash effect when the enemy is destroyed.
 */
using UnityEngine;

public class EnemyWeapon : MonoBehaviour
{
    [SerializeField] EnemyArmored eA;
    [SerializeField] Transform Slash;
    public void OnDestriyWeapon() {
        if (Slash) {
            Slash.gameObject.SetActive(false);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            eA.WeaponAttack(true);
        }
    }
}
