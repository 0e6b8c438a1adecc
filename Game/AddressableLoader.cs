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
    /// Each call spawns another instance; the reference loads once until UnloadPrefab, so a later
    /// call reuses the load it holds, finished or under way.
    /// </summary>
    public void LoadAndInstantiatePrefab()
    {
        // プレハブの非同期ロードとインスタンシエイト
        AsyncOperationHandle<GameObject> handle = prefabReference.IsValid()
            ? prefabReference.OperationHandle.Convert<GameObject>()
            : prefabReference.LoadAssetAsync<GameObject>();
        handle.Completed += OnPrefabLoaded;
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
            // The failed load is released, so the next call loads again.
            prefabReference.ReleaseAsset();
        }
    }

    // プレハブのアンロード
    public void UnloadPrefab(GameObject instance)
    {
        // The instance is a plain Instantiate clone: destroy it, then release the loaded asset.
        Destroy(instance);
        prefabReference.ReleaseAsset();
    }
    #endregion
}
