/*
 * Rescales current HP when the maximum changes, keeping the same fraction and adding a small bonus
 * capped at the new maximum.
 */
using UnityEngine;

public class HPManagerRatio : MonoBehaviour
{
    [Header("最大HP")]
    public int maxHP = 100;

    [Header("現在HP")]
    public int currentHP = 100;

    [Header("優遇補正（新しいHPに加算する値）")]
    [Tooltip("新しいHPを比率で算出した後、この値を上乗せします")]
    public int bonusHP = 1; // 新しいHPに加算する優遇補正値

    // HPを新しい最大HPに変更するメソッド
    public int ChangeMaxHP(int newMaxHP)
    {
        // A non-positive old maximum gives no ratio, so HP is simply filled to the new maximum.
        if (maxHP <= 0)
        {
            maxHP = newMaxHP;
            currentHP = newMaxHP;
            return currentHP;
        }

        // 現在HPを新しい最大HPで比例計算
        int newCurrentHP = Mathf.RoundToInt((float)currentHP / maxHP * newMaxHP);

        // 優遇補正を加算（ただし新HP以下に制限）
        if (newCurrentHP < newMaxHP)
        {
            newCurrentHP += bonusHP;
        }

        // 新HPと比較して範囲内に収める
        newCurrentHP = Mathf.Clamp(newCurrentHP, 0, newMaxHP);

        maxHP = newMaxHP;
        currentHP = newCurrentHP;

        return currentHP;
    }
}
