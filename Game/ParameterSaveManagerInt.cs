/*
 * Stores int parameters per character in an ES3 (Easy Save) file. Each key is the character enum
 * name and the parameter name joined by an underscore, such as "ID1_AttackPowerLv". Every call
 * builds new ES3Settings that point at the current slot file. Changing SlotID between calls
 * therefore moves reads and writes to a different file. The increment helpers load the value, add
 * to it and save it back.
 */
using UnityEngine;

public class ParameterSaveManagerInt : MonoBehaviour
{
    [SerializeField] private string autoSaveName = "AutoSave";
    [SerializeField] private string saveName = "SaveData";

    // セーブファイルにつけたいスロット名に合わせて変更する
    public int SlotIDNumber = 1; // スロットをほかにもつくるならつける
    public string CharacterID = "1"; // キャラを複数人用意するならつける
    public ParameterType ParameterName;

    public int SlotID { get; set; }

    /// <summary>
    /// Built from the SlotID property. With SlotID at its default of 0, the file is
    /// "SaveData0.es3".
    /// </summary>
    public string SaveFileName => saveName + SlotID + ".es3";
    public string AutoSaveFileName => autoSaveName + ".es3";

    /// <summary>
    /// EnemyLv through StageMoney also appear in ParameterTypeB. Same-named members give the same
    /// key, so SaveInt with Money and SaveIntB with Money write the same entry.
    /// </summary>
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
        MoveSpeedLv,
        EnemyLv,
        DungeonHierarchy,
        DungeonHierarchyMax,
        DungeonLv,
        Money,
        DungeonMoney,
        StageMoney,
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
    /// The key uses the member name from characterID, such as "ID3", not the CharacterID string
    /// field.
    /// </summary>
    public void SaveInt(characterID characterID, ParameterType parameterType, int value)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);
        
        ES3Settings settings = new ES3Settings(SaveFileName);

        ES3.Save(key, value, settings);
    }

    /// <summary>
    /// Returns defaultValue, which is 1, when the key is not in the slot file.
    /// </summary>
    public int LoadInt(characterID characterID, ParameterType parameterType, int defaultValue = 1)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);

        ES3Settings settings = new ES3Settings(SaveFileName);

        return ES3.Load(key, defaultValue, settings);
    }

    public int GetParameter(ParameterType parameterType, characterID characterID)
    {
        return LoadInt(characterID, parameterType);
    }

    /// <summary>
    /// A key that was never saved loads as 1, so the first call stores 2.
    /// </summary>
    public void IncrementAdd1Parameter(ParameterType parameterType, characterID characterID)
    {
        int currentValue = LoadInt(characterID, parameterType);
        SaveInt(characterID, parameterType, currentValue + 1);
    }

    /// <summary>
    /// A negative amount lowers the value. Nothing bounds or clamps the sum.
    /// </summary>
    public void IncrementParameterByAmount(ParameterType parameterType, int amount, characterID characterID)
    {
        int currentValue = LoadInt(characterID, parameterType);
        SaveInt(characterID, parameterType, currentValue + amount);
    }

    /// <summary>
    /// Same key format and file as SaveInt. Only the enum that names the key differs.
    /// </summary>
    public void SaveIntB(characterID characterID, ParameterTypeB parameterType, int value)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);
        
        ES3Settings settings = new ES3Settings(SaveFileName);

        ES3.Save(key, value, settings);
    }

    /// <summary>
    /// Like LoadInt, this returns 1 when the key is missing.
    /// </summary>
    public int LoadIntB(characterID characterID, ParameterTypeB parameterType, int defaultValue = 1)
    {
        // キャラクターIDを取得
        string charID = characterID.ToString();
        
        string key = GenerateParameterKey(charID, parameterType);

        ES3Settings settings = new ES3Settings(SaveFileName);

        return ES3.Load(key, defaultValue, settings);
    }

    /// <summary>
    /// Taking System.Enum lets both parameter enums share this method. The format writes the member
    /// name, such as "ID1_Money".
    /// </summary>
    private string GenerateParameterKey(string characterID, System.Enum parameterType)
    {
        return string.Format("{0}_{1}", characterID, parameterType);
    }
}
