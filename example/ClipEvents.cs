using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The engine's animation clips, which do not play here: where a clip would fire an animation event,
/// this makes the call. The player's attack clips (Atack_1..3) switch the weapon's collider on and off;
/// a spell's clip (Weapon_Spell, Spell2, Spell3) switches the spell's object on and swings its weapons for
/// the clip's time; an enemy's eating clip calls its Attack every biteInterval seconds. It is the scene's
/// first object, so its calls come before the game's scripts update in the same frame.
/// </summary>
public class ClipEvents : MonoBehaviour
{
    public float swingTime = 0.25f;
    public float biteInterval = 1.5f;

    readonly Dictionary<Enemy, float> nextBite = new Dictionary<Enemy, float>();
    readonly AnimationClip[] attacks = { new AnimationClip { name = "Atack_1" }, new AnimationClip { name = "Atack_2" }, new AnimationClip { name = "Atack_3" } };
    int attack;
    float swingEnds = -1;
    bool casting;

    void Update()
    {
        var player = FindObjectOfType<Player>();
        var animator = player ? player.GetComponent<Animator>() : null;
        if (animator && animator.GetTrigger("Attack"))
        {
            animator.ResetTrigger("Attack");
            animator.currentClip = attacks[attack++ % attacks.Length];
            player.currentWeapon.SwingStart();
            swingEnds = Time.time + swingTime;
        }
        if (swingEnds >= 0 && Time.time >= swingEnds)
        {
            swingEnds = -1;
            if (player) player.currentWeapon.SwingEnd();
        }
        if (animator && !casting && System.Array.IndexOf(Level.SpellStates, animator.currentState) >= 0)
            StartCoroutine(Cast(player, animator));

        foreach (var enemy in FindObjectsOfType<Enemy>())
        {
            if (!enemy.m_Anim || !enemy.m_Anim.GetBool("Eating")) { nextBite.Remove(enemy); continue; }
            if (!nextBite.TryGetValue(enemy, out float due)) nextBite[enemy] = due = Time.time + biteInterval;
            if (Time.time >= due)
            {
                enemy.Attack();
                nextBite[enemy] = Time.time + biteInterval;
            }
        }
    }

    /// <summary>The spell's object goes on, its weapons swing from the next frame (once started) until the
    /// clip ends, then it goes off and the state ends. An empty slot's state casts nothing.</summary>
    IEnumerator Cast(Player player, Animator animator)
    {
        casting = true;
        var equipment = player.equipment;
        string state = animator.currentState;
        var item = state == "Spell2" ? equipment.spell_1 : state == "Spell3" ? equipment.spell_2 : null;
        var spell = state == "Weapon_Spell" ? player.transform.Find("WeaponSpell").GetChild(0)
            : item ? player.transform.Find("Spells").Find(item.spell.name) : null;
        if (spell)
        {
            spell.gameObject.SetActive(true);
            yield return null;
            var weapons = spell.GetComponentsInChildren<Weapon>();
            foreach (var weapon in weapons) weapon.SwingStart();
            yield return new WaitForSeconds(item ? item.spellClip.length : equipment.weapon.WeaponSpellClip.length);
            foreach (var weapon in weapons) weapon.SwingEnd();
            spell.gameObject.SetActive(false);
        }
        animator.currentState = "";
        casting = false;
    }
}
