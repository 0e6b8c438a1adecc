/*
 * Shows the current, next and previous weapon icons for a character inventory. It refreshes after
 * its own switch calls and on equip or unequip events carrying the same PlayerID. The current icon
 * comes from slot 0 of WeaponInventory. Next and previous are found by cycling through
 * AvailableWeaponsIDs with wrap-around, then looking that ID up in MainInventory.
 */
using System.Collections.Generic;
using MoreMountains.InventoryEngine;
using MoreMountains.TopDownEngine;
using UnityEngine;
using UnityEngine.UI;
using MoreMountains.Tools;

public class WeaponSwitcherUI : MonoBehaviour, MMEventListener<MMInventoryEvent>
{
    public CharacterInventory characterInventory;
    public Image currentWeaponIcon;
    public Image nextWeaponIcon;
    public Image previousWeaponIcon;

    private void Start()
    {
        if (characterInventory == null)
        {
            // Falls back to a CharacterInventory on this same object when none is assigned.
            characterInventory = GetComponent<CharacterInventory>();
        }

        // イベントリスナーの登録
        EventRegister.MMEventStartListening<MMInventoryEvent>(this);

        // One refresh at start sets the icons before any event arrives.
        UpdateWeaponIcons();
    }

    /// <summary>
    /// Removing the listener stops the event system from calling OnMMEvent on a destroyed
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        // イベントリスナーの解除
        EventRegister.MMEventStopListening<MMInventoryEvent>(this);
    }

    public void SwitchWeaponNext()
    {
        characterInventory.SwitchWeaponNext();
        UpdateWeaponIcons();
    }

    public void SwitchWeaponPrevious()
    {
        characterInventory.SwitchWeaponPrevious();
        UpdateWeaponIcons();
    }

    public void UpdateWeaponIcons()
    {
        // Until both inventories exist, the icons keep their current sprites.
        if (characterInventory == null || characterInventory.WeaponInventory == null)
        {
            return;
        }

        // 現在の武器アイコンを更新
        InventoryItem currentWeapon = characterInventory.WeaponInventory.Content[0];
        // An empty slot leaves the old sprite in place rather than clearing it, as does a next or
        // previous item that is not found.
        if (!InventoryItem.IsNull(currentWeapon))
        {
            currentWeaponIcon.sprite = currentWeapon.Icon;
        }

        // 次の武器のアイコンを更新
        InventoryItem nextWeapon = FindItemByID(characterInventory.MainInventory, DetermineNextWeaponID());
        // Next and previous icons show only weapons also held in MainInventory.
        if (nextWeapon != null)
        {
            nextWeaponIcon.sprite = nextWeapon.Icon;
        }

        // 前の武器のアイコンを更新
        InventoryItem previousWeapon = FindItemByID(characterInventory.MainInventory, DeterminePreviousWeaponID());
        if (previousWeapon != null)
        {
            previousWeaponIcon.sprite = previousWeapon.Icon;
        }
    }

    private InventoryItem FindItemByID(Inventory inventory, string itemID)
    {
        if (inventory == null || inventory.Content == null)
        {
            return null;
        }

        foreach (var item in inventory.Content)
        {
            // Returns the first item with a matching ItemID, skipping null slots.
            if (item != null && item.ItemID == itemID)
            {
                return item;
            }
        }

        return null;
    }


    private string DetermineNextWeaponID()
    {
        // AvailableWeaponsIDs must not be empty here, or the [0] access throws.
        List<string> availableWeapons = characterInventory.AvailableWeaponsIDs;

        // 現在の武器がない場合、リストの最初の武器を返す
        if (InventoryItem.IsNull(characterInventory.WeaponInventory.Content[0]))
        {
            return availableWeapons[0];
        }

        string currentWeaponID = characterInventory.WeaponInventory.Content[0].ItemID;
        int currentIndex = availableWeapons.IndexOf(currentWeaponID);

        // 現在の武器がリストにない場合、リストの最初の武器を返す
        if (currentIndex == -1)
        {
            return availableWeapons[0];
        }

        // 現在の武器がリストの最後の武器の場合、最初の武器を返す
        if (currentIndex == availableWeapons.Count - 1)
        {
            return availableWeapons[0];
        }

        // それ以外の場合、次の武器を返す
        return availableWeapons[currentIndex + 1];
    }





private string DeterminePreviousWeaponID()
    {
        List<string> availableWeapons = characterInventory.AvailableWeaponsIDs;

        // 現在の武器がない場合、リストの最後の武器を返す
        if (InventoryItem.IsNull(characterInventory.WeaponInventory.Content[0]))
        {
            return availableWeapons[availableWeapons.Count - 1];
        }

        string currentWeaponID = characterInventory.WeaponInventory.Content[0].ItemID;
        // For example, with IDs A, B, C and A equipped, index 0 wraps to C.
        int currentIndex = availableWeapons.IndexOf(currentWeaponID);

        // 現在の武器がリストにない場合、リストの最後の武器を返す
        if (currentIndex == -1)
        {
            return availableWeapons[availableWeapons.Count - 1];
        }

        // 現在の武器がリストの最初の武器の場合、最後の武器を返す
        if (currentIndex == 0)
        {
            return availableWeapons[availableWeapons.Count - 1];
        }

        // それ以外の場合、前の武器を返す
        return availableWeapons[currentIndex - 1];
    }

    public void OnMMEvent(MMInventoryEvent inventoryEvent)
    {
        // Events for other players and all other event types are ignored.
        if (inventoryEvent.PlayerID == characterInventory.PlayerID)
        {
            switch (inventoryEvent.InventoryEventType)
            {
                case MMInventoryEventType.EquipRequest:
                case MMInventoryEventType.UnEquipRequest:
                    UpdateWeaponIcons();
                    break;
            }
        }
    }



}
