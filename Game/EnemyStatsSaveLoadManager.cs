/*
 * Saves the assigned EnemyStats asset to enemyStats.json under the persistent data folder, and
 * loads it back. Awake builds the path first, so SaveToJson and LoadFromJson must not be called
 * before this component has woken.
 */
using UnityEngine;
using System.IO;

public class EnemyStatsSaveLoadManager : MonoBehaviour
{
    public EnemyStats enemyStats;
    private string filePath;

    void Awake()
    {
        // ファイルパスを設定
        filePath = Path.Combine(Application.persistentDataPath, "enemyStats.json");
    }

    void Start()
    {
        // enemyStatsが未割り当ての場合のエラーチェック
        if (enemyStats == null)
        {
            Debug.LogError("enemyStatsが割り当てられていません。Inspectorで割り当ててください。");
            return;
        }
    }

    // データをJSONに保存
    public void SaveToJson()
    {
        if (enemyStats == null)
        {
            Debug.LogError("enemyStatsが割り当てられていません。保存できません。");
            return;
        }

        string json = JsonUtility.ToJson(enemyStats);
        // WriteAllText replaces the whole file on every save and leaves no earlier copy.
        File.WriteAllText(filePath, json);
        Debug.Log("データが保存されました: " + filePath);
    }

    // JSONからデータをロード
    public void LoadFromJson()
    {
        if (enemyStats == null)
        {
            Debug.LogError("enemyStatsが割り当てられていません。ロードできません。");
            return;
        }

        if (File.Exists(filePath))
        {
            string json = File.ReadAllText(filePath);
            // Overwrites the existing asset in place, so every reference to it sees the loaded
            // values. Fields missing from the file keep their current values.
            JsonUtility.FromJsonOverwrite(json, enemyStats);
            Debug.Log("データがロードされました: " + filePath);
        }
        else
        {
            Debug.LogWarning("セーブファイルが見つかりません: " + filePath);
        }
    }
}
