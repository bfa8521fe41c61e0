/*
 * Keeps one static list of enemies marked as damaged, shared by all callers until ClearDamaged
 * empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class DamageHelper : MonoBehaviour
{
    public static List<Enemy> damaged = new List<Enemy>();

    public static void AddDamaged(Enemy enemy)
    {
        damaged.Add(enemy);
    }

    public static bool IsDamaged(Enemy enemy)
    {
        return damaged.Find(e => e == enemy);
    }

    public static void ClearDamaged()
    {
        damaged.Clear();
    }
}
