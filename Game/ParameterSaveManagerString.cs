/*
 * Stores string parameters per character in an ES3 file named after the current SlotID. Each key
 * joins the character enum name and a ParameterStringType name, such as "ID1_StageType". SaveStage
 * stores a StageType member as its name. LoadStage returns that text unparsed, so callers must
 * turn it back into a StageType themselves.
 */
using UnityEngine;

public class ParameterSaveManagerString : MonoBehaviour
{
    [SerializeField] private string autoSaveName = "AutoSave";
    [SerializeField] private string saveName = "SaveData";

    // セーブファイルにつけたいスロット名に合わせて変更する
    public int SlotIDNumber = 1; // スロットをほかにもつくるならつける
    public string CharacterID = "1"; // キャラを複数人用意するならつける

    public ParameterStringType stringParameterType;
    public StageType StageName;

    public int SlotID { get; set; }

    /// <summary>
    /// With SlotID at its default of 0, the file name is "SaveData0.es3".
    /// </summary>
    public string SaveFileName => saveName + SlotID + ".es3";
    public string AutoSaveFileName => autoSaveName + ".es3";

    public enum ParameterStringType
    {
        StageType,
        ADVname,
    }

    // キャラクターIDを定義するenum
    public enum characterID
    {
        ID1,
        ID2,
        ID3,
        ID4,
        ID5,
        ID6,
        ID7,
        ID8,
        ID9
    }

    /// <summary>
    /// SaveStage stores these member names, so renaming a member changes the saved text. Files
    /// saved earlier still hold the old names.
    /// </summary>
    public enum StageType
    {
        E_Red,
        E_RedLv2,
        E_RedLv3,
        E_Blue,
        E_BlueLv2,
        E_BlueLv3,
        E_Green,
        E_GreenLv2,
        GreenLv3,
        Shop,
        REST,
        EVENT,
        EXCHANGE,
    }


    /// <summary>
    /// The key comes only from the character and the parameter type, so a new value replaces
    /// whatever was stored there.
    /// </summary>
    public void SaveString(characterID characterID, ParameterStringType parameterType, string value)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);
        
        ES3Settings settings = new ES3Settings(SaveFileName);

        ES3.Save(key, value, settings);
    }

    /// <summary>
    /// Returns defaultValue, the empty string, when the key is missing.
    /// </summary>
    public string LoadString(characterID characterID, ParameterStringType parameterType, string defaultValue = "")
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);

        ES3Settings settings = new ES3Settings(SaveFileName);

        return ES3.Load(key, defaultValue, settings);
    }

    /// <summary>
    /// Writes to the same key that SaveString uses for this character and type. For example,
    /// E_RedLv2 is stored as "E_RedLv2".
    /// </summary>
    public void SaveStage(characterID characterID, ParameterStringType parameterType, StageType value)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();

        string key = GenerateParameterKey(charID, parameterType);

        ES3Settings settings = new ES3Settings(SaveFileName);

        // Enum値を文字列に変換
        string valueString = value.ToString();

        ES3.Save(key, valueString, settings);
    }

    /// <summary>
    /// Reads the same key as LoadString, so it returns the stored text, whether SaveString or
    /// SaveStage wrote it.
    /// </summary>
    public string LoadStage(characterID characterID, ParameterStringType parameterType, string defaultValue = "")
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);

        ES3Settings settings = new ES3Settings(SaveFileName);

        return ES3.Load(key, defaultValue, settings);
    }

    private string GenerateParameterKey(string characterID, ParameterStringType parameterType)
    {
        return string.Format("{0}_{1}", characterID, parameterType);
    }
}
