/*
 * In each listed inventory, empties every slot whose item has the chosen attribute number. If any
 * slot was emptied, it adds the replacement item, with that item's own Quantity, at the first
 * empty slot. Afterwards one of two events fires, depending on whether any inventory had a match.
 */
using UnityEngine;
using MoreMountains.InventoryEngine;
using System.Collections.Generic;
using UnityEngine.Events;

// インベントリ内のアイテムを特定の属性値に基づいて置き換えるクラス
public class InventoryReplacer : MonoBehaviour
{
    public List<Inventory> inventories;  // 参照するインベントリのリスト
    public InventoryItem newItem;  // 新しいアイテム
    public int attributeValue;  // 比較する属性値
    public UnityEvent onItemFound;                    // アイテムが見つかったときに呼ばれるイベント
    public UnityEvent onItemNotFound;                // アイテムが見つからないときに呼ばれるイベント

    public void Start()
    {
        // 初期化時には何もしない
    }

    // 各インベントリのアイテムをチェックし、条件に合致したら置き換えるメソッド
    public void NewItemEvent()
    {
        bool itemFound = false;

        foreach (var inventory in inventories)
        {
            // Every inventory is processed; a match in one does not stop the rest.
            if (ReplaceItemIfAttributeMatches(inventory, attributeValue, newItem))
            {
                itemFound = true;
            }
        }

        if (itemFound)
        {
            onItemFound.Invoke();
        }
        else
        {
            onItemNotFound.Invoke();
        }
    }

    // 指定されたインベントリ内アイテムを置き換えるメソッド
    private bool ReplaceItemIfAttributeMatches(Inventory inventory, int attributeValue, InventoryItem newItem)
    {
        bool itemReplaced = false;

        for (int i = 0; i < inventory.Content.Length; i++)
        {
            InventoryItem existingItem = inventory.Content[i];
            if (existingItem != null && existingItem.AttributeNumber == attributeValue)
            {
                inventory.Content[i] = null;  // アイテムを削除
                Debug.Log($"Item at index {i} was removed.");
                itemReplaced = true;
            }
        }

        if (itemReplaced)
        {
            // Only one replacement is added per inventory, however many slots were cleared, and it
            // goes to the lowest empty index, which can be an older empty slot: slots [empty, X]
            // with X matching end as [new, empty].
            for (int i = 0; i < inventory.Content.Length; i++)
            {
                if (inventory.Content[i] == null)
                {
                    inventory.AddItemAt(newItem, newItem.Quantity, i);
                    Debug.Log($"New item was added at index {i}.");
                    break;
                }
            }
        }

        return itemReplaced;
    }
}
