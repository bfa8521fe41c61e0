/*
 * Creates prefub at the weapon transform's position and rotation each time this component is
 * enabled.
 */
using UnityEngine;

public class ShovelSpawn : Spawn
{
    [SerializeField]
    private Transform weapon;

    void OnEnable()
    {
        Instantiate(prefub, weapon.position, weapon.rotation);
    }
}
