/*
 * Keeps this object turned toward the camera tagged MainCamera, which is looked up once in Start.
 * Each LateUpdate, after other scripts have moved for the frame, it sets a rotation whose forward
 * points from the camera to this object, using the camera's up vector. If no tagged camera was
 * found, nothing happens.
 */
using UnityEngine;

public class BillboardMainCamera : MonoBehaviour
{
    private Transform mainCameraTransform;

    void Start()
    {
        // MainCameraタグが付いたオブジェクトを見つける
        GameObject mainCameraObject = GameObject.FindGameObjectWithTag("MainCamera");

        if (mainCameraObject != null)
        {
            mainCameraTransform = mainCameraObject.transform;
        }
        else
        {
            Debug.LogError("MainCamera タグの付いたカメラが見つかりません。");
        }
    }

    void LateUpdate()
    {
        if (mainCameraTransform != null)
        {
            // ビルボードオブジェクトはMainCameraの方向を向く
            transform.LookAt(mainCameraTransform);

            // MainCameraの上方向を保持するように調整
            transform.rotation = Quaternion.LookRotation(transform.position - mainCameraTransform.position, mainCameraTransform.up);
        }
    }
}
