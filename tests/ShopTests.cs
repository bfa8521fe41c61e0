/*
 * Tests the shop screen. Shop() builds it the way the editor would leave it: prefabs and private
 * fields set by name, then GenerateItems fills the grid, UpdateAllSlots refreshes every slot and
 * one frame runs. The tests buy, select and toggle items, buy bottles, and check that purchases
 * and equipment come back when Shop() is run again after a Restart. The last test drives the
 * weapon progress bar and the scroll handle on their own.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest
{
    /// <summary>
    /// These fields are reassigned on every Shop() call, so after a Restart they point at the fresh
    /// assets and the fresh screen.
    /// </summary>
    EquipmentPreset equipment;
    ShopManager shop;
    Items.Weapon scythe, axe;
    Items.Spell fireball, ice, storm;
    Items.Bottle bottle;

    /// <summary>
    /// Fetches the named asset and sets its title, price, currency and required level. The title is
    /// what SlotOf uses to find the item's slot.
    /// </summary>
    static T Item<T>(string name, int price, Currency currency, int level) where T : Item
    {
        var item = Host.Asset<T>(name);
        item.titleName = name;
        item.price = price;
        item.currency = currency;
        item.requiredLevel = level;
        return item;
    }

    /// <summary>
    /// Builds one equipped-item slot with icon, glow, animator and count text children; tests later
    /// reach them by paths such as "Weapon/Icon" and "Bottle/Count".
    /// </summary>
    static GameObject Slot(GameObject parent, string name)
    {
        var slot = Level.Obj(name, parent, typeof(SlotUsedItem));
        slot.GetComponent<SlotUsedItem>().icon = Level.Obj("Icon", slot, typeof(Image)).GetComponent<Image>();
        slot.GetComponent<SlotUsedItem>().glow = Level.Obj("Glow", slot, typeof(Image)).GetComponent<Image>();
        slot.GetComponent<SlotUsedItem>().animator = slot.AddComponent<Animator>();
        slot.GetComponent<SlotUsedItem>().txtCount = Level.Obj("Count", slot, typeof(Text)).GetComponent<Text>();
        return slot;
    }

    /// <summary>The shop screen as the editor leaves it: prefabs for rows, slots and their panels, the holder of equipped items.</summary>
    void Shop()
    {
        scythe = Level.Scythe();
        axe = Item<Items.Weapon>("Axe", 100, Currency.Coins, 3);
        axe.iconItem = Sprite.Create("Axe icon");
        fireball = Item<Items.Spell>("Fireball", 50, Currency.Fearters, 2);
        ice = Item<Items.Spell>("Ice", 30, Currency.Coins, 4);
        // Storm costs nothing, and the first test expects it to be unlocked once the shop is
        // built.
        storm = Item<Items.Spell>("Storm", 0, Currency.Coins, 5);
        // The bottle needs level 0, so it sorts first in the grid.
        bottle = Item<Items.Bottle>("Bottle", 25, Currency.Coins, 0);
        (scythe.requiredLevel, scythe.titleName) = (1, "Scythe");
        equipment = Level.Equipment(scythe);
        equipment.bottle = bottle;

        var slotPrefab = Host.Prefab("Slot", typeof(Image), typeof(SlotItemReferenceHolder));
        var bottlePanel = Host.Prefab("Buy Bottle", typeof(BottleBuyHandler));
        var progress = Host.Prefab("Weapon Progress", typeof(ProgressBarWeapon));
        // The first build wires the child references of the slot prefab and of the bottle and
        // progress panels, so every slot cloned from them has them.
        Host.Build(() =>
        {
            var holder = slotPrefab.GetComponent<SlotItemReferenceHolder>();
            holder.button = Level.Obj("Buy", slotPrefab, typeof(Button)).GetComponent<Button>();
            holder.price = Level.Obj("Price", slotPrefab, typeof(Text)).GetComponent<Text>();
            holder.titleName = Level.Obj("Title", slotPrefab, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            holder.property_1 = Level.Obj("Property", slotPrefab, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            holder.icon = Level.Obj("Icon", slotPrefab, typeof(Image)).GetComponent<Image>();
            holder.iconCurrency = Level.Obj("Currency", slotPrefab, typeof(Image)).GetComponent<Image>();
            holder.animator = slotPrefab.AddComponent<Animator>();
            bottlePanel.GetComponent<BottleBuyHandler>().Set("txtCountBottle", Level.Obj("Count", bottlePanel, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
            progress.GetComponent<ProgressBarWeapon>().Set("txtLevel", Level.Obj("Level", progress, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>())
                .Set("fillBar", Level.Obj("Fill", progress, typeof(Image)).GetComponent<Image>());
        });

        Host.Build(() =>
        {
            // The controller is built together with the screen; after a Restart the rebuilt shop
            // shows the saved coins and equipment, as the first test checks.
            new GameObject("SaveController").AddComponent<SaveController>();
            new GameObject("EventSystem").AddComponent<EventSystem>();
            var screen = new GameObject("Shop");
            var equipped = Level.Obj("Equipped", screen);
            equipped.AddComponent<HolderEquippedItems>().Set("equipment", equipment).Set("iconEmpty", Sprite.Create("Empty"))
                .Set("slotWeapon", Slot(equipped, "Weapon").GetComponent<SlotUsedItem>()).Set("slotSpell_1", Slot(equipped, "Spell 1").GetComponent<SlotUsedItem>())
                .Set("slotSpell_2", Slot(equipped, "Spell 2").GetComponent<SlotUsedItem>()).Set("slotBottle", Slot(equipped, "Bottle").GetComponent<SlotUsedItem>());
            shop = screen.AddComponent<ShopManager>().Set("equipment", equipment).Set("gridItems", Level.Obj("Grid", screen).transform)
                .Set("rowItems", Host.Prefab("Row").transform).Set("slotItem", slotPrefab.transform).Set("slotItemEmpty", Host.Prefab("Empty Slot").transform)
                .Set("panelBuyBottle", bottlePanel.transform).Set("weaponProgress", progress.transform).Set("forUnknownIcon", Sprite.Create("Unknown"))
                .Set("colorSelect", Color.green).Set("iconsCurrency", new[] { Sprite.Create("Coin"), Sprite.Create("Feather") })
                .Set("items", new List<Item> { storm, ice, axe, fireball, scythe, bottle });
            shop.txtCoins = Level.Obj("Coins", screen, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            shop.txtFearters = Level.Obj("Fearters", screen, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
            shop.Set("txtYouLevel", Level.Obj("Level", screen, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>());
        });
        // GenerateItems creates the rows; the static UpdateAllSlots is still needed before the
        // frame so prices, buttons and tints are current.
        shop.GenerateItems();
        ShopManager.UpdateAllSlots();
        Host.Frame();
    }

    /// <summary>
    /// Single throws unless exactly one slot has the title, so item titles must be unique within
    /// the shop.
    /// </summary>
    SlotItemReferenceHolder SlotOf(Item item) =>
        Object.FindObjectsOfType<SlotItemReferenceHolder>().Single(s => s.titleName.text == item.titleName);

    [Fact]
    public void TheShopBuildsItsGridSellsSelectsAndSavesAcrossARestart()
    {
        Shop();
        var grid = GameObject.Find("Grid").transform;
        // Five items per row: the first row holds levels 0 to 4 from Bottle to Ice, and the second
        // row has five children.
        Assert.Equal(2, grid.childCount);
        Assert.Equal(new[] { "Bottle", "Scythe", "Fireball", "Axe", "Ice" },
            grid.GetChild(0).GetComponentsInChildren<SlotItemReferenceHolder>().Select(s => s.titleName.text));
        Assert.Equal(5, grid.GetChild(1).childCount);
        Assert.NotNull(SlotOf(bottle).GetComponentInChildren<BottleBuyHandler>());
        Assert.Equal("Damage:10", SlotOf(scythe).property_1.text);
        Assert.Equal("Feather", SlotOf(fireball).iconCurrency.sprite.name);
        Assert.True(storm.unlocked && scythe.unlocked);
        // The equipped scythe hides its buy button, shows its progress and gets the colorSelect
        // tint.
        Assert.False(SlotOf(scythe).button.gameObject.activeSelf);
        Assert.True(SlotOf(scythe).weaponProgress.activeSelf);
        Assert.Equal(Color.green, SlotOf(scythe).GetImageSlot().color);

        // The label changes with no frame in between, so setting coins refreshes txtCoins at once.
        ShopManager.coins = 120;
        Assert.Equal("120", shop.txtCoins.text);
        // The axe costs 100 coins, leaving 120 - 100 = 20. Buying also equips it, so the green
        // tint and the equipped weapon icon move from the scythe to the axe.
        axe.Buy();
        Assert.Equal(20, ShopManager.coins);
        Assert.Same(axe, equipment.weapon);
        Assert.Equal(Color.green, SlotOf(axe).GetImageSlot().color);
        Assert.Equal(Color.white, SlotOf(scythe).GetImageSlot().color);
        Assert.False(SlotOf(axe).button.gameObject.activeSelf);
        Assert.Same(axe.iconItem, GameObject.Find("Equipped").transform.Find("Weapon/Icon").GetComponent<Image>().sprite);
        ShopManager.fearters = 60;
        // The fireball costs 50 fearters, leaving 60 - 50 = 10, and goes into the first free spell
        // slot, spell_1.
        fireball.Buy();
        Assert.Equal(10, ShopManager.fearters);
        Assert.Same(fireball, equipment.spell_1);
        Assert.Equal("Axe;Fireball;null;", PlayerPrefs.GetString("Equipment"));

        // Shop() run again after the restart must find the axe, the fireball, their unlocks and 20
        // coins, all read back from the saves file.
        Restart();
        Shop();
        Assert.Same(axe, equipment.weapon);
        Assert.Same(fireball, equipment.spell_1);
        Assert.True(axe.unlocked && fireball.unlocked);
        Assert.Equal("20", shop.txtCoins.text);
    }

    [Fact]
    public void APurchaseShortOfMoneyChangesNothingAndSpellsToggleIntoTheFirstFreeSlot()
    {
        Shop();
        // 29 coins is one short of Ice's price of 30, so the purchase must change neither the
        // flag, the coins nor the button.
        ShopManager.coins = 29;
        ice.Buy();
        Assert.False(ice.unlocked);
        Assert.Equal(29, ShopManager.coins);
        Assert.True(SlotOf(ice).button.gameObject.activeSelf);

        ice.unlocked = fireball.unlocked = true;
        fireball.Select();
        ice.Select();
        // Both spell slots are already full, so selecting Storm changes nothing.
        storm.Select();
        Assert.Equal((fireball, ice), (equipment.spell_1, equipment.spell_2));
        // Selecting an equipped spell removes it and turns off that slot's glow; Storm then takes
        // the freed first slot.
        fireball.Select();
        Assert.Null(equipment.spell_1);
        Assert.False(GameObject.Find("Equipped").transform.Find("Spell 1/Glow").GetComponent<Image>().enabled);
        storm.Select();
        Assert.Same(storm, equipment.spell_1);
        // The axe is still locked in this test, so selecting it keeps the scythe as weapon.
        axe.Select();
        Assert.Same(scythe, equipment.weapon);
    }

    [Fact]
    public void BottlesAreBoughtByTheHandlersCountNeverBelowOneEvenAfterTheShopWasHiddenAndShown()
    {
        Shop();
        var handler = SlotOf(bottle).GetComponentInChildren<BottleBuyHandler>();
        // The count starts at 1; two additions make 3, shown as 3 × 25 = 75.
        handler.AddBottle();
        handler.AddBottle();
        Assert.Equal("75", SlotOf(bottle).price.text);
        // Four subtractions stop at 1 instead of going below it; the AddBottle after them brings
        // the count to 2.
        for (int i = 0; i < 4; i++) handler.SubBottle();
        Assert.Equal(1, handler.count);
        handler.AddBottle();

        var screen = GameObject.Find("Shop");
        // Hiding and showing the screen keeps the handler's count of 2 that the purchases below
        // use.
        screen.SetActive(false);
        screen.SetActive(true);
        ShopManager.coins = 49;
        // Two bottles cost 50, so 49 coins buys nothing; with 60 coins the purchase leaves 10 and
        // the equipped slot shows "x2".
        bottle.Buy();
        Assert.Equal(0, bottle.count);
        ShopManager.coins = 60;
        bottle.Buy();
        Assert.Equal(10, ShopManager.coins);
        Assert.Equal(2, bottle.count);
        Assert.Equal("x2", GameObject.Find("Equipped").transform.Find("Bottle/Count").GetComponent<Text>().text);
    }

    [Fact]
    public void TheWeaponsProgressAndTheScrollHandleFollowTheirInputs()
    {
        scythe = Level.Scythe();
        (scythe.currentLvl, scythe.exp) = (2, 5);
        var bar = new GameObject("Progress");
        Level.Obj("Fill", bar, typeof(Image));
        Level.Obj("Level", bar, typeof(TextMeshProUGUI));
        var progress = bar.AddComponent<ProgressBarWeapon>().Set("fillBar", bar.transform.Find("Fill").GetComponent<Image>())
            .Set("txtLevel", bar.transform.Find("Level").GetComponent<TextMeshProUGUI>());
        progress.weapon = scythe;
        var scroll = new GameObject("Scroll", typeof(Image));
        Level.Obj("Handle", scroll, typeof(Image));
        scroll.AddComponent<ScrollShop>();
        Host.Frame();
        Assert.Equal(0.25f, bar.transform.Find("Fill").GetComponent<Image>().fillAmount);
        Assert.Equal("Level:2", bar.transform.Find("Level").GetComponent<TextMeshProUGUI>().text);

        var handle = scroll.transform.Find("Handle").GetComponent<RectTransform>();
        // A press at y 7.5 puts the handle at 30 / 1.8 / 2. A drag far past the end stops it at 30
        // / 1.8, twice that value.
        scroll.GetComponent<ScrollShop>().OnPointerDown(new PointerEventData { position = new Vector2(0, 7.5f) });
        Assert.Equal(30 / 1.8f / 2, handle.anchoredPosition.y, 3);
        scroll.GetComponent<ScrollShop>().OnDrag(new PointerEventData { position = new Vector2(0, 500) });
        Assert.Equal(30 / 1.8f, handle.anchoredPosition.y, 3);
    }
}
