/*
 * Saves and loads float parameters per character through the ES3 save library. Each value is
 * stored in a slot-numbered file under a key built from the character and parameter names. Every
 * call builds its own settings from SaveFileName, so changing SlotID sends the next read or write
 * to another file.
 */
using UnityEngine;

/// <summary>
/// セーブロードのデータを Float型のみで管理し、キャラクター・スロット・パラメータ名ごとに保存と読込みを行うマネージャー
/// </summary>
public class ParameterSaveManagerFloat : MonoBehaviour
{
    #region Enum定義
    /// <summary>
    /// パラメータの種類（Float型専用）
    /// </summary>
    public enum ParameterFloatType
    {
        /// <summary>
        /// Member names become part of the save keys, so renaming a member leaves values saved
        /// under the old name unread.
        /// </summary>
        AttackPower,    // 攻撃力
        MaxHp,          // 最大HP
        MoveSpeed,      // マップ上を移動する際の速度
    }

    /// <summary>
    /// キャラクターのID一覧
    /// </summary>
    public enum characterID
    {
        /// <summary>
        /// Also written into keys by name, for example ID3.
        /// </summary>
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
    public ParameterSaveManagerFloat.ParameterFloatType ParameterName;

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
        // SlotID is an auto-property that is 0 until code sets it, which gives "SaveData0.es3"
        // with the default name; the SlotIDNumber field is not read here.
        get { return saveName + SlotID + ".es3"; }
    }

    /// <summary>
    /// オートセーブのファイル名
    /// </summary>
    public string AutoSaveFileName
    {
        get { return autoSaveName + ".es3"; }
    }

    #endregion

    #region Private メソッド

    /// <summary>
    /// キャラクターIDとパラメータ名から、1つのキー文字列を生成するメソッド
    /// 例: "ID1_AttackPower"
    /// </summary>
    private string GenerateParameterKey(string characterID, ParameterSaveManagerFloat.ParameterFloatType parameterType)
    {
        // Enum values format as their names, so ID2 with MoveSpeed gives "ID2_MoveSpeed".
        return $"{characterID}_{parameterType}";
    }
    #endregion

    #region Public メソッド

    /// <summary>
    /// Floatデータを保存するメソッド
    /// </summary>
    public void SaveFloat(
        ParameterSaveManagerFloat.characterID characterID,
        ParameterSaveManagerFloat.ParameterFloatType parameterType,
        float value
        )
    {
        string characterKey = characterID.ToString();
        string parameterKey = GenerateParameterKey(characterKey, parameterType);
        ES3Settings settings = new ES3Settings(SaveFileName);
        // Writes into the slot file under that key and replaces any value already stored there.
        ES3.Save(parameterKey, value, settings);
    }

    /// <summary>
    /// Floatデータを読み込むメソッド
    /// </summary>
    public float LoadFloat(
        ParameterSaveManagerFloat.characterID characterID,
        ParameterSaveManagerFloat.ParameterFloatType parameterType,
        float defaultValue = 0f
        )
    {
        string characterKey = characterID.ToString();
        string parameterKey = GenerateParameterKey(characterKey, parameterType);
        ES3Settings settings = new ES3Settings(SaveFileName);
        // Returns defaultValue, 0 unless another is given, when the file or key is not present.
        return ES3.Load(parameterKey, defaultValue, settings);
    }
    #endregion
}
