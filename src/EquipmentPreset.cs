/*
 * Holds one loadout of weapon, two spell slots and a bottle, and applies it to a Player. Equip
 * first runs EquipWeaponAnimator, which installs the weapon's controller beneath the player's
 * override controller, then spawns the weapon spell under WeaponSpell and each set spell under
 * Spells, renaming copies to their prefab names and overriding the Void, Void 1 and Void 2 clips.
 * Each spawned object and its child Weapon components receive the matching damage. SetWeapon and
 * SetSpell change the loadout, refresh HolderEquippedItems and save through SaveController.
 */
using UnityEngine;
using Items;
using System;
[CreateAssetMenu(menuName = "Stickman Reaper/Equipment", fileName = "New Preset")]
public class EquipmentPreset : ScriptableObject
{
    
    [Header("-= НАБОР ЭКИПИРОВКИ =-")]
    [Space(8)]
    public Items.Weapon weapon;
    public Spell spell_1;
    public Spell spell_2;
    public Bottle bottle;
    

    /// <summary>
    /// Expects WeaponSpell and Spells to be empty; the weapon spell and the first spell are child 0,
    /// and the second spell is the child just added, whether or not spell_1 is set.
    /// </summary>
    public void Equip(Player player)
    {
        EquipWeaponAnimator(weapon, player);


        // Sprite and controller arrays are indexed from evolution level 1, so level 1 uses element
        // 0.
        player.currentWeapon.SetWeaponSprite(weapon.sprites[weapon.evolutionLvl - 1]);
        GameObject g = weapon.Weaponspell;
        string clearName = g.name;
        var weapName = player.transform.Find("WeaponSpell").transform;
        Instantiate(g, weapName);
        Transform currentWeapSpell = weapName.GetChild(0);
        // Renaming to the prefab name drops Unity's "(Clone)" suffix.
        currentWeapSpell.name = clearName;
        // Replaces the clip behind the "Void" placeholder in the override controller that
        // EquipWeaponAnimator has just attached, so that call must come first.
        player.animatorOverrideController["Void"] = weapon.WeaponSpellClip;

        Debug.Log(currentWeapSpell.name);

        if (currentWeapSpell.GetComponent<Weapon>() != null)
        {

            currentWeapSpell.GetComponent<Weapon>().weaponDamage = weapon.spelldamage;

            Debug.Log("WeaponSpell Soset Huy");
           
        }

        // Damage is also pushed to every Weapon among the transforms FindChildHelper returns, so
        // multi-part spells hit with one value.
        if (currentWeapSpell.transform.childCount > 0)
        {
            FindChildHelper helper = new FindChildHelper();
            Transform[] currentWeapSpellArray = helper.FindChild(currentWeapSpell);
            Debug.Log("WeaponSpellArray.Length" + currentWeapSpellArray.Length);
            for (int i = 0; i < currentWeapSpellArray.Length; i++)
            {
                if (currentWeapSpellArray[i].GetComponent<Weapon>())
                {
                    currentWeapSpellArray[i].GetComponent<Weapon>().weaponDamage = weapon.spelldamage;

                }
            }

        }


        Transform spellT = player.transform.Find("Spells").transform;
        if (spell_1)
        {
            Instantiate(spell_1.spell, spellT);
            Transform firstSpell = spellT.GetChild(0);
            firstSpell.name = spell_1.spell.name;
            player.animatorOverrideController["Void 1"] = spell_1.spellClip;
            // Spell damage comes from the spell's own damage field, not the weapon's.
            if (firstSpell.GetComponent<Weapon>() != null)
            {

                firstSpell.GetComponent<Weapon>().weaponDamage = spell_1.damage;
            }

            if (firstSpell.transform.childCount > 0)
            {
                FindChildHelper helper1 = new FindChildHelper();
                Transform[] firstSpellArray = helper1.FindChild(firstSpell);
                for (int i = 0; i < firstSpellArray.Length; i++)
                {
                    if (firstSpellArray[i].GetComponent<Weapon>())
                    {
                        firstSpellArray[i].GetComponent<Weapon>().weaponDamage = spell_1.damage;
                    }
                }
            }
        }
        else
        {
            // A null clip clears the override, so the "Void 1" state plays the base controller's
            // clip.
            player.animatorOverrideController["Void 1"] = null;
        }

        if (spell_2)
        {
            Instantiate(spell_2.spell, spellT);
            // Takes the last child, since spell_1 may or may not have added one before it.
            Transform secondSpell = spellT.GetChild(spellT.childCount - 1);
            secondSpell.name = spell_2.spell.name;
            player.animatorOverrideController["Void 2"] = spell_2.spellClip;
            if (secondSpell.GetComponent<Weapon>() != null)
            {
                secondSpell.GetComponent<Weapon>().weaponDamage = spell_2.damage;
            }
            if (secondSpell.transform.childCount > 0)
            {
                FindChildHelper helper2 = new FindChildHelper();
                Transform[] secondSpellArray = helper2.FindChild(secondSpell);
                for (int i = 0; i < secondSpellArray.Length; i++)
                {
                    if (secondSpellArray[i].GetComponent<Weapon>())
                    {
                        secondSpellArray[i].GetComponent<Weapon>().weaponDamage = spell_2.damage;
                    }
                }
            }

        }
        else
        {
            player.animatorOverrideController["Void 2"] = null;
        }





    }

