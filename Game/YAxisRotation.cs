/*
 * Spins the object about its local Y axis at rotationSpeed degrees per second. The rotation is
 * applied per physics step and scaled by fixedDeltaTime.
 */
using UnityEngine;

public class YAxisRotation : MonoBehaviour
{
    public float rotationSpeed = 50f; // 回転速度（調整可能）
    private Vector3 rotationAxis = Vector3.up; // Y軸方向

    void FixedUpdate()
    {
        // 回転をY軸方向で固定
        transform.rotation *= Quaternion.Euler(rotationAxis * rotationSpeed * Time.fixedDeltaTime);
    }
}
