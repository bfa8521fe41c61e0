/*
 * Builds a pool of ten inactive bullet clones under this object when it wakes; Back returns a
 * bullet by moving it here, reparenting and deactivating it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Gun : MonoBehaviour
{
    public UnityEngine.Transform bullet;
    private UnityEngine.Transform forge_instanse;
    private List<GameObject> bullet_massive = new List<GameObject>();
    private int count_bullet = 10;

    private void Awake()
    {
        forge_instanse = this.gameObject.transform;
        for (int i = 0; i < count_bullet; i++)
        {
            UnityEngine.Object.Instantiate(bullet, this.transform.position, this.transform.rotation, this.gameObject.transform);
            // Each new clone is found by its default "(Clone)" name and renamed with its index, so
            // the next search finds only the next new one.
            GameObject clone = GameObject.Find(bullet.name + "(Clone)");
            clone.name = clone.name + " " + i;
            bullet_massive.Add(clone);
            clone.SetActive(false);
        }
    }

    public void Back(GameObject bullet)
    {
        bullet.transform.position = this.gameObject.transform.position;
        bullet.transform.rotation = this.gameObject.transform.rotation;
        bullet.transform.parent = this.gameObject.transform;
        bullet.SetActive(false);
    }
}