    /// <summary>
    /// Order matters: the base controller is chosen by evolution level, handed to the override
    /// controller, and only then is the override put on the Animator. The override takes the base's
    /// name, so animatorName records it unless that name is "Custom".
    /// </summary>
    public static void EquipWeaponAnimator(Items.Weapon weapon, Player player)
    {
        Animator animator = player.GetComponent<Animator>();

        player.currentWeapon.weaponDamage = weapon.damage;

        animator.runtimeAnimatorController = weapon.runtimeAnimator[weapon.evolutionLvl - 1];

        player.currentWeapon.itemWeapon = weapon;

        player.animatorOverrideController.runtimeAnimatorController = animator.runtimeAnimatorController;
        player.animatorOverrideController.name = animator.runtimeAnimatorController.name;
        animator.runtimeAnimatorController = player.animatorOverrideController;

        if (animator.runtimeAnimatorController.name != "Custom")
            player.animatorName = animator.runtimeAnimatorController.name;
    }

    /// <summary>
    /// Assigns the weapon, then refreshes the equipped display and saves this preset.
    /// </summary>
    public void SetWeapon(Items.Weapon weapon)
    {
        this.weapon = weapon;

        HolderEquippedItems.SetWeapon();
        SaveController.SaveEquipment(this);
    }

    /// <summary>
    /// Toggles a spell: one already equipped leaves its slot; otherwise it fills the first empty
    /// slot. Example: with both slots full and a third spell passed, nothing changes but the preset
    /// is still saved.
    /// </summary>
    public void SetSpell(Spell spell)
    {
        if (spell == spell_1)
        {
            spell_1 = null;
            HolderEquippedItems.SetSpell_1(null, false);
        }
        else if (spell == spell_2)
        {
            spell_2 = null;
            HolderEquippedItems.SetSpell_2(null, false);
        }
        else if (spell_1 == null)
        {
            spell_1 = spell;
            HolderEquippedItems.SetSpell_1(spell_1, true);
        }
        else if (spell_2 == null)
        {
            spell_2 = spell;
            HolderEquippedItems.SetSpell_2(spell_2, true);
        }

        SaveController.SaveEquipment(this);
    }

    /// <summary>
    /// Adds bought bottles to the stored count and refreshes the equipped bottle.
    /// </summary>
    public void AddBottle(int countBuyedBottle)
    {
        bottle.count += countBuyedBottle;

        HolderEquippedItems.SetBottle(bottle);
    }
}
