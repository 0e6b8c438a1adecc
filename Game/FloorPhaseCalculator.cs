/*
 * Maps a floor number to one of NumPhases equal bands of floors 1..MaxFloor, and on start logs the
 * phase for the inspector values.
 */
using UnityEngine;

public class FloorPhaseCalculator : MonoBehaviour
{
    public int CurrentFloor;      // 現在の階層（ユーザー入力）
    public int MaxFloor;          // 最大階層（ユーザー入力）
    public int NumPhases;         // 階層をいくつに分けるか（ユーザー入力）

     public int ReturnPhases;

    private void Start()
    {
        int phase = GetFloorPhase(CurrentFloor, MaxFloor, NumPhases);
        Debug.Log("Phase: " + phase);
    }

    // 現在の階層に対応するフェーズを計算する関数
    public int GetFloorPhase(int currentFloor, int maxFloor, int numPhases)
    {
        // 入力値の検証
        if (currentFloor < 1 || currentFloor > maxFloor || numPhases < 1)
        {
            Debug.LogError("Invalid input values.");
            return -1;
        }

        // 1フェーズあたりの階層数を計算
        float floorsPerPhase = (float)maxFloor / numPhases;

        // 現在の階層がどのフェーズに該当するかを計算
        int phase = Mathf.CeilToInt(currentFloor / floorsPerPhase);

        // 範囲外のフェーズが計算された場合の調整
        if (phase > numPhases)
        {
            phase = numPhases;
        }

        return phase;
    }
}
