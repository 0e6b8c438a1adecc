/*
 * Saves the assigned ParamatorA to paramatorA.json and loads it back into the same asset.
 * onSaveDataNotFound fires when no save file exists, so listeners can fill in starting data. Awake
 * builds the path, so save and load must come after it.
 */
using UnityEngine;
using System.IO;
using UnityEngine.Events;

public class paramatorASaveLoadManager : MonoBehaviour
{
    public ParamatorA paramatorA;
    private string filePath;
    public UnityEvent onSaveDataNotFound; // セーブデータが見つからない場合に呼び出すイベント

    void Awake()
    {
        // ファイルパスを設定
        filePath = Path.Combine(Application.persistentDataPath, "paramatorA.json");
    }

    void Start()
    {
        // paramatorAが未割り当ての場合のエラーチェック
        if (paramatorA == null)
        {
            Debug.LogError("paramatorAが割り当てられていません。Inspectorで割り当ててください。");
            return;
        }
    }

    // データをJSONに保存
    public void SaveToJson()
    {
        if (paramatorA == null)
        {
            Debug.LogError("paramatorAが割り当てられていません。保存できません。");
            return;
        }

        string json = JsonUtility.ToJson(paramatorA);
        // Each save replaces the whole file.
        File.WriteAllText(filePath, json);
        Debug.Log("データが保存されました: " + filePath);
    }

    // JSONからデータをロード
    public void LoadFromJson()
    {
        if (paramatorA == null)
        {
            Debug.LogError("paramatorAが割り当てられていません。ロードできません。初期データを入力します。");
            // The event also fires when no asset is assigned, so listeners run even though there
            // is nothing to load into.
            onSaveDataNotFound?.Invoke();
            return;
        }

        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            // Overwrites the asset in place, so every holder of the reference sees the loaded
            // values. Fields absent from the file keep their values.
            JsonUtility.FromJsonOverwrite(json, paramatorA);
            Debug.Log("データがロードされました: " + filePath);
        }
        else
        {
            Debug.LogWarning("セーブファイルが見つかりません:初期データを入力します。 " + filePath);
            // Nothing is loaded on this path. The asset keeps whatever values it held before.
            onSaveDataNotFound?.Invoke();
        }
    }
}
