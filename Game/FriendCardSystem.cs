/*
 * Unlocks party members' items at random. ActivateRandomChoice gathers every inactive item that
 * matches a party member's current level across three Friend slots and activates one picked
 * uniformly. When nothing is left, it checks levels and may fire onAllPartyMembersMaxLevel. Levels
 * are read here and never changed.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Holds the per-friend data shown in the inspector. Only levels 1 and 2 have items, and level 3 or
/// higher counts as max.
/// </summary>
[System.Serializable]
public class Friend
{
    public int currentLevel;
    public bool isInParty;
    public GameObject level1Item;
    public GameObject level2Item;
}

public class FriendCardSystem : MonoBehaviour
{
    public Friend FriendA;
    public Friend FriendB;
    public Friend FriendC;
    public UnityEvent onAllPartyMembersMaxLevel;

    private void Start()
    {
        // FriendA, FriendB, FriendCの状態をログで確認
        Debug.Log($"FriendA レベル: {FriendA.currentLevel}, パーティ参加: {FriendA.isInParty}");
        Debug.Log($"FriendB レベル: {FriendB.currentLevel}, パーティ参加: {FriendB.isInParty}");
        Debug.Log($"FriendC レベル: {FriendC.currentLevel}, パーティ参加: {FriendC.isInParty}");
    }

    /// <summary>
    /// Unlocks one random eligible item from the party members; if none remain, the all-max event
    /// fires when every party member has reached max level.
    /// </summary>
    public void ActivateRandomChoice()
    {
        // 有効なアイテムを集める
        var availableItems = new System.Collections.Generic.List<GameObject>();

        AddAvailableItems(FriendA, availableItems);
        AddAvailableItems(FriendB, availableItems);
        AddAvailableItems(FriendC, availableItems);

        // アクティブにできるアイテムがない場合、最大レベルならUnityEventを発生させる
        if (availableItems.Count == 0)
        {
            Debug.Log("すべてのアイテムがすでにアクティブです。最大レベルを確認します。");
            CheckAllPartyMembersMaxLevel(); // 最大レベルならUnityEventを呼び出す
            return; // 次の処理に進まないよう、ここで終了
        }

        // ランダムに1つを選んでアクティブにする
        int randomIndex = Random.Range(0, availableItems.Count);
        GameObject itemToActivate = availableItems[randomIndex];
        itemToActivate.SetActive(true);

        Debug.Log($"{itemToActivate.name} をアクティブにしました。");
    }

    private void AddAvailableItems(Friend friend, System.Collections.Generic.List<GameObject> availableItems)
    {
        // パーティ参加していなければ追加しない
        if (!friend.isInParty)
        {
            return;
        }

        // Level 1アイテムの追加
        // currentLevel が 1 かつ、Level 1アイテムが設定されていて非アクティブであれば追加
        if (friend.currentLevel == 1 && friend.level1Item != null && !friend.level1Item.activeSelf)
        {
            availableItems.Add(friend.level1Item);
        }

        // Level 2アイテムの追加
        // currentLevel が 2 かつ、Level 2アイテムが設定されていて非アクティブであれば追加
        if (friend.currentLevel == 2 && friend.level2Item != null && !friend.level2Item.activeSelf)
        {
            availableItems.Add(friend.level2Item);
        }
    }

    private void CheckAllPartyMembersMaxLevel()
    {
        // すべてのパーティメンバーのレベルが最大値（3以上）であるかをチェック
        if (FriendA.isInParty && FriendA.currentLevel < 3) return;
        if (FriendB.isInParty && FriendB.currentLevel < 3) return;
        if (FriendC.isInParty && FriendC.currentLevel < 3) return;

        // すべて最大レベルである場合にイベントを発生
        Debug.Log("すべてのパーティメンバーのレベルが最大に達しました！");
        onAllPartyMembersMaxLevel?.Invoke();
    }
}
