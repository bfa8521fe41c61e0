/*
 * Serializable pair of an enemy rank and how many enemies have it.
 */
using UnityEngine;

[System.Serializable]
public class EnemyCluster
{
    [Header("--   Ранг врага по силе  --") ]
    public Rank ranked;
    [Header("--    Всего врагов данного ранга   --")]
    public int count;
}
