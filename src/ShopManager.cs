/*
 * Runs the shop screen. It keeps the item list, builds a grid of slots in rows of five, and maps
 * each item to its slot in a dictionary. Coins and fearters are static properties that load from
 * and save to SaveController on every access. Unity does not serialize the dictionary, so its
 * values are copied into slotsValues after generation and paired back with items by index in
 * Awake. Item, Spell and Weapon reach this shop through the static instance.
 */
using Items;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System;

public class ShopManager : MonoBehaviour
{
    [Header("Экипировка")]
    [SerializeField]
    private EquipmentPreset equipment;

    [SerializeField]
    public Items.Weapon defaultWeapon;

    [Header("Ссылки на префабы и объекты")]
    [SerializeField]
    private Transform gridItems;
    [SerializeField]
    private Transform rowItems;
    [SerializeField]
    private Transform slotItem;
    [SerializeField]
    private Transform slotItemEmpty;
    [SerializeField]
    private Transform panelBuyBottle;
    [SerializeField]
    private Transform weaponProgress;
    [SerializeField]
    private Sprite forUnknownIcon;

    [SerializeField]
    public TextMeshProUGUI txtCoins;
    [SerializeField]
    public TextMeshProUGUI txtFearters;
    [SerializeField]
    private TextMeshProUGUI txtYouLevel;

    [Space(5)]
    [Header("Настройки")]

    [SerializeField]
    private Color colorSelect;
    
    [SerializeField]
    private Sprite[] iconsCurrency;

    [Space(5)]
    [Header("Список предметов в магазине")]
    [SerializeField]
    private List<Item> items = new List<Item>();

    [SerializeField]
    public static ShopManager instance;

    /// <summary>
    /// Used by UpdateViewSlotItem and UpdateAllSlots; filled by GenerateItems or rebuilt by
    /// DeserializeDictionarySlots.
    /// </summary>
    [SerializeField]
    private Dictionary<Item, SlotItemReferenceHolder> slots = new Dictionary<Item, SlotItemReferenceHolder>();

    [HideInInspector]
    [SerializeField]
    private List<SlotItemReferenceHolder> slotsValues;


    [SerializeField]
    public static int coins 
    { 
        get { return SaveController.LoadCoins(); }
        set { SaveController.SaveCoins(value); }
    }

    [SerializeField]
    public static int fearters
    {
        get { return SaveController.LoadFearters(); }
        set { SaveController.SaveFearters(value); }
    }

    private void Awake()
    {
        instance = this;
        DeserializeDictionarySlots();
        SaveController.LoadEquipment(equipment, items);
        // UpdateAllSlots reads the unlock flags that Item.OnEnable loaded, before the loop below
        // loads them again.
        UpdateAllSlots();
        UpdateCoins();
        txtYouLevel.text = "You Level: " + UpgradeSystem.level;
        foreach (var item in items)
        {
            item.LoadData();
        }
    }
 
    /// <summary>
    /// Swaps the equipped weapon and saves the whole equipment.
    /// </summary>
    public static void SetWeapon(Items.Weapon weapon)
    {
        instance.equipment.weapon = weapon;
        SaveController.SaveEquipment(instance.equipment);
    }
    /// <summary>
    /// Rebuilds the grid from scratch: sorts the items, destroys the old rows, then creates a row
    /// every five items and one slot per item. A bottle gets a buy panel, and a weapon gets a
    /// hidden progress bar.
    /// </summary>
    public void GenerateItems()
    {
        Sorting();
        var ChildCount = gridItems.childCount;
        for (int i = 0; i < ChildCount; i++)
        {
            // ChildCount is taken first and child 0 is always removed, because DestroyImmediate
            // removes it at once and the next child moves to index 0.
            DestroyImmediate(gridItems.GetChild(0).gameObject);
        }

        slots.Clear();
        var NumItems = items.Count;
        int rowCount = 0;
        Transform row = null;

        for (int i = 0; i < NumItems; i++)
        {
            // A new row starts at items 0, 5, 10 and so on; for 7 items, rows are made at i = 0
            // and i = 5.
            if (rowCount * 5 <= i)
            {
                row = Instantiate(rowItems, gridItems);
                rowCount++;
            }

            var SlotItem = Instantiate(slotItem, row);
            var SIRH = SlotItem.GetComponent<SlotItemReferenceHolder>();

            // GetType().Equals matches the exact class only, so a subclass of Bottle or Weapon
            // gets no extra panel.
            if (items[i].GetType().Equals(typeof(Bottle)))
            {
                var BuyHandler = Instantiate(panelBuyBottle, SIRH.transform);
                BuyHandler.GetComponent<BottleBuyHandler>().bottle = (Bottle)items[i];
                BuyHandler.GetComponent<BottleBuyHandler>().sirh = SIRH;
            }
            else if (items[i].GetType().Equals(typeof(Items.Weapon)))
            {
                var WeaponProgress = Instantiate(weaponProgress, SIRH.transform);
                WeaponProgress.GetComponent<ProgressBarWeapon>().weapon = (Items.Weapon)items[i];
                WeaponProgress.gameObject.SetActive(false);
                SIRH.weaponProgress = WeaponProgress.gameObject;
            }

            if (items[i].titleName.Length > 0)
            {
                SIRH.titleName.text = items[i].titleName;
            }
            else
            {
                SIRH.titleName.text = "unknown";
                Debug.Log("У предмета: " + items[i] + " нет названия");
            }

            if (items[i].iconItem)
            {
                SIRH.icon.sprite = items[i].iconItem;
            }
            else
            {
                SIRH.icon.sprite = forUnknownIcon;
                Debug.Log("У предмета: " + items[i] + " нет иконки");
            }

            SIRH.price.text = items[i].price.ToString();
            // Coins use the first icon; any other currency uses the second.
            SIRH.SetIconCurrency(items[i].currency == Currency.Coins ? iconsCurrency[0] : iconsCurrency[1]);
            SIRH.property_1.text = items[i].GetProperty_1();

            // Free items are unlocked and saved as they are laid out.
            if (items[i].price == 0)
            {
                items[i].unlocked = true;
                items[i].SaveData();
            }
            // A duplicate item makes Dictionary.Add throw. The error is logged, the first slot
            // keeps the key, and the extra slot object stays in the grid.
            try
            {
                slots.Add(items[i], SIRH);
            }
            catch (System.Exception)
            {
                Debug.LogError("" + items[i] + " -------------- такой предмет уже существует !!!!!!!!!!!");
            }
        }

        SerializeDictionarySlots();

        // 7 items in 2 rows leave 10 - 7 = 3 empty slots in the last row; with no items the count
        // is 0.
        var NumEmpty = rowCount * 5 - NumItems;
        for (int i = 0; i < NumEmpty; i++)
        {
            Instantiate(slotItemEmpty, row);
        }
    }
    /// <summary>
    /// Sorts items in place with RequiredLevelComparer, so the list saved with the component keeps
    /// the sorted order.
    /// </summary>
    private void Sorting()
    {
        var comparer = new RequiredLevelComparer();
        items.Sort(comparer);
    }

