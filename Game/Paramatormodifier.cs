/*
 * Writes the assigned ParamatorB to a fixed JSON file in persistent storage and reads it back,
 * swapping the field to the loaded copy.
 */
using UnityEngine;

//セーブの方法
public class Paramatormodifier : MonoBehaviour
{
public ParamatorB paramatorB;

public void Start() {
}

//スクリプタブルオブジェクトを保存・ロードするサンプル
public void SaveData()
	{
	    string path = Application.persistentDataPath + "/paramatorB_data.json";
	    string json = JsonUtility.ToJson(paramatorB);
	    // WriteAllText replaces any earlier save at the same path.
	    System.IO.File.WriteAllText(path, json);
	    Debug.Log("Data saved to: " + path);
	}
	
	public void LoadData()
	{
	    string path = Application.persistentDataPath + "/paramatorB_data.json";    
	    // Without a file, only an error is logged and the current reference stays.
	    if (System.IO.File.Exists(path))
	    {
	        string json = System.IO.File.ReadAllText(path);
	        // Loads into a new instance. Other holders of the old asset keep the old values.
	        ParamatorB loaded = ScriptableObject.CreateInstance<ParamatorB>();
	        JsonUtility.FromJsonOverwrite(json, loaded);
	        paramatorB = loaded;
	        Debug.Log("Data loaded from: " + path);
	    }
	    else
	    {
	        Debug.LogError("No saved data found at: " + path);
	    }
	}
}
