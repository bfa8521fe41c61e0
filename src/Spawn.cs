/*
 * Base component holding the prefub prefab reference that ShovelSpawn instantiates.
 */
using Items;
using UnityEngine;

public class Spawn : MonoBehaviour
{
    public GameObject prefub;
}
