/*
 * Keeps a level and current HP in step with maxHpLevels, a per-level max HP table indexed by
 * level. Raising the level adds the difference between the two table entries to current HP.
 * Lowering the level only caps HP at the new level's max. Levels outside minLevel..maxLevel are
 * ignored.
 */
using System.Collections.Generic;
using UnityEngine;

public class MaxHpLvManager : MonoBehaviour
{
    public int maxLevel = 9;
    public int minLevel;

    [SerializeField]
    private List<int> maxHpLevels = new List<int>(new int[10]); // 最大HPを格納

    // 現在のHP値を格納する変数
    public int currentHp;  // ユーザーが指定するHP
    public int currentLevel;  // ユーザーが指定するLv

    private void Start()
    {
    }

    // LVを変更するメソッド
    public void LevelChange(int newLevel)
    {
        // レベルアップ時の処理
        if (newLevel > currentLevel)
        {
            LevelUp(newLevel);
            return;
        }
        // レベルダウン時の処理
        else if (newLevel < currentLevel)
        {
            LevelDown(newLevel);
        }
    }

    // レベルアップ時の処理
    private void LevelUp(int newLevel)
    {
        if (newLevel > currentLevel && newLevel <= maxLevel)
        {
            // 現在のレベルとの差を使ってHP増減を算出
            int hpIncrease = CalculateHpIncrease(currentLevel, newLevel);
            currentHp += hpIncrease;  // HPを増やす
            currentLevel = newLevel;  // レベルを更新
        }
    }

    // レベルダウン時の処理
    private void LevelDown(int newLevel)
    {
        if (newLevel < currentLevel && newLevel >= minLevel)
        {
            currentLevel = newLevel;

            // 現在のHPが新しいレベルの最大HPを超えないように調整
            if (currentHp > maxHpLevels[currentLevel])
            {
                currentHp = maxHpLevels[currentLevel];
            }
        }
    }

    // 現在のレベルの最大HPを取得するメソッド
    public int GetMaxHp()
    {
        if (currentLevel >= minLevel && currentLevel <= maxLevel)
        {
            return maxHpLevels[currentLevel];
        }
        return 0;
    }

    // 現在のHPを取得するメソッド
    public int GetCurrentHp()
    {
        return currentHp;
    }

    // HPの増減を計算するメソッド
    private int CalculateHpIncrease(int oldLevel, int newLevel)
    {
        // 現在のレベルと新しいレベルの最大HPの差を計算
        int newMaxHp = maxHpLevels[newLevel];
        int oldMaxHp = maxHpLevels[oldLevel];
        return (newMaxHp - oldMaxHp);  // HPの増減を返す
    }
}
