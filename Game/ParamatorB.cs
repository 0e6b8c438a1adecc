/*
 * Holds the research levels for player stats and friend skills, together with unlock levels,
 * starting levels and friend flags. ParamatorBManager finds these int fields by reflection, using
 * the member names of ParameterTypeB and ParameterTypeOther, so each member must match an int
 * field name here exactly. paramatorBSaveLoadManager saves the whole asset as JSON, with the field
 * names as keys.
 */
using UnityEngine;

// パラメーターBを保持するScriptableObjectクラス
// パラメーターは開発してるときに増やして大丈夫だけど消すのは危険
[CreateAssetMenu(fileName = "ParamatorB", menuName = "ScriptableObjects/ParamatorB", order = 1)]

public class ParamatorB : ScriptableObject
{
    // ステータスの種類Enumを列挙++++++++++++++++++++++++
    public enum ParameterTypeB
    {
        /// <summary>
        /// Each member name is looked up as an int field by ParamatorBManager.ChangeParameter. If a
        /// member has no field of the same name, an adjustment only logs a warning.
        /// </summary>
        DushLv,
        AttackPowerLv,
        MaxHpLv,
        CoolTimeLv,
        MoveSpeedLv,
        DefenseLv,
    }
    //パラメーター名++++++++++++++++
    public ParameterTypeB Value;

    /// <summary>
    /// ParamatorBManager.ChangeParameterOther matches these names to int fields in the same way.
    /// MoveSpeedLv appears in both enums and so points at the same field.
    /// </summary>
    public enum ParameterTypeOther
    {
        FireRateLv,
        MagazineCapacityLv,
        BulletSpeedLv,
        PrecisionShootLv,
        NonElementalDifLv,
        RedDifLv,
        BlueDifLv,
        GreenDifLv,
        MoveSpeedLv,
        FriendSkillLvA,
        FriendSkillLvB,
        FriendSkillLvC
    }
    //パラメーターのレベル++++++++++++++++++
    public int AttackPowerLv = 1;
    public int MaxHpLv = 1;
    public int CoolTimeLv = 1;
    public int FireRateLv = 1;
    public int MagazineCapacityLv = 1;
    public int BulletSpeedLv = 1;
    public int PrecisionShootLv = 1;
    /// <summary>
    /// Starts at 0, unlike the other levels. ParamatorBManager clamps to minValue 1, so even an
    /// adjustment of 0 moves it to 1: Clamp(0, 1, 10) = 1.
    /// </summary>
    public int DefenseLv;
    public int NonElementalDifLv = 1;
    public int RedDifLv = 1;
    public int BlueDifLv = 1;
    public int GreenDifLv = 1;
    public int MoveSpeedLv = 1;
    public int DushLv = 1;

    public int FriendSkillLvA = 1;
    public int FriendSkillLvB = 1;
    public int FriendSkillLvC = 1;

    /// <summary>
    /// These flags are saved with the asset. No shown code reads them.
    /// </summary>
    public bool FriendA;
    public bool FriendB;
    public bool FriendC;
    public bool FriendEXskillA;
    public bool FriendEXskillB;
    public bool FriendExskillC;

    //お互いの共通点+++++++++

    public int Unlock_MaxHpLv = 1;//アンロックすることで研究可能
    public int Unlock_AttackPowerLv = 1;
    public int Unlock_CoolTimeLv = 1;
    public int Unlock_MoveSpeedLv = 1;
    public int Unlock_DushLv = 1;
    /// <summary>
    /// Starts at 0, while the other Unlock_ values start at 1.
    /// </summary>
    public int Unlock_DefenseLv;

    public int Start_MaxHpLv = 1;        //基本ステータス
    public int Start_AttackPowerLv = 1;     //基本ステータス
    public int Start_CoolTimeLv = 1;        //基本ステータス
    public int Start_MoveSpeedLv = 1;       //基本ステータス
    public int Start_DushLv = 1;            //基本ステータス
    /// <summary>
    /// Starts at 0, while the other Start_ values start at 1.
    /// </summary>
    public int Start_DefenseLv;



}
