/*
 * When object A's world x changes between frames, picks a target rotation for object B from the
 * direction of the move and from A's x clamped to 0..maxRotationX. It then turns B toward that
 * target at a capped rate every frame, so B keeps turning while A is still.
 */
using UnityEngine;

public class ObjectMovementController : MonoBehaviour
{
    public GameObject selectedObjectA;
    public GameObject selectedObjectB;

    private Vector3 lastPositionA;
    private Quaternion targetRotation;
    public float rotationSpeed = 120f; // B回転速度
    public float maxRotationX = 40f; // 最大回転角度

    private void Start()
    {
        lastPositionA = selectedObjectA.transform.position;
        targetRotation = selectedObjectB.transform.rotation;
    }

    private void Update()
    {
        Vector3 currentPositionA = selectedObjectA.transform.position;

        if (currentPositionA.x > lastPositionA.x)
        {
            Debug.Log("オブジェクトAが右に移動しました");
            // The pitch follows A's x, clamped to 0..maxRotationX.
            targetRotation = Quaternion.Euler(-Mathf.Clamp(currentPositionA.x, 0, maxRotationX), 180, 0);
        }
        else if (currentPositionA.x < lastPositionA.x)
        {
            Debug.Log("オブジェクトAが左に移動しました");
            // The same clamp applies here, so when A is left of the origin the tilt is 0.
            targetRotation = Quaternion.Euler(Mathf.Clamp(currentPositionA.x, 0, maxRotationX), 0, 0);
        }

        lastPositionA = currentPositionA;

        // 回転させる
        selectedObjectB.transform.rotation = Quaternion.RotateTowards(selectedObjectB.transform.rotation, targetRotation, rotationSpeed * Time.deltaTime);
    }
}
