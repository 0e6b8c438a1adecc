/*
 * Exercises the save managers, inventory replacer, weapon cooldown setter, weapon-switch UI and
 * volume slider by building each component with Scene.Make, calling its public methods and
 * checking its fields and the JSON it writes under Application.persistentDataPath. The constructor
 * calls Host.Reset before every test. The shared "Host" xUnit collection stops these tests from
 * running in parallel with the other classes that reset the same host. Saved reads a save file
 * back as text so asserts can look for JSON fragments, and Item builds InventoryItem assets for
 * the inventories.
 */
using System.Collections.Generic;
using System.IO;
using MoreMountains.InventoryEngine;
using MoreMountains.TopDownEngine;
using StandIn;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[Collection("Host")]
public class MoreMountainsTests
{
    public MoreMountainsTests() { Host.Reset(); }

    /// <summary>
    /// File.ReadAllText throws when the file was never written, so a missing save fails the test
    /// instead of matching nothing.
    /// </summary>
    static string Saved(string file)
    {
        return File.ReadAllText(Path.Combine(Application.persistentDataPath, file));
    }

    /// <summary>
    /// Each call creates a separate asset, so items that share an ID are still distinct objects.
    /// </summary>
    static InventoryItem Item(string id, int attribute = 0, Sprite icon = null)
    {
        InventoryItem item = ScriptableObject.CreateInstance<InventoryItem>();
        item.ItemID = id;
        item.AttributeNumber = attribute;
        item.Icon = icon;
        return item;
    }

    [Fact]
    public void ParameterSaveManager()
    {
        // The scene is loaded and a frame run before the manager exists, so the scene name that
        // Save records is Stage1.
        SceneManager.LoadScene("Stage1");
        Host.Frame();
        int saves = 0;
        var manager = Scene.Make<ParameterSaveManager>("Save", m =>
        {
            m.PlayerHealth = 80;
            m.PlayerMoney = 500;
            m.DungeonHierarchy = 3;
            m.InventrySaveEvent.AddListener(() => saves++);
        });

        // Slot 2 goes to SaveData2.es3, while FirstSave goes to the shared SaveFile.es3, and the
        // InventrySaveEvent listener must run exactly once.
        manager.Save(2);
        Assert.Equal(1, saves);
        Assert.Contains("\"FirstSave\":true", Saved("SaveFile.es3"));
        string slot = Saved("SaveData2.es3");
        Assert.Contains("\"SavedSceneName\":\"Stage1\"", slot);
        Assert.Contains("\"Hp\":80", slot);
        Assert.Contains("\"Money\":500", slot);

        // Every field is scrambled first, so the asserts below can only pass if Load(2) reads all
        // four back from slot 2.
        manager.PlayerHealth = 1;
        manager.PlayerMoney = 0;
        manager.DungeonHierarchy = 1;
        manager.SaveScene = "";
        manager.Load(2);
        Assert.Equal(80, manager.PlayerHealth);
        Assert.Equal(500, manager.PlayerMoney);
        Assert.Equal(3, manager.DungeonHierarchy);
        Assert.Equal("Stage1", manager.SaveScene);

        Assert.Equal("1", manager.SerectStageCheck());
        manager.SerectStage("Stage3");
        Assert.Equal("Stage3", manager.SerectStageCheck());
    }

    [Fact]
    public void ParameterSaveItem()
    {
        var items = Scene.Make<ParameterSaveItem>("Items");

        // SlotNumberSave selects slot 2, so the Rifle flag lands in SaveData2.es3.
        items.SlotNumberSave(2);
        items.HaveWeaponSave("Rifle");
        Assert.Contains("\"Rifle\":true", Saved("SaveData2.es3"));
        items.HaveWeaponCheck();
        Assert.True(items.Rifle);
        Assert.False(items.Beam);

        // BoteSet writes to SaveFile.es3, not to the slot file.
        items.BoteSet(true);
        Assert.Contains("\"EqBote\":true", Saved("SaveFile.es3"));
        // With only these keys saved, Loadingloading is expected to throw KeyNotFoundException.
        Assert.Throws<KeyNotFoundException>(() => items.Loadingloading());
    }

    [Fact]
    public void InventoryReplacer()
    {
        // A and C carry attribute 7, B does not, and the last slot is null, so the replacer meets
        // matches, a non-match and an empty slot.
        var inventory = Scene.Make<Inventory>("Inventory", i => i.Content = new[] { Item("A", 7), Item("B", 3), Item("C", 7), null });
        InventoryItem newItem = Item("New", 9);
        newItem.Quantity = 2;
        int found = 0, notFound = 0;
        var replacer = Scene.Make<InventoryReplacer>("Replacer", r =>
        {
            r.inventories.Add(inventory);
            r.newItem = newItem;
            r.attributeValue = 7;
            r.onItemFound.AddListener(() => found++);
            r.onItemNotFound.AddListener(() => notFound++);
        });

        // The first match, A at index 0, becomes New with Quantity 2. The second match, C at index
        // 2, is cleared to null. B is untouched, and onItemFound fires once.
        replacer.NewItemEvent();
        Assert.Equal("New", inventory.Content[0].ItemID);
        Assert.Equal(2, inventory.Content[0].Quantity);
        Assert.Equal("B", inventory.Content[1].ItemID);
        Assert.Null(inventory.Content[2]);
        Assert.Null(inventory.Content[3]);
        Assert.Equal(1, found);

        // Nothing has attribute 7 any more (New has 9), so only onItemNotFound fires.
        replacer.NewItemEvent();
        Assert.Equal(1, notFound);
    }

