using UnityEngine;

/// <summary>
/// Blood effects, pooled like the others; each kind's prefab is "Blood/" and its name under Resources.
/// </summary>
public static class Blood
{
    public static GameObject Spawn(Transform parent, Vector3 position, float angleZ = 0, BloodType type = BloodType.Splash)
    {
        GameObject blood = PoolObjects.Spawn(Resources.Load<GameObject>("Blood/" + type), parent, position, 5f);
        blood.transform.rotation = Quaternion.Euler(0, 0, angleZ);
        return blood;
    }
}
