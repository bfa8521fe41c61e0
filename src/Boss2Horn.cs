/*
 * Tints every child sprite and stuns the linked boss when a weapon enters the horn's trigger at or
 * above the horn's height. Each such hit that lands while isStupid is false adds to gainedDamage
 * and starts a timed Sleep/WakeUp coroutine lasting zatup seconds. Once the counted hits pass
 * three, the boss animator plays "Foot" and the count resets, so the fourth counted hit triggers
 * it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss2Horn : MonoBehaviour
{
    private SpriteRenderer[] horns;

    public float zatup;
    public Color normal;
    public Color damaged;

    [SerializeField] private BossEnemy boss;

    private int gainedDamage;

    public bool isStupid;

    private void Awake()
    {
        horns = transform.GetComponentsInChildren<SpriteRenderer>();
        ChangeHornsColor(normal);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.tag == "weapon")
        {
            if (collision.gameObject.transform.position.y >= this.transform.position.y)
            {
                if (!isStupid)
                {
                    gainedDamage += 1;
                    IsStupid(zatup);
                }

                if (gainedDamage > 3)
                {
                    gainedDamage = 0;
                    boss.m_Anim.Play("Foot");
                }
            }
        }
    }

    public void IsStupid(float howLong)
    {
        // gainedDamage has already been raised by the caller, so hits still count toward "Foot"
        // while the boss is stunned, even though no horn stun starts.
        if (!boss.isStunned)
        {
            StartCoroutine(Stupid(howLong));
        }
    }

    private IEnumerator Stupid(float t)
    {
        boss.Sleep();
        isStupid = true;
        ChangeHornsColor(damaged);
        yield return new WaitForSeconds(t);
        boss.WakeUp();
        isStupid = false;
        ChangeHornsColor(normal);
    }

    private void ChangeHornsColor(Color c)
    {
        for (int i = 0; i < horns.Length; i++)
        {
            horns[i].color = c;
        }
    }
}
