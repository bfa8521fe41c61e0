using UnityEngine;

/// <summary>
/// A character's numbers. OnDamage takes health, and at zero has the owner die, once, through IDestroyable.
/// </summary>
public class Stats : MonoBehaviour
{
    public float healtPoint = 100;
    public float damage = 10;
    public int coins;
    public int MinExpPoint = 1;
    public int MaxExpPoint = 3;
    public float healthRegen;
    public float armor;
    public float damageFactor = 1;

    bool dead;

    public void OnDamage(float value)
    {
        if (dead)
            return;

        healtPoint = Mathf.Max(0, healtPoint - value);
        if (healtPoint <= 0)
        {
            dead = true;
            GetComponent<IDestroyable>().Destroy(Vector3.zero);
        }
    }
}
