/*
 * When destroyed, removes its GameObject from the pool list it was given.
 */
using System.Collections.Generic;
using UnityEngine;

public class PoolableHelper : MonoBehaviour
{
    public List<GameObject> poolWithThisObject;

    private void OnDestroy()
    {
        poolWithThisObject.Remove(this.gameObject);
    }
}
