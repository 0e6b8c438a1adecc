/*
 * Spawns one randomly chosen prefab from an ID list at a set transform, never picking an ID that
 * is in the exclusion list, and then adds the spawned ID to that list. The list can be read,
 * appended to, cleared, or copied from another generator found by tag, so generators can avoid
 * repeating each other's items.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The ID is what the exclusion lists compare against, so entries sharing an ID are excluded
/// together.
/// </summary>
[System.Serializable]
public class ItemData
{
    public int itemID;
    public GameObject itemPrefab;
}

public class ItemGenerator : MonoBehaviour
{
    public List<ItemData> itemDatas = new List<ItemData>();
    public Transform spawnPositionObject; // オブジェクト生成位置のオブジェクトを指定

    public List<int> excludedItemIDs = new List<int>();
    [SerializeField]
    [TagAttribute]
    private string linkedGeneratorTag;

    public void Start()
    {
    }

    public void GenerateRandomItem()
    {
        if (spawnPositionObject == null)
        {
            Debug.LogError("Spawn Position Object is not set!");
            return;
        }

        // 除外対象のアイテムを取り除いたリストを作成
        List<ItemData> availableItems = new List<ItemData>(itemDatas);
        // Filters a copy, so itemDatas itself keeps every entry for use after a reset.
        availableItems.RemoveAll(item => excludedItemIDs.Contains(item.itemID));

        if (availableItems.Count == 0)
        {
            Debug.LogWarning("指定されたIDを除外できません。すべてのアイテムが除外されています！");
            return;
        }

        // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can come
        // out.
        int randomIndex = Random.Range(0, availableItems.Count);
        ItemData randomItem = availableItems[randomIndex];

        Instantiate(randomItem.itemPrefab, spawnPositionObject.position, Quaternion.identity);

        // Each ID therefore spawns at most once until the list is reset or overwritten.
        excludedItemIDs.Add(randomItem.itemID);
    }

    public List<int> GetExcludedItemIDs()
    {
        // Returns the live list, not a copy.
        return excludedItemIDs;
    }

    public void CopyExcludedItemIDsFromOther()
    {
        // Copies from the first object carrying this tag that has an ItemGenerator other than this
        // one.
        ItemGenerator linkedGenerator = FindLinkedGenerator();
        if (linkedGenerator != null)
        {
            excludedItemIDs.Clear();
            excludedItemIDs.AddRange(linkedGenerator.GetExcludedItemIDs());
        }
        else
        {
            Debug.LogWarning("Linked ItemGenerator is null. Cannot copy excludedItemIDs.");
        }
    }

    private ItemGenerator FindLinkedGenerator()
    {
        GameObject[] generatorObjects = GameObject.FindGameObjectsWithTag(linkedGeneratorTag);
        foreach (GameObject generatorObject in generatorObjects)
        {
            ItemGenerator generatorComponent = generatorObject.GetComponent<ItemGenerator>();
            if (generatorComponent != null && generatorComponent != this)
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

    public void ResetExcludedItemIDs()
    {
        excludedItemIDs.Clear();
    }
}
