/*
 * Base ScriptableObject for shop items. It holds price, currency, required level, icon and an
 * unlocked flag that is stored in PlayerPrefs under the asset's name. Buy spends from
 * ShopManager's coins or fearters when the balance covers the price, then unlocks, selects and
 * saves the item and refreshes its slot. It calls the parameterless Select, which Spell and Weapon
 * override to equip the item. Select with an action runs that action only for unlocked items, then
 * refreshes every slot.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;


public class Item : ScriptableObject
{
    public AudioClip[] SoundEffect;
    public string titleName;
    public Currency currency;
    public int price;
    public int requiredLevel;
    public Sprite iconItem;
    
    [HideInInspector]
    public bool unlocked;

    /// <summary>
    /// Unity calls OnEnable when the asset loads, so the saved unlock state is restored before use.
    /// </summary>
    public virtual void OnEnable()
    {
        LoadData();
    }

    /// <summary>
    /// Spell and Weapon pass ShopManager.GetEquipment as this delegate.
    /// </summary>
    public delegate EquipmentPreset Equipment();

    public virtual void Select()
    {

    }

    public virtual void Select(System.Action ActionSelect)
    {
        if (unlocked)
        {
            ActionSelect.Invoke();
        }
        else
        {
            Debug.Log("SOSNI XYIEC");
        }
        ShopManager.UpdateAllSlots();
    }

    /// <summary>
    /// With 100 coins and a price of 60, coins drop to 40 and the item unlocks; with a price of 120
    /// nothing changes, but the slot is still refreshed.
    /// </summary>
    public virtual void Buy()
    {
        switch (currency)
        {
            case Currency.Coins:
                if (ShopManager.coins >= price)
                {
                    unlocked = true;
                    ShopManager.coins -= price;
                    Select();
                    SaveData();
                }
                break;
            case Currency.Fearters:
                if (ShopManager.fearters >= price)
                {
                    unlocked = true;
                    ShopManager.fearters -= price;
                    Select();
                    SaveData();
                }
                break;
            default:
                break;
        }
        ShopManager.UpdateViewSlotItem(this);
    }

    public virtual string GetProperty_1()
    {
        return string.Empty;
    }

    public virtual void SaveData()
    {
        PlayerPrefs.SetString(name, unlocked.ToString());
        PlayerPrefs.Save();
    }
    public virtual void LoadData()
    {
        if (!PlayerPrefs.HasKey(name))
        {
            return;
        }
        // The stored text is bool.ToString output such as True, which bool.Parse reads back.
        unlocked = bool.Parse(PlayerPrefs.GetString(name));
    }

    public virtual void Reset()
    {
        // The key is deleted and SaveData then writes it again, so after a reset the key holds
        // False rather than being absent.
        PlayerPrefs.DeleteKey(name);
        unlocked = false;
        SaveData();
    }
}


/// <summary>
/// Items are compared by titleName only, so two assets with the same title count as equal.
/// </summary>
public class ItemEqualityComparer : EqualityComparer<Item>
{
    public override bool Equals(Item x, Item y)
    {
        return x.titleName.Equals(y.titleName);
    }

    public override int GetHashCode(Item obj)
    {
        return obj.titleName.GetHashCode();
    }
}
