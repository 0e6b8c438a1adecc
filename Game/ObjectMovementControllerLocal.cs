/*
 * When object A's local x changes between frames, sets a target local rotation for object B and
 * turns B toward it at a capped rate each frame, so both the input and the result are relative to
 * each object's parent.
 */
using UnityEngine;

public class ObjectMovementControllerLocal : MonoBehaviour
{
    public GameObject selectedObjectA;
    public GameObject selectedObjectB;

    private Vector3 lastPositionA;
    private Quaternion targetRotation;
    public float rotationSpeed = 120f; // B回転速度
    public float maxRotationX = 40f; // 最大回転角度

    private void Start()
    {
        lastPositionA = selectedObjectA.transform.localPosition;
        targetRotation = selectedObjectB.transform.localRotation;
    }

    private void Update()
    {
        Vector3 currentPositionA = selectedObjectA.transform.localPosition;

        if (currentPositionA.x > lastPositionA.x)
        {
            // Moving right faces B 180 degrees about Y, with an X angle of minus A's x clamped to
            // 0..maxRotationX, so x 10 gives -10.
            targetRotation = Quaternion.Euler(-Mathf.Clamp(currentPositionA.x, 0, maxRotationX), 180, 0);
        }
        else if (currentPositionA.x < lastPositionA.x)
        {
            targetRotation = Quaternion.Euler(Mathf.Clamp(currentPositionA.x, 0, maxRotationX), 0, 0);
        }

        // A frame with no change in x keeps the previous target, so B finishes its turn.
        lastPositionA = currentPositionA;

        // 回転させる
        selectedObjectB.transform.localRotation = Quaternion.RotateTowards(selectedObjectB.transform.localRotation, targetRotation, rotationSpeed * Time.deltaTime);
    }
}
