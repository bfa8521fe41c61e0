/*
 * Enemy variant that gathers its child particle systems in Awake and stops each still present
 * before running the shared Enemy.Destroy sequence.
 */
using UnityEngine;

public class EnemyFlames : Enemy
{
    ParticleSystem[] flame;

    public override void Awake()
    {
        base.Awake();
        flame = GetComponentsInChildren<ParticleSystem>();
    }

    public override void Destroy(Vector3 direction = new Vector3())
    {
        if (flame.Length > 0)
        {
            for (int i = 0; i < flame.Length; i++)
            {
                if (flame[i])
                {
                    flame[i].Stop();
                }
            }
        }

        base.Destroy(direction);
    }
}
