/*
 * Saves the assigned ParamatorA to paramatorA_data.json and loads it back. Loading creates a fresh
 * instance instead of writing into the existing asset.
 */
using UnityEngine;

//セーブの方法
public class ParamatorAmodifier : MonoBehaviour
{
    public ParamatorA paramatorA;

    public void Start() {
    }
//スクリプタブルオブジェクトを保存・ロードするサンプル
public void SaveData()
	{
	    // This file name differs from paramatorASaveLoadManager's "paramatorA.json", so neither
	    // class reads the other's save.
	    string path = Application.persistentDataPath + "/paramatorA_data.json";
	    string json = JsonUtility.ToJson(paramatorA);
	    System.IO.File.WriteAllText(path, json);
	    Debug.Log("Data saved to: " + path);
	}
	
	public void LoadData()
	{
	    string path = Application.persistentDataPath + "/paramatorA_data.json";    
	    if (System.IO.File.Exists(path))
	    {
	        string json = System.IO.File.ReadAllText(path);
	        ParamatorA loaded = ScriptableObject.CreateInstance<ParamatorA>();
	        JsonUtility.FromJsonOverwrite(json, loaded);
	        // Only this component's field is repointed. Other components that hold the original
	        // ParamatorA asset keep their old values.
	        paramatorA = loaded;
	        Debug.Log("Data loaded from: " + path);
	    }
	    else
	    {
	        Debug.LogError("No saved data found at: " + path);
	    }
	}
}
