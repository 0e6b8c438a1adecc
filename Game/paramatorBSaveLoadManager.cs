/*
 * Saves the assigned ParamatorB to paramatorB.json and loads it back into the same asset. Awake
 * sets the path first. Unlike the ParamatorA manager, this one only logs a warning when the file
 * is missing.
 */
using UnityEngine;
using System.IO;

public class paramatorBSaveLoadManager : MonoBehaviour
{
    public ParamatorB paramatorB;
    private string filePath;

    void Awake()
    {
        // ファイルパスを設定
        filePath = Path.Combine(Application.persistentDataPath, "paramatorB.json");
    }

    void Start()
    {
        // paramatorBが未割り当ての場合のエラーチェック
        if (paramatorB == null)
        {
            Debug.LogError("paramatorBが割り当てられていません。Inspectorで割り当ててください。");
            return;
        }
    }

    // データをJSONに保存
    public void SaveToJson()
    {
        if (paramatorB == null)
        {
            Debug.LogError("paramatorBが割り当てられていません。保存できません。");
            return;
        }

        // Serializes the asset's public fields, including the Value selector and every level,
        // unlock and flag field.
        string json = JsonUtility.ToJson(paramatorB);
        File.WriteAllText(filePath, json);
        Debug.Log("データが保存されました: " + filePath);
    }

    // JSONからデータをロード
    public void LoadFromJson()
    {
        if (paramatorB == null)
        {
            Debug.LogError("paramatorBが割り当てられていません。ロードできません。");
            return;
        }

        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            // Writes into the existing asset. Fields the file lacks, such as ones added later,
            // keep their current values.
            JsonUtility.FromJsonOverwrite(json, paramatorB);
            Debug.Log("データがロードされました: " + filePath);
        }
        else
        {
            Debug.LogWarning("セーブファイルが見つかりません: " + filePath);
        }
    }
}