    /// <summary>
    /// Hides the buy button and, for a weapon, shows its progress bar; a locked item is left as is.
    /// The dictionary indexer throws if the item has no slot.
    /// </summary>
    public static void UpdateViewSlotItem(Item item)
    {
        if (item.unlocked)
        {
            instance.slots[item].button.gameObject.SetActive(false);
            if (item.GetType().Equals(typeof(Items.Weapon)))
            {
                instance.slots[item].weaponProgress.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Hides the buy button of each unlocked item and highlights it if it is the weapon or one of
    /// the two spells. The white-colour check keeps GlowOn from firing again on a slot that is
    /// already highlighted. Unequipped unlocked items are reset to white with GlowOff on every
    /// call, and locked items are not touched.
    /// </summary>
    public static void UpdateAllSlots()
    {
        foreach (var item in instance.slots)
        {
            if (item.Key.unlocked)
            {
                item.Value.button.gameObject.SetActive(false);

                if (item.Key.GetType().Equals(typeof(Items.Weapon)))
                {
                    instance.slots[item.Key].weaponProgress.SetActive(true);
                }

                if (instance.equipment.weapon == item.Key || instance.equipment.spell_1 == item.Key || instance.equipment.spell_2 == item.Key)
                {
                    if (item.Value.GetImageSlot().color == Color.white)
                    {
                        item.Value.GetImageSlot().color = instance.colorSelect;
                        item.Value.animator.SetTrigger("GlowOn");
                    }
                }
                else
                {
                    item.Value.GetImageSlot().color = Color.white;
                    item.Value.animator.SetTrigger("GlowOff");
                }
            }
        }
    }
    public static EquipmentPreset GetEquipment()
    {
        return instance.equipment;
    }
    /// <summary>
    /// Runs the action at once; Spell and Weapon route equipment changes through it.
    /// </summary>
    public static void SetItem(System.Action actionSet)
    {
        actionSet.Invoke();
    }
    public static List<Item> GetItems()
    {
        return instance.items;
    }
    public static void UpdateCoins()
    {
        // Without a shop instance, for example on a scene with no shop, the text is skipped and a
        // message is logged.
        if (instance)
        {
            instance.txtCoins.text = coins.ToString();
            instance.txtFearters.text = fearters.ToString();
        }
        else
        {
            Debug.Log("-=| Не выбран магазин, но если ты на карте, то похуй |=-");
        }
    }
    private void SerializeDictionarySlots()
    {
        slotsValues.Clear();

        foreach (var slot in slots.Values)
        {
            slotsValues.Add(slot);
        }
    }
    /// <summary>
    /// Relies on slotsValues[i] belonging to items[i], the order in which GenerateItems added them
    /// after sorting.
    /// </summary>
    private void DeserializeDictionarySlots()
    {
        for (int i = 0; i < slotsValues.Count; i++)
        {
            slots.Add(items[i], slotsValues[i]);
        }
    }
}
