using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableLoader : MonoBehaviour
{
    public AssetReference prefabReference; // プレハブへの参照

    public void Start()
    {
    }
    #region プレハブ ロード＆インスタンシエイト
    /// <summary>
    /// Each call starts a new load and spawns another instance; repeated calls are not collapsed.
    /// </summary>
    public void LoadAndInstantiatePrefab()
    {
        // プレハブの非同期ロードとインスタンシエイト
        prefabReference.LoadAssetAsync<GameObject>().Completed += OnPrefabLoaded;
    }

    private void OnPrefabLoaded(AsyncOperationHandle<GameObject> obj)
    {
        if (obj.Status == AsyncOperationStatus.Succeeded)
        {
            // ロード成功時にプレハブをインスタンス化
            Instantiate(obj.Result, transform.position, transform.rotation);
        }
        else
        {
            Debug.LogError("Failed to load the prefab from Addressables.");
        }
    }

    // プレハブのアンロード
    public void UnloadPrefab(GameObject instance)
    {
        // Releases through the AssetReference, which expects an instance made by Addressables
        // instantiation.
        prefabReference.ReleaseInstance(instance);
    }
    #endregion
}
