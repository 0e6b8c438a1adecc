// Stand-in for MoreMountains.InventoryEngine: Inventory (slots of items, AddItemAt), InventoryItem, MMInventoryEvent and its types.
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InventoryEngine
{
    public class InventoryItem : ScriptableObject
    {
        public string ItemID;
        public Sprite Icon;
        public int Quantity = 1;
        public int AttributeNumber;

        /// <summary>An empty slot: no item, or one without an ID.</summary>
        public static bool IsNull(InventoryItem item)
        {
            return item == null || string.IsNullOrEmpty(item.ItemID);
        }
    }

    public class Inventory : MonoBehaviour
    {
        public InventoryItem[] Content;

        /// <summary>
        /// Puts a copy of the item holding that quantity into an empty slot, or adds the quantity to
        /// the same item already there; false for a slot out of range or holding another item.
        /// </summary>
        public bool AddItemAt(InventoryItem itemToAdd, int quantity, int destinationIndex)
        {
            if (InventoryItem.IsNull(itemToAdd) || quantity <= 0 || destinationIndex < 0 || destinationIndex >= Content.Length)
            {
                return false;
            }
            InventoryItem current = Content[destinationIndex];
            if (InventoryItem.IsNull(current))
            {
                InventoryItem copy = Instantiate(itemToAdd);
                copy.name = itemToAdd.name;
                copy.Quantity = quantity;
                Content[destinationIndex] = copy;
                return true;
            }
            if (current.ItemID != itemToAdd.ItemID)
            {
                return false;
            }
            current.Quantity += quantity;
            return true;
        }
    }

    public enum MMInventoryEventType
    {
        EquipRequest,
        UnEquipRequest
    }

    public struct MMInventoryEvent
    {
        public MMInventoryEventType InventoryEventType;
        public string PlayerID;

        public MMInventoryEvent(MMInventoryEventType eventType, string playerID)
        {
            InventoryEventType = eventType;
            PlayerID = playerID;
        }

        public static void Trigger(MMInventoryEventType eventType, string playerID)
        {
            MMEventManager.TriggerEvent(new MMInventoryEvent(eventType, playerID));
        }
    }
}
