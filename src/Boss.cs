using UnityEngine;

/// <summary>
/// The older boss: its health bar (EnemyHB) is measured against maxHP.
/// </summary>
public class Boss : MonoBehaviour
{
    public float maxHP;
}
