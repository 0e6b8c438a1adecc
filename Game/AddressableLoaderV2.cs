/*
 * Loads one prefab through Addressables and keeps at most one spawned copy, placed either as a
 * child at this object's centre or free at this object's world pose. Each load call first unloads
 * any held copy. The completion callback stores the new instance together with its handle, and
 * UnloadPrefab destroys the instance and releases that handle. The handle is stored only after a
 * successful load, so a failed load leaves nothing to unload.
 */
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;

public class AddressableLoaderV2 : MonoBehaviour
{
    public AssetReference prefabReference; // プレハブへの参照
    private GameObject instantiatedPrefab; // インスタンス化したプレハブを保持
    /// <summary>
    /// Nullable so that holding no handle is distinct from a default struct; it is set only on
    /// success and cleared by UnloadPrefab.
    /// </summary>
    private AsyncOperationHandle<GameObject>? operationHandle; // ハンドルをnull許容型で保持

    public void Start()
    {
    }

    public void LoadAndInstantiatePrefabAsChild()
    {
        if (instantiatedPrefab != null)
        {
            // 重複インスタンス化を防ぐため、既存のプレハブをアンロード
            UnloadPrefab();
        }

        // プレハブの非同期ロードとインスタンス化
        prefabReference.LoadAssetAsync<GameObject>().Completed += obj =>
        {
            if (obj.Status == AsyncOperationStatus.Succeeded)
            {
                // 親を自身に設定してインスタンス化
                instantiatedPrefab = Instantiate(obj.Result, this.transform);
                // Instantiate with a parent reads the prefab's own position as local to that
                // parent, so this reset puts the copy at the parent's origin.
                instantiatedPrefab.transform.localPosition = Vector3.zero; // 子として親の中心に配置
                operationHandle = obj;
            }
            else
            {
                Debug.LogError("Failed to load the prefab from Addressables.");
                Addressables.Release(obj); // 失敗したハンドルも解放し、次のロードを可能にする
            }
        };
    }

    public void LoadAndInstantiatePrefab()
    {
        if (instantiatedPrefab != null)
        {
            // 重複インスタンス化を防ぐため、既存のプレハブをアンロード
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
            Addressables.Release(obj); // 失敗したハンドルも解放し、次のロードを可能にする
        }
    }

    // プレハブのアンロード
    public void UnloadPrefab()
    {
        if (instantiatedPrefab != null)
        {
            Destroy(instantiatedPrefab); // インスタンス化したプレハブを削除
            instantiatedPrefab = null;

            // The handle is released only when an instance exists, because both are set together
            // in the same success branch.
            if (operationHandle.HasValue)
            {
                Addressables.Release(operationHandle.Value); // メモリ解放
                operationHandle = null;
            }
        }
        else
        {
            Debug.LogWarning("No instantiated prefab to unload.");
        }
    }
}
