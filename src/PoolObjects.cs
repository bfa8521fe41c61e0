/*
 * Keeps one list of copies per prefab and reuses an inactive copy before making a new one. Each
 * Spawn moves the copy under the given parent, or under the shared PoolObjects object made on
 * first use. It then places the copy, activates it, and starts a timer coroutine on that shared
 * object, which deactivates the copy and moves it back after the given time. The Poolable
 * overloads load their prefab from Resources by the enum name on every call.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools of effects, one per prefab: an effect is taken from its pool (or made), placed, shown and put back
/// after the time given. PoolableHelper drops a destroyed copy from its pool.
/// </summary>
public class PoolObjects : MonoBehaviour
{
    static PoolObjects instance;
    static readonly Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();

    public static GameObject Spawn(Poolable effect, Vector3 position, float time = 1f)
    {
        return Spawn(Resources.Load<GameObject>(effect.ToString()), null, position, time);
    }

    public static GameObject Spawn(Poolable effect, Transform parent, Vector3 position, float time)
    {
        return Spawn(Resources.Load<GameObject>(effect.ToString()), parent, position, time);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, float time)
    {
        return Spawn(prefab, null, position, time);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, float time)
    {
        if (!instance)
            instance = new GameObject("PoolObjects").AddComponent<PoolObjects>();

        List<GameObject> pool;
        if (!pools.TryGetValue(prefab, out pool))
            pools[prefab] = pool = new List<GameObject>();

        // A copy is free only while inactive, and only PutBack makes it inactive again, so a copy
        // spawned with a long time stays taken for that long.
        GameObject obj = pool.Find(o => !o.activeSelf);
        if (!obj)
        {
            obj = Instantiate(prefab, instance.transform);
            obj.AddComponent<PoolableHelper>().poolWithThisObject = pool;
            pool.Add(obj);
        }

        obj.transform.SetParent(parent ? parent : instance.transform, true);
        obj.transform.position = position;
        obj.SetActive(true);
        // The timer runs on the pool's object rather than on the copy, so the copy's return does
        // not depend on the copy staying active.
        instance.StartCoroutine(PutBack(obj, time));
        return obj;
    }

    static IEnumerator PutBack(GameObject obj, float time)
    {
        yield return new WaitForSeconds(time);
        // The copy may have been destroyed while waiting, for instance together with a parent it
        // was given, so it is checked before use.
        if (obj)
        {
            obj.SetActive(false);
            obj.transform.SetParent(instance.transform, true);
        }
    }
}
