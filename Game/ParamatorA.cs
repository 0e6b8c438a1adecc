/*
 * Holds player-wide data: HP, the two currencies, story progress, unlock flags, event and mode
 * switches, and the input device choice. Shop spends Money and DungeonMoney from it.
 * paramatorASaveLoadManager and ParamatorAmodifier save it as JSON, each to its own file. Field
 * names serve as the JSON keys.
 */
using UnityEngine;

// パラメーターAを保持するScriptableObjectクラス
// パラメーターは開発してるときに増やして大丈夫だけど消すのは危険
[CreateAssetMenu(fileName = "ParamatorA", menuName = "ScriptableObjects/ParamatorA", order = 1)]
public class ParamatorA : ScriptableObject
{
    public int Hp = 1000;
    public int MaxHp = 1000;

    /// <summary>
    /// This field is named EnemyStats but holds a ParameterType value, not the EnemyStats class.
    /// </summary>
    public ParameterType EnemyStats;
    public enum ParameterType
    {
        AttackPowerLv,
        MaxHpLv,
        CoolTimeLv,
        FireRateLv,
        MagazineCapacityLv,
        BulletSpeedLv,
        PrecisionShootLv,
        DefenseLv,
        NonElementalDifLv,
        RedDifLv,
        BlueDifLv,
        GreenDifLv,
        MoveSpeedLv
    }

    public enum ParameterTypeB
    {
        // Enemy
        EnemyLv,
        DungeonHierarchy,
        DungeonHierarchyMax,
        DungeonLv,
        Money,
        DungeonMoney,
        StageMoney,
        PlayerHealth,
        PlayerMaxHealth,
        PlayerMP,
        PlayerMaxMP
    }

    /// <summary>
    /// Stores a ParameterTypeB selector with the asset, and it is written to JSON along with the
    /// other fields.
    /// </summary>
    public ParameterTypeB Value;
    public int storyProgress = -1; // シナリオの進行度を保存
    public int Money;
    public int DungeonMoney;
    public int UnlockItemA;//事前ガチャの解放フラグ

    public int UnlockItemB;//事前ガチャの解放フラグ
    public bool SkipEvent;
    public bool ReminiscenceMode; // 回想モード

    public bool TalkEvent; // きこえる限界イベント
    public string TalkEventName; // きこえる限界シナリオ名

    public bool TalkEventInBattle;  // 会話イベント バトル内版

    public bool FalseKeybordTrueGamepad;//キーボード ゲームパッド
}
