/*
 * Writes the current stage name into an EnemyStats asset, either from a raw string or from a
 * StageType member. SaveStage turns the member into its name, so E_Blue is stored as "E_Blue". Any
 * component that holds the same asset sees the new value at once.
 */
using UnityEngine;
using TMPro;

//スクリプタブルオブジェクトに保存する方法
public class EnemyStatsModifier : MonoBehaviour
{

    public ParameterStringType stringParameterType;
    public StageType StageName;

    public EnemyStats enemyStats;

    public void Start() { 
    }
    public void SetStageType(string StageTypeName) {
        enemyStats.StageType = StageTypeName;
    }

    // stage
    public void SaveStage(StageType value)
    {
        // Enum値を文字列に変換
        string valueString = value.ToString();

        enemyStats.StageType = valueString;
    }


    /// <summary>
    /// The member names are the strings SaveStage stores, so renaming a member changes what gets
    /// written.
    /// </summary>
    public enum StageType
    {
        E_Red,
        E_Blue,
        E_Green,
        E_Random,
        Shop,
        REST,
        EVENT,
        EXCHANGE,
    }
    
    public enum ParameterStringType
    {
        StageType,
        ADVname,
    }

}
