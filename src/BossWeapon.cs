/*
 * Flags a player collision on the linked BossEnemy so its next Attack deals damage.
 */
using UnityEngine;

public class BossWeapon : MonoBehaviour
{
    [SerializeField] private BossEnemy bE;
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            bE.WeaponAttack(true);
        }


    }
}
