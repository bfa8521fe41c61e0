/*
 * Shows the equipped weapon, two spells and bottle in HUD slots, reading them from an
 * EquipmentPreset asset. Start stores this component in the static instance and then fills each
 * slot. The static setters therefore work only after that Start has run. A missing icon falls back
 * to iconEmpty, and each setter fires the slot animator's GlowOn or GlowOff trigger.
 */
using Items;
using UnityEngine;
using UnityEngine.UI;

public class HolderEquippedItems : MonoBehaviour
{
    [SerializeField]
    private EquipmentPreset equipment;
    [SerializeField]
    private Sprite iconEmpty;

    [Header("Слоты для Юземых предметов")]
    [SerializeField]
    private SlotUsedItem slotWeapon;
    [SerializeField]
    private SlotUsedItem slotSpell_1;
    [SerializeField]
    private SlotUsedItem slotSpell_2;
    [SerializeField]
    private SlotUsedItem slotBottle;

    public static HolderEquippedItems instance;

    private void Start()
    {
        instance = this;
        SetWeapon();
        // A spell slot glows only when a spell is assigned; the ternary turns the reference into
        // that flag.
        SetSpell_1(equipment.spell_1, equipment.spell_1 ? true : false);
        SetSpell_2(equipment.spell_2, equipment.spell_2 ? true : false);
        SetBottle(equipment.bottle);
    }

    public static void SetWeapon()
    {
        // The weapon itself is read without a null check, so equipment.weapon must be set; only a
        // missing icon falls back to iconEmpty.
        instance.slotWeapon.icon.sprite = instance.equipment.weapon.iconItem ? instance.equipment.weapon.iconItem : instance.iconEmpty;
        instance.slotWeapon.glow.enabled = true;
        instance.slotWeapon.animator.SetTrigger("GlowOn");
    }

    /// <summary>
    /// With the default enabledGlow of false, the slot shows its icon but gets the GlowOff trigger.
    /// </summary>
    public static void SetSpell_1(Spell spell, bool enabledGlow = false)
    {
        if (spell == null)
        {
            instance.slotSpell_1.icon.sprite = instance.iconEmpty;
        }
        else
        {
            instance.slotSpell_1.icon.sprite = spell.iconItem ? spell.iconItem : instance.iconEmpty;
        }
        instance.slotSpell_1.glow.enabled = enabledGlow;

        instance.slotSpell_1.animator.SetTrigger(enabledGlow ? "GlowOn" : "GlowOff");
    }

    public static void SetSpell_2(Spell spell, bool enabledGlow = false)
    {
        if (spell == null)
        {
            instance.slotSpell_2.icon.sprite = instance.iconEmpty;
        }
        else
        {
            instance.slotSpell_2.icon.sprite = spell.iconItem ? spell.iconItem : instance.iconEmpty;
        }
        instance.slotSpell_2.glow.enabled = enabledGlow;

        instance.slotSpell_2.animator.SetTrigger(enabledGlow ? "GlowOn" : "GlowOff");
    }

    public static void SetBottle(Bottle bottle)
    {
        // There is no fallback icon here, and the count shows as x followed by the number, for
        // example x3.
        instance.slotBottle.icon.sprite = bottle.iconItem;
        instance.slotBottle.txtCount.text = "x" + bottle.count;
        instance.slotBottle.animator.SetTrigger("GlowOn");
    }
}
