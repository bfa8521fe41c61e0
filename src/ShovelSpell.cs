/*
 * Weapon spell that, on each enable, copies the sprite of the ColdWeapon under the object named
 * Player onto its own SpriteRenderer. Its Update and collision handler do nothing.
 */
using UnityEngine;

public class ShovelSpell : WeaponSpell
{
    bool isDroped, comback;
    private Transform weapon;

    public override void Start()
    {
        base.Start();
        Debug.Log("Start Shovel");
    }

    public void GetSprite()
    {
        var player = GameObject.Find("Player");
        gameObject.GetComponent<SpriteRenderer>().sprite = player.GetComponentInChildren<ColdWeapon>().GetWeaponSprite();
    }
    void OnEnable()
    {
        GetSprite();
    }

    void Update()
    {

    }

    public override void OnCollisionEnter2D(Collision2D collision)
    {
       
    }
}
