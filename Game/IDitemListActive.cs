/*
 * Activates a random selection of scene objects from an ID list, skipping excluded IDs and objects
 * that are already active, then adds each activated ID to the exclusion list so later calls pick
 * others. The exclusion list can also be read, appended to, cleared, or replaced with an
 * ItemGenerator's list, which lets components share which IDs are used up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[System.Serializable]
public class IDitemListActive : MonoBehaviour
{
    public List<ItemData> itemDatas = new List<ItemData>();
    public List<int> excludedItemIDs = new List<int>();

    [SerializeField]
    [TagAttribute]
    private string linkedGeneratorTag;

    [SerializeField]
    private int numberOfItemsToActivate; // アクティベートするアイテムの数

    public UnityEvent onNoItemsToActivate; // アクティベートするアイテムがなかった場合に発行されるイベント

    public void Start()
    {
        ActivateRandomItems();
    }

    public void ActivateRandomItems()
    {
        List<ItemData> availableItems = new List<ItemData>();

        foreach (var itemData in itemDatas)
        {
            if (!excludedItemIDs.Contains(itemData.itemID) && !itemData.itemPrefab.activeSelf)
            {
                availableItems.Add(itemData);
            }
        }

        // The event fires only when nothing at all is available, not when fewer than
        // numberOfItemsToActivate remain.
        if (availableItems.Count == 0)
        {
            Debug.LogWarning("指定されたIDを除外できません。すべてのアイテムが除外されています！");
            onNoItemsToActivate?.Invoke();
            return;
        }

        // ランダムにアイテムを選択し、アクティベートする
        Shuffle(availableItems);
        // Taking the first N entries of a shuffled list gives N distinct random picks.
        for (int i = 0; i < numberOfItemsToActivate && i < availableItems.Count; i++)
        {
            ItemData selectedItem = availableItems[i];
            selectedItem.itemPrefab.SetActive(true);
            excludedItemIDs.Add(selectedItem.itemID);

            Debug.Log($"Activated Item: {selectedItem.itemID}");
        }
    }

    public List<int> GetExcludedItemIDs()
    {
        // Returns the live list, so changes made by the caller affect this component.
        return excludedItemIDs;
    }

    public void CopyExcludedItemIDsFromGenerator(ItemGenerator generator)
    {
        if (generator != null)
        {
            excludedItemIDs.Clear();
            excludedItemIDs.AddRange(generator.GetExcludedItemIDs());
        }
        else
        {
            Debug.LogWarning("Provided ItemGenerator is null. Cannot copy excludedItemIDs.");
        }
    }

    public void ResetExcludedItemIDs()
    {
        excludedItemIDs.Clear();
    }

    private IDitemListActive FindLinkedGenerator()
    {
        GameObject[] generatorObjects = GameObject.FindGameObjectsWithTag(linkedGeneratorTag);
        foreach (GameObject generatorObject in generatorObjects)
        {
            IDitemListActive generatorComponent = generatorObject.GetComponent<IDitemListActive>();
            if (generatorComponent != null)
            {
                return generatorComponent;
            }
        }
        return null;
    }

    public void AddExcludedItemID(int itemID)
    {
        excludedItemIDs.Add(itemID);
    }

    private void Shuffle(List<ItemData> list)
    {
        for (int i = list.Count - 1; i > 0; i--)
        {
            // Integer Random.Range excludes its upper bound, so j runs from 0 to i and every
            // ordering is equally likely; with 3 items, i=2 picks from 0..2, then i=1 picks from
            // 0..1.
            int j = Random.Range(0, i + 1);
            ItemData temp = list[i];
            list[i] = list[j];
            list[j] = temp;
        }
    }
}
