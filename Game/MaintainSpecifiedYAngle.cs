/*
 * Each LateUpdate tilts this object by the target's X and Z Euler angles while keeping a fixed
 * world Y angle of specifiedYAngle.
 */
using UnityEngine;

public class MaintainSpecifiedYAngle : MonoBehaviour
{
    public Transform targetObject;  // 回転情報を参照する対象オブジェクト
    public float specifiedYAngle;   // 保持するY軸の絶対角度（ユーザー入力）

    void LateUpdate()
    {
        if (targetObject == null)
        {
            Debug.LogError("ターゲットオブジェクトが設定されていません");
            return;
        }

        // ターゲットの現在の回転
        Quaternion currentRotation = targetObject.rotation;

        // 指定されたY軸の絶対角度に基づいた回転を作成
        Quaternion targetRotation = Quaternion.Euler(
            0,
            specifiedYAngle,                   // Y軸は指定した絶対角度
            0
        );

        // X軸とZ軸はターゲットの回転を反映、Y軸は指定した角度をそのまま適用
        transform.rotation = targetRotation * Quaternion.Euler(currentRotation.eulerAngles.x, 0, currentRotation.eulerAngles.z);
    }
}
