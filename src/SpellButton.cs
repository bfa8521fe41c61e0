using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A spell's button: once its spell is cast, it is not interactable until the equipped item's SpellColDown
/// has passed. Slot 0 is the weapon's spell, 1 and 2 the equipped spells; an empty slot has no cooldown.
/// </summary>
[RequireComponent(typeof(Button))]
public class SpellButton : MonoBehaviour
{
    [SerializeField]
    private EquipmentPreset equipment;
    [SerializeField]
    private int slot;

    public void ColDown()
    {
        if (slot == 0 || (slot == 1 ? equipment.spell_1 : equipment.spell_2))
            StartCoroutine(WaitColDown());
    }

    IEnumerator WaitColDown()
    {
        Button button = GetComponent<Button>();
        button.interactable = false;
        yield return new WaitForSeconds(slot == 0 ? equipment.weapon.SpellColDown
            : slot == 1 ? equipment.spell_1.SpellColDown : equipment.spell_2.SpellColDown);
        button.interactable = true;
    }
}
