/*
 * Blocks weapon hits on the side the boss faces. A "weapon" trigger entering from that side makes
 * the boss's Rigidbody2D Static, spawns sparks if a ColdWeapon lies in a 2 by 5 box, and shows
 * pipka. Pipkaoff restores a Dynamic body and hides pipka 0.3 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BossShild : MonoBehaviour
{
    Collider2D ShildColl;
    [SerializeField] private GameObject pipka;
    [SerializeField] private GameObject Boss;
    [SerializeField] private ParticleSystem sparks; 

    Vector3 point;
    private void Awake()
    {
        ShildColl = GetComponent<Collider2D>();
        pipka.SetActive(false);
    }


    private void OnCollisionEnter2D(Collision2D collision)
    {
        
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (Boss)
        {
            if (collision.gameObject.tag == "weapon")
            {
                // With the boss facing right, a weapon to the right of the shield gives true ==
                // true and is blocked; a weapon behind it passes.
                if (collision.gameObject.transform.position.x > this.transform.position.x == Boss.GetComponent<BossEnemy>().facingRight)
                {
                    Boss.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Static;
                    SpawnSparks();
                    pipka.SetActive(true);
                    StartCoroutine(Pipkaoff());
                }

            }
        }
        
        
    }

    void SpawnSparks()
    {
        List<float> x = new List<float>();
        List<float> y = new List<float>();
        Collider2D[] colliders = Physics2D.OverlapBoxAll(transform.position, new Vector2(2,5), 180);
        foreach (var item in colliders)
        {
            if (item.GetComponent<ColdWeapon>())
            {
                // Sparks use the shield's own position, and only the first entry is read.
                x.Add(ShildColl.transform.position.x);
                y.Add(ShildColl.transform.position.y);

            }

        }
        if (x.Count > 0)
        {
            Vector3 sparksPosition = new Vector3(x[0], y[0], 0);
            Instantiate<ParticleSystem>(sparks, sparksPosition, Quaternion.identity, transform);
        }
        

    }
    IEnumerator Pipkaoff()
    {
        yield return new WaitForSeconds(0.3f);
        // Once BossEnemy.Destroy removes the Rigidbody2D, the restore is skipped and pipka stays
        // active.
        if (Boss.GetComponent<Rigidbody2D>())
        {
            pipka.SetActive(false);
            Boss.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        }
        
    }
}
