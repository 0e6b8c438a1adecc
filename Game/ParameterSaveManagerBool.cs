using UnityEngine;

/// <summary>
/// セーブロードのデータを Bool型のみで管理し、キャラクター・スロット・パラメータ名ごとに保存と読込みを行うマネージャー
/// </summary>
public class ParameterSaveManagerBool : MonoBehaviour
{
    #region Enum定義
    /// <summary>
    /// パラメータの種類（Bool型専用）
    /// </summary>
    public enum ParameterType
    {
        /// <summary>
        /// Stored as true or false per character, though the names read as level values.
        /// </summary>
        AttackPowerLv,    // 攻撃力 Lv値
        MaxHpLv,          // 最大HP Lv値
        CoolTimeLv,       // クールタイム Lv値
        FireRateLv,       // 発射速度 Lv値
        MagazineCapacityLv, // 装弾数 Lv値
        BulletSpeedLv,    // 弾速 Lv値
        PrecisionShootLv, // 精密射撃 Lv値
        DefenseLv,        // 守備力 Lv値
        NonElementalDifLv, // 無属性耐性 Lv値
        RedDifLv,         // 赤耐性 Lv値
        BlueDifLv,        // 青耐性 Lv値
        GreenDifLv,       // 緑耐性 Lv値
        MoveSpeedLv,      // マップ上を移動する際の速度
    }

    /// <summary>
    /// キャラクターのID一覧
    /// </summary>
    public enum characterID
    {
        ID1, ID2, ID3, ID4, ID5, ID6, ID7, ID8, ID9
    }
    #endregion

    #region インスペクタ設定

    // -------------------------------------------------------------------------
    // インスペクタから設定する変更データ
    // -------------------------------------------------------------------------

    /// <summary>スロットIDの値</summary>
    public int SlotIDNumber = 1;

    /// <summary>キャラクターID</summary>
    public string CharacterID = "1";

    /// <summary>対象となるパラメーター項目</summary>
    public ParameterSaveManagerBool.ParameterType ParameterName;

    /// <summary>オートセーブのファイル名</summary>
    [SerializeField]
    private string autoSaveName = "AutoSave";

    /// <summary>通常のセーブファイル名</summary>
    [SerializeField]
    private string saveName = "SaveData";

    #endregion

    #region 公開プロパティ

    /// <summary>
    /// スロットIDをコードから設定するための public プロパティ
    /// </summary>
    public int SlotID { get; set; }

    /// <summary>
    /// 通常のセーブファイル名
    /// </summary>
    public string SaveFileName
    {
        // With SlotID 2 and the default name this gives "SaveData2.es3"; SlotIDNumber is not used
        // here, and SlotID defaults to 0 until set from code.
        get { return saveName + SlotID + ".es3"; }
    }

    /// <summary>
    /// オートセーブのファイル名
    /// </summary>
    public string AutoSaveFileName
    {
        // Not used by any method shown; all saves and loads go to SaveFileName.
        get { return autoSaveName + ".es3"; }
    }

    #endregion

    #region Private メソッド

    /// <summary>
    /// キャラクターIDとパラメータ名から、1つのキー文字列を生成するメソッド
    /// 例: "ID1_AttackPowerLv"
    /// </summary>
    private string GenerateParameterKey(string characterID, ParameterSaveManagerBool.ParameterType parameterType)
    {
        // The enum names are written into the key, so renaming an enum member orphans data saved
        // under the old name.
        return $"{characterID}_{parameterType}";
    }
    #endregion

    #region Public メソッド

    /// <summary>
    /// Boolデータを保存するメソッド
    /// </summary>
    public void SaveBool(
        ParameterSaveManagerBool.characterID characterID,
        ParameterSaveManagerBool.ParameterType parameterType,
        bool value
        )
    {
        string characterKey = characterID.ToString();
        string parameterKey = GenerateParameterKey(characterKey, parameterType);
        // Each call writes to the file of the current SlotID, so change SlotID before saving to
        // target another slot.
        ES3Settings settings = new ES3Settings(SaveFileName);
        ES3.Save(parameterKey, value, settings);
    }

    /// <summary>
    /// Boolデータを読み込むメソッド
    /// </summary>
    public bool LoadBool(
        ParameterSaveManagerBool.characterID characterID,
        ParameterSaveManagerBool.ParameterType parameterType,
        bool defaultValue = false
        )
    {
        string characterKey = characterID.ToString();
        string parameterKey = GenerateParameterKey(characterKey, parameterType);
        ES3Settings settings = new ES3Settings(SaveFileName);
        // Returns defaultValue when the key is absent from the slot file.
        return ES3.Load(parameterKey, defaultValue, settings);
    }

    /// <summary>
    /// Bool型のパラメータ読込
    /// </summary>
    public bool GetBoolParameter(
        ParameterSaveManagerBool.characterID characterID,
        ParameterSaveManagerBool.ParameterType parameterType
        )
    {
        // Loading always uses the default of false.
        return LoadBool(characterID, parameterType);
    }

    /// <summary>
    /// Bool型のパラメータ更新
    /// </summary>
    public void ToggleBoolParameter(
        ParameterSaveManagerBool.characterID characterID,
        ParameterSaveManagerBool.ParameterType parameterType
        )
    {
        // A missing key reads as false, so the first toggle saves true.
        bool currentValue = LoadBool(characterID, parameterType);
        SaveBool(characterID, parameterType, !currentValue);
    }
    #endregion
}
