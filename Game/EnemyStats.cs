/*
 * Holds one run's enemy and stage settings as a Unity asset: the current stage name, multipliers
 * for enemy HP, attack, speed and spawn range, dungeon level and floor counters, stage rewards and
 * a few battle flags. EnemyStatsModifier writes StageType into it, and EnemyStatsSaveLoadManager
 * turns the whole asset into JSON and back, so each field name is also its JSON key.
 */
using UnityEngine;

// 敵のステータスを保持するScriptableObjectクラス
// ステータスは開発してるときに増やして大丈夫だけど消すのは危険
[CreateAssetMenu(fileName = "EnemyStats", menuName = "ScriptableObjects/EnemyStats", order = 1)]
public class EnemyStats : ScriptableObject
{
    /// <summary>
    /// Holds an EnemyStatsModifier.StageType member name as text. The default "E_Red" matches that
    /// enum's first member.
    /// </summary>
    public string StageType = "E_Red";
    public float HPMult = 1.0f; // HPの倍率
    public float AttackDamageMult = 1.0f; // 攻撃力の倍率
    public float moveSpeedMult = 1.0f;// スピードの倍率
    public int EnemyLv = 1;
    public float EnemySpawnRangeMult = 1.0f;// スポーン範囲の倍率
    public float EnemySpawnRangeMult2 = 1.0f; // スポーン範囲の倍率
    /// <summary>
    /// Has no initializer, so it starts at 0, while the level and floor counters around it start at
    /// 1.
    /// </summary>
    public int DungeonLv;
    public int DungeonHierarchy = 1;
    public int DungeonHierarchyMax =1;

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
    public int StageRewardMoney = 100;
    public int StageRewardDungeonMoney = 100;
    public int StageRewardItemLv = 1;
    public bool mBoss;
    public bool ActionSkillBool;
    public bool StageBattleBool; // ステージ中
    public int ItemGetLEVEL;
}
