/*
 * Cancels any rotation inherited from a parent by resetting the world rotation to identity in each
 * Update.
 */
using UnityEngine;

public class KeepWorldRotationZero : MonoBehaviour
{
    public void Start()
    {

    }

    private void Update()
    {
        // オブジェクトの世界座標での回転を常に0に保つ
        transform.rotation = Quaternion.Euler(Vector3.zero);
    }
}