    [Fact]
    public void WeaponTimeSetter()
    {
        var charge = Scene.Make<ChargeWeapon>("Charge");
        var melee = Scene.Make<MeleeWeapon>("Melee");
        var setter = Scene.Make<WeaponTimeSetter>("Setter", s =>
        {
            s.TargetChargeWeapon = charge;
            s.TargetMeleeWeapon = melee;
        });

        setter.SetNewTimeBetweenUses(0.5f);
        Assert.Equal(0.5f, charge.TimeBetweenUses);
        Assert.Equal(0.5f, melee.TimeBetweenUses);
        Assert.True(charge.UseWeapon());
        Assert.True(melee.UseWeapon());
        // After 0.2 s of the 0.5 s cooldown, the charge weapon is still blocked.
        Host.Run(0.2f);
        Assert.False(charge.CanUse);

        // Both weapons become usable at once, without waiting out the remaining 0.3 s.
        setter.ResetAllCoolTimes();
        Assert.True(charge.CanUse);
        Assert.True(melee.CanUse);
    }

    [Fact]
    public void WeaponSwitcherUI()
    {
        Sprite a = new Sprite(), b = new Sprite(), c = new Sprite();
        // A sits in the weapon inventory and is equipped, while B and C sit in the main one.
        // AvailableWeaponsIDs fixes the cycle order as A, B, C.
        var main = Scene.Make<Inventory>("Main", i => i.Content = new[] { Item("B", 0, b), Item("C", 0, c), null });
        var weapons = Scene.Make<Inventory>("Weapons", i => i.Content = new[] { Item("A", 0, a) });
        var character = Scene.Make<CharacterInventory>("Player", ch =>
        {
            ch.MainInventory = main;
            ch.WeaponInventory = weapons;
            ch.AvailableWeaponsIDs.AddRange(new[] { "A", "B", "C" });
        });
        Image current = Scene.Make<Image>("Current"), next = Scene.Make<Image>("Next"), previous = Scene.Make<Image>("Previous");
        var switcher = Scene.Make<WeaponSwitcherUI>("Switcher", s =>
        {
            s.characterInventory = character;
            s.currentWeaponIcon = current;
            s.nextWeaponIcon = next;
            s.previousWeaponIcon = previous;
        });
        // With three weapons the cycle wraps, so from A the next is B and the previous is C.
        Host.Frame();
        Assert.Same(a, current.sprite);
        Assert.Same(b, next.sprite);
        Assert.Same(c, previous.sprite);

        switcher.SwitchWeaponNext();
        Assert.Same(b, current.sprite);
        Assert.Same(c, next.sprite);
        Assert.Same(a, previous.sprite);
        switcher.SwitchWeaponPrevious();
        Assert.Same(a, current.sprite);

        // C is equipped elsewhere; only an equip event of this character's PlayerID refreshes the icons.
        (weapons.Content[0], main.Content[1]) = (main.Content[1], weapons.Content[0]);
        // The Player2 event leaves A shown, even though C now sits in the weapon slot.
        MMInventoryEvent.Trigger(MMInventoryEventType.EquipRequest, "Player2");
        Assert.Same(a, current.sprite);
        // After the Player1 event, C is current, and the order A, B, C wraps to give A next and B
        // previous.
        MMInventoryEvent.Trigger(MMInventoryEventType.EquipRequest, "Player1");
        Assert.Same(c, current.sprite);
        Assert.Same(a, next.sprite);
        Assert.Same(b, previous.sprite);
    }

    [Fact]
    public void VolumeController()
    {
        var sound = Scene.Make<SoundManager>("Sound");
        var volume = Scene.Make<VolumeController>("Volume", v =>
        {
            v.gameObject.AddComponent<Slider>();
            // global:: is needed because, inside this class, the bare name VolumeController
            // resolves to the test method.
            Host.Set(v, "volumeType", global::VolumeController.VolumeType.BGM);
        });
        Host.Frame();

        // Both private fields are checked through reflection after OnValueChanged.
        volume.OnValueChanged();
        Assert.Same(volume.GetComponent<Slider>(), Field(volume, "slider"));
        Assert.Same(sound, Field(volume, "soundManager"));
    }

    /// <summary>
    /// GetField returns null for a wrong or static name, and then GetValue throws
    /// NullReferenceException.
    /// </summary>
    static object Field(object target, string name)
    {
        return target.GetType().GetField(name, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(target);
    }
}
