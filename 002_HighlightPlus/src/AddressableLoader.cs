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
    /// Loads once: a second call before UnloadPrefab gets Addressables' already-loaded error and
    /// spawns nothing.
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
        // The instance is a plain Instantiate clone: destroy it, then release the loaded asset.
        Destroy(instance);
        prefabReference.ReleaseAsset();
    }
    #endregion
}
