/*
 * Loads one prefab through Addressables and spawns a single copy, either under a given parent or
 * at this object's world pose, keeping the instance and its load handle. While a valid handle is
 * held, both load methods return early, so a second call neither reloads nor respawns until
 * UnloadPrefab or OnDisable releases it. UnloadPrefab destroys the instance and releases the
 * handle in separate checks, so either one can be cleared alone.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableLoaderV3 : MonoBehaviour
{
    public AssetReference prefabReference; // プレハブへの参照
    private GameObject instantiatedPrefab; // インスタンス化したプレハブを保持
    private AsyncOperationHandle<GameObject>? operationHandle; // ハンドルをnull許容型で保持

    public void Start()
    {
    }

    /// <summary>
    /// Disabling releases the asset but keeps the spawned instance. The next load call then passes
    /// the guard and destroys that instance before loading again.
    /// </summary>
    private void OnDisable()
    {
        if (operationHandle.HasValue && operationHandle.Value.IsValid())
        {
            Addressables.Release(operationHandle.Value);
            operationHandle = null;
        }
    }

    public void LoadAndInstantiatePrefabAsChild(Transform parent)
    {
        // The handle is stored only in a successful completion, so a load still under way does not
        // trip this guard.
        if (operationHandle.HasValue && operationHandle.Value.IsValid())
        {
            Debug.LogWarning("Asset is already loaded, skipping reload.");
            return;
        }

        if (instantiatedPrefab != null)
        {
            UnloadPrefab();
        }

        prefabReference.LoadAssetAsync<GameObject>().Completed += obj =>
        {
            if (obj.Status == AsyncOperationStatus.Succeeded)
            {
                instantiatedPrefab = Instantiate(obj.Result, parent);
                operationHandle = obj;
            }
            else
            {
                Debug.LogError("Failed to load the prefab from Addressables.");
            }
        };
    }

    public void LoadAndInstantiatePrefab()
    {
        if (operationHandle.HasValue && operationHandle.Value.IsValid())
        {
            Debug.LogWarning("Asset is already loaded, skipping reload.");
            return;
        }

        if (instantiatedPrefab != null)
        {
            UnloadPrefab();
        }

        // プレハブの非同期ロードとインスタンス化
        prefabReference.LoadAssetAsync<GameObject>().Completed += OnPrefabLoaded;
    }

    private void OnPrefabLoaded(AsyncOperationHandle<GameObject> obj)
    {
        if (obj.Status == AsyncOperationStatus.Succeeded)
        {
            // 親のトランスフォーム情報を使ってプレハブをインスタンス化
            instantiatedPrefab = Instantiate(obj.Result, transform.position, transform.rotation);
            operationHandle = obj;
        }
        else
        {
            Debug.LogError("Failed to load the prefab from Addressables.");
        }
    }

    // プレハブのアンロード
    public void UnloadPrefab()
    {
        if (instantiatedPrefab != null)
        {
            Destroy(instantiatedPrefab); // インスタンス化したプレハブを削除
            instantiatedPrefab = null;
        }

        // Checked apart from the instance, so a handle still held after the instance was destroyed
        // elsewhere is still released.
        if (operationHandle.HasValue && operationHandle.Value.IsValid())
        {
            Addressables.Release(operationHandle.Value); // メモリ解放
            operationHandle = null;
        }
    }
}
