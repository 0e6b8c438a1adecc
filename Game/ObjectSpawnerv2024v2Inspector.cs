/*
 * Takes objects from the PoolManagerv2024 singleton at this transform's position plus an offset,
 * and raises SpawnEvent after each successful spawn. The three spawn methods differ only in the
 * rotation they pass: this transform's own rotation, that rotation combined with a target's
 * rotation, or the rotation rebuilt from the parent chain. Each then applies the inspector Euler
 * offset.
 */
using UnityEngine;
using UnityEngine.Events;

public class ObjectSpawnerv2024v2Inspector : MonoBehaviour
{
    public string objectTag;          // 生成するオブジェクトのタグ
    public Vector3 spawnOffset;       // 生成位置のオフセット

    [Header("Spawn Rotation (Euler Angles)")]
    public Vector3 spawnEulerAngles;  // インスペクタで設定する回転オフセット（オイラー角）
    public Vector3 spawnScale = Vector3.one;

    public UnityEvent SpawnEvent; // 生成時に呼び出すイベント

    // 回転オフセットのクォータニオンを計算するプロパティ
    private Quaternion SpawnRotationOffset => Quaternion.Euler(spawnEulerAngles);
   
    public void SpawnObject()
    {
        // spawnOffset is added in world space, so it does not turn with this object; an offset of
        // (0,1,0) is always one unit straight up. With the offset on the right of the product, it
        // acts in the local frame of the base rotation.
        Vector3 spawnPosition = transform.position + spawnOffset;
        // まずオブジェクト自身の回転を適用
        Quaternion baseRotation = transform.rotation;
        // 回転オフセットを適用
        Quaternion spawnRotation = baseRotation * SpawnRotationOffset;

        GameObject spawnedObject = PoolManagerv2024.Instance.GetObjectFromPool(objectTag, spawnPosition, spawnRotation);

        // On a failed lookup, no scale is set and SpawnEvent is not raised.
        if (spawnedObject == null)
        {
            Debug.LogWarning("Failed to spawn object from pool with tag: " + objectTag);
            return;
        }
        // Only SpawnObject sets the scale. The other two methods leave a reused object at whatever
        // scale it had last.
        spawnedObject.transform.localScale = spawnScale;
        SpawnEvent.Invoke();
    }
    // ターゲットオブジェクトの回転と自身の回転を組み合わせる
    public void SpawnObjectWithTargetRotation(Transform targetObject)
    {
        // In the product below, the offset acts first on a vector, then the target's rotation,
        // then this transform's rotation.
        Vector3 spawnPosition = transform.position + spawnOffset;
        // ターゲットオブジェクトと自身の回転を組み合わせ、さらに回転オフセットを適用
        Quaternion combinedRotation = transform.rotation * targetObject.rotation * SpawnRotationOffset;

        GameObject spawnedObject = PoolManagerv2024.Instance.GetObjectFromPool(objectTag, spawnPosition, combinedRotation);

        if (spawnedObject == null)
        {
            Debug.LogWarning("Failed to spawn object from pool with tag: " + objectTag);
            return;
        }
        SpawnEvent.Invoke();
    }

    // 親オブジェクト全体の回転を考慮して回転を計算
    public void SpawnObjectWithParentRotation()
    {
        Vector3 spawnPosition = transform.position + spawnOffset;
        Transform current = transform;
        Quaternion parentRotation = Quaternion.identity;

        // Walks up to the root and multiplies each local rotation, which gives this object's world
        // rotation.
        while (current != null)
        {
            parentRotation = current.localRotation * parentRotation;
            current = current.parent;
        }

        // 親の回転に回転オフセットを適用
        Quaternion finalRotation = parentRotation * SpawnRotationOffset;

        // No spawnScale is applied on this path either.
        GameObject spawnedObject = PoolManagerv2024.Instance.GetObjectFromPool(objectTag, spawnPosition, finalRotation);

        if (spawnedObject == null)
        {
            Debug.LogWarning("Failed to spawn object from pool with tag: " + objectTag);
            return;
        }
        SpawnEvent.Invoke();
    }
}
