using UnityEngine;

/// <summary>
/// The older boss: it shows the boss health bar (EnemyHB) when it starts, which is measured against maxHP,
/// and sends DamageOnBoss when its Stats' health changes.
/// </summary>
public class Boss : MonoBehaviour
{
    public float maxHP;

    Stats stats;
    float health;

    void Start()
    {
        stats = GetComponent<Stats>();
        health = stats.healtPoint;
        UI.ShowBossHealthbar();
    }

    void Update()
    {
        if (stats.healtPoint != health)
        {
            health = stats.healtPoint;
            EventSystem.TriggerEvent(EventKey.DamageOnBoss);
        }
    }
}
