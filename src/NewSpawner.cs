/*
 * Creates one enemy per Spawn call at this object's position, parented under the object named
 * Battleground when one exists. Awake loads the prefab from Resources/Enemies using the text form
 * of enanies.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewSpawner : MonoBehaviour
{
    public Wrag enanies;
    public GameObject enemy;
    public int count_enemy;
    Transform forge_instanse;
    List<GameObject> enemy_massive = new List<GameObject>();

    void Awake()
    {
        enemy = (GameObject)Resources.Load("Enemies/"+enanies);
    }

    void Start()
    {
        if(GameObject.Find("Battleground")){
            forge_instanse = GameObject.Find("Battleground").transform;
        }
    }

    public void Spawn()
    {
        Instantiate(enemy, gameObject.transform.position, gameObject.transform.rotation, forge_instanse);
        // Each spawn lowers this spawner's count and the global remaining count, and raises
        // Battleground.Child.
        count_enemy--;
        Battleground.Child++;
        NewSpawnerController.AllCurrentEnemies--;
    }
}
