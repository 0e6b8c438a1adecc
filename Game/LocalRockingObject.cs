/*
 * Tilts the object about its local z axis in a sine swing while isRocking is set, and eases it
 * back to its starting level when the flag is cleared. One coroutine, started in Start, checks the
 * flag every frame for the object's life; StartRocking and StopRocking only flip the flag.
 */
using UnityEngine;
using System.Collections;

public class LocalRockingObject : MonoBehaviour
{
    public float rockingSpeed = 1f;  // 左右に動く速度
    public float rockingAmplitude = 0.5f;  // 左右に傾ける角度（度単位）
    public bool isRocking = false;  // 左右の動きを制御するフラグ

    private Vector3 originalRotation;
    private float currentAngle;

    private void Start()
    {
        originalRotation = transform.localEulerAngles;
        StartCoroutine(RockingCoroutine());
    }

    private IEnumerator RockingCoroutine()
    {
        while (true)
        {
            if (isRocking)
            {
                currentAngle += rockingSpeed * Time.deltaTime;
                // currentAngle is in radians, so with rockingSpeed 1 a full swing takes about 6.3
                // seconds, with z ranging over plus or minus rockingAmplitude degrees.
                float zRotation = Mathf.Sin(currentAngle) * rockingAmplitude;

                // ローカル回転で左右に傾く動き
                transform.localEulerAngles = new Vector3(originalRotation.x, originalRotation.y, zRotation);
            }
            else
            {
                // 滑らかに元の状態に戻る
                Vector3 targetRotation = new Vector3(originalRotation.x, originalRotation.y, 0);
                transform.localRotation = Quaternion.Slerp(transform.localRotation, Quaternion.Euler(targetRotation), rockingSpeed * Time.deltaTime);
            }

            yield return null;
        }
    }

    // 左右に動かすメソッド
    public void StartRocking()
    {
        isRocking = true;
    }

    // 左右の動きを停止するメソッド
    public void StopRocking()
    {
        isRocking = false;
    }
}
