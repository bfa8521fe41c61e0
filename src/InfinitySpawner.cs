/*
 * Spawns one enemy per Spawn call at this spawner's position and rotation: it loads the prefab
 * from Resources under "Enemies/" plus the type's string form, parents the copy under the object
 * named Battleground, which Start looks up, and updates the counters the wave controller reads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InfinitySpawner : MonoBehaviour
{
    public  GameObject enemy;     // Храним префаб определенного врага
    public int count_enemy;  // КОличество которое ставит в инспекторе
    Transform forge_instanse;     // трансформ для инстанциирования врагов
    List<GameObject> enemy_massive = new List<GameObject>();
    void Awake()
    {
        
     }
    private void Start()
    {
        try
        {
            forge_instanse = GameObject.Find("Battleground").transform;
        }
        catch (Exception) 
        {
            print("no Batleground in Scene");
        }
    }
    public void Spawn(Wrag enemyType,float power)// созд врага в спавнеровском месте
    {
        Battleground.globalPower = power;
        enemy = Resources.Load<GameObject>("Enemies/" + enemyType);
        Instantiate(enemy,transform.position,transform.rotation,forge_instanse);
        Battleground.Child++;
        // Each spawn lowers the controller's remaining count by one, and that is what ends its
        // spawn loop.
        InfinitySpawnerController.instance.AllCurrentEnemies--;
    }
}
