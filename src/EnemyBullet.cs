/*
 * Damages the player once on contact by raising DamageOnPlayer, then disables its collider until
 * WeapBack re-enables it.
 */
using UnityEngine;

public class EnemyBullet : MonoBehaviour
{
    public float damage;
    public float speed;
    public CircleCollider2D my_collider;
    private SpriteRenderer render;
    
    private void Awake()
    {
        render = GetComponent<SpriteRenderer>();
        my_collider = GetComponent<CircleCollider2D>();
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Other tags neither deal damage nor disable the collider.
        if (collision.gameObject.tag == "Player")
        {
            EventSystem.TriggerEvent(EventKey.DamageOnPlayer, damage);
            my_collider.enabled = false;
        }
    }

    public void WeapBack()
    {
        try
        {
            my_collider.enabled = true;
        }
        catch (System.Exception)
        {
            print("enemyWeapon is missing ");
        }

    }
}
