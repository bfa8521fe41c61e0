using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ranger's gun: a pool of bullets under it, like Gun's. A shot sends a free bullet the way the ranger
/// faces with the ranger's damage and moves it until it hits or has flown its range; then it goes back.
/// </summary>
public class NewGun : MonoBehaviour
{
    public EnemyBullet bullet;
    public int countBullet = 5;
    public float range = 15f;

    List<EnemyBullet> bullets = new List<EnemyBullet>();

    void Awake()
    {
        for (int i = 0; i < countBullet; i++)
        {
            EnemyBullet b = Instantiate(bullet, transform.position, transform.rotation, transform);
            b.name = bullet.name + " " + i;
            b.gameObject.SetActive(false);
            bullets.Add(b);
        }
    }

    public void Shot(float damage)
    {
        EnemyBullet b = bullets.Find(x => x && !x.gameObject.activeSelf);
        if (!b)
            return;

        b.damage = damage;
        b.transform.SetParent(null, true);
        b.transform.position = transform.position;
        b.gameObject.SetActive(true);
        b.WeapBack();
        StartCoroutine(Fly(b, new Vector3(Mathf.Sign(transform.lossyScale.x), 0, 0)));
    }

    IEnumerator Fly(EnemyBullet b, Vector3 direction)
    {
        Vector3 start = b.transform.position;
        while (b && b.my_collider.enabled && Vector3.Distance(start, b.transform.position) < range)
        {
            b.transform.position += direction * b.speed * Time.deltaTime;
            yield return null;
        }
        if (b)
        {
            b.gameObject.SetActive(false);
            b.transform.SetParent(transform, true);
            b.transform.position = transform.position;
        }
    }

    /// <summary>
    /// The ranger is dead: its bullets go with it.
    /// </summary>
    public void WeaponDestrouy()
    {
        foreach (EnemyBullet b in bullets)
        {
            if (b)
                Destroy(b.gameObject);
        }
        bullets.Clear();
    }
}
