/*
 * Moves this object between random points in a box around where centerObject stood at Start,
 * sliding linearly to each point over moveTime seconds. One looping coroutine checks every
 * stopTime seconds and, when no move is running, picks a point and starts a move coroutine.
 * isMoving keeps moves from overlapping.
 */
using System.Collections;
using UnityEngine;

public class RandomMovement : MonoBehaviour
{
    public GameObject centerObject;
    public float rangeX = 10f;
    public float rangeY = 10f;
    public float rangeZ = 10f;
    public float moveTime = 2f;
    public float stopTime = 1f;
    public float speed = 5f;

    private Vector3 initialPosition;
    private bool isMoving;

    void Start()
    {
        if (centerObject == null)
        {
            Debug.LogError("中心オブジェクトが設定されていません。");
            return;
        }

        // The centre is captured once, so later motion of centerObject does not shift the box.
        initialPosition = centerObject.transform.position;
        StartCoroutine(MoveAndStop());
    }

    IEnumerator MoveAndStop()
    {
        while (true)
        {
            if (!isMoving)
            {
                Vector3 targetPosition = GetRandomPosition();
                isMoving = true;
                StartCoroutine(MoveToPosition(targetPosition));
            }
            // A finished move waits for the next check, so pauses last up to stopTime.
            yield return new WaitForSeconds(stopTime);
        }
    }

    Vector3 GetRandomPosition()
    {
        float x = Random.Range(-rangeX, rangeX);
        float y = Random.Range(-rangeY, rangeY);
        float z = Random.Range(-rangeZ, rangeZ);
        return initialPosition + new Vector3(x, y, z);
    }

    IEnumerator MoveToPosition(Vector3 targetPosition)
    {
        float elapsedTime = 0;
        Vector3 startingPosition = transform.position;

        while (elapsedTime < moveTime)
        {
            // The fraction rises with elapsed time, so every move takes moveTime whatever the
            // distance. The assignment after the loop snaps to the exact target.
            transform.position = Vector3.Lerp(startingPosition, targetPosition, (elapsedTime / moveTime));
            elapsedTime += Time.deltaTime;
            yield return null;
        }

        transform.position = targetPosition;
        isMoving = false;
    }
}
