using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Cycles from point A to the target, pauses, goes to point B, back to the target, pauses, then to
/// point A, counting down at each outer point.
/// </summary>
public class DashBetweenPointsV4 : MonoBehaviour
{
    public float distance = 5f;
    public float speed = 1f;
    public DG.Tweening.Ease easeType = DG.Tweening.Ease.Linear;
    public string targetTag;
    public bool verticalMode;
    public UnityEvent onCountReached;  // Triggers when count reaches zero
    public UnityEvent onReachTarget;   // Triggers when reaching the target
    public float stopDuration = 2f;    // Pause duration at the target
    public int initialCount = 3;       // Initial trip count

    private Transform target;          // Reference to the target
    private Vector3 pointA;            // Point A
    private Vector3 pointB;            // Point B
    private Vector3 lastTargetPosition;// Last known target position
    private int count;                 // Tracks the number of trips
    private Coroutine searchCoroutine; // Coroutine to search for the target
    private Coroutine pauseCoroutine;  // Pause at the target before the next move

    private void OnEnable()
    {
        // Count is restored on every enable, so a disable part way through discards progress.
        count = initialCount;  // Set initial count value
        UpdateTarget();
        SetPoints();
        // Snapping to point A first makes every cycle begin on the negative side of the target.
        InstantMoveToPointA();  // Move to point A immediately when enabled
        MoveToTarget();
        searchCoroutine = StartCoroutine(SearchForTarget());  // Start searching for the target
    }

    private void OnDisable()
    {
        if (searchCoroutine != null)
        {
            StopCoroutine(searchCoroutine);
        }

        if (pauseCoroutine != null)
        {
            StopCoroutine(pauseCoroutine);  // OnEnable starts the cycle again from point A
        }

        transform.DOKill();  // Stop any ongoing DOTween animations
    }

    // Coroutine to continuously search for the target every second
    private System.Collections.IEnumerator SearchForTarget()
    {
        while (true)
        {
            UpdateTarget();
            if (target != null)
            {
                SetPoints();  // Only update points if the target is not null
            }
            yield return new WaitForSeconds(1f);  // Wait for 1 second before searching again
        }
    }

    // Updates the closest target based on tag
    private void UpdateTarget()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        target = null;

        float minDist = Mathf.Infinity;

        // Find the closest target based on distance
        foreach (GameObject t in targets)
        {
            float dist = Vector3.Distance(transform.position, t.transform.position);
            if (dist < minDist)
            {
                minDist = dist;
                target = t.transform;
            }
        }

        // Save the last known target position if a target was found
        if (target != null)
        {
            lastTargetPosition = target.position;
        }
    }

    // Sets points A and B based on the target's position or the last known position
    private void SetPoints()
    {
        // Always use the last known position if the target is lost
        Vector3 referencePosition = target != null ? target.position : lastTargetPosition;

        // Set pointA and pointB based on the verticalMode
        if (verticalMode)
        {
            pointA = new Vector3(referencePosition.x, transform.position.y, referencePosition.z - distance);
            pointB = new Vector3(referencePosition.x, transform.position.y, referencePosition.z + distance);
        }
        else
        {
            pointA = new Vector3(referencePosition.x - distance, transform.position.y, referencePosition.z);
            pointB = new Vector3(referencePosition.x + distance, transform.position.y, referencePosition.z);
        }
    }

    // Instantly moves the object to point A when enabled
    private void InstantMoveToPointA()
    {
        // Moves the object onto its own y height, so it causes no vertical jump.
        transform.position = pointA;
    }

    // Moves the object to the target (or to its last known position if no target is found)
    private void MoveToTarget()
    {
        // The target position is read once here, so a target that moves during the tween is not
        // followed.
        Vector3 moveTarget = target != null ? target.position : lastTargetPosition;
        float duration = Vector3.Distance(transform.position, moveTarget) / speed;

        // Rotation towards target
        if (verticalMode)
        {
            if (transform.position.z < moveTarget.z)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
        }
        else
        {
            if (transform.position.x < moveTarget.x)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        transform.DOMove(moveTarget, duration).SetEase(easeType).OnComplete(() =>
        {
            onReachTarget?.Invoke();  // Trigger the event when the target is reached
            // The pause happens only after arriving, so onReachTarget fires before the wait
            // starts.
            pauseCoroutine = StartCoroutine(StopAndMoveAfterDelay(stopDuration, MoveToPointB));
        });
    }

    // Moves to point B
    private void MoveToPointB()
    {
        float duration = Vector3.Distance(transform.position, pointB) / speed;

        // Rotation towards point B
        if (verticalMode)
        {
            // Point B always lies on the positive side of the patrol axis, so facing is fixed
            // rather than computed.
            transform.rotation = Quaternion.Euler(0, 0, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, 90, 0);
        }

        transform.DOMove(pointB, duration).SetEase(easeType).OnComplete(() =>
        {
            // Counts down at point B and point A alike, so initialCount 3 fires onCountReached
            // after three outer points.
            count--;
            if (count <= 0)
            {
                onCountReached?.Invoke();  // Trigger count reached event
                // Reset straight after firing so the next round counts from initialCount again.
                count = initialCount;      // Reset the count
            }
            MoveToTargetFromB();
        });
    }

    // Moves from point B to the target (or to its last known position)
    private void MoveToTargetFromB()
    {
        Vector3 moveTarget = target != null ? target.position : lastTargetPosition;
        float duration = Vector3.Distance(transform.position, moveTarget) / speed;

        // Rotation towards the target
        if (verticalMode)
        {
            if (transform.position.z < moveTarget.z)
            {
                transform.rotation = Quaternion.Euler(0, 0, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, 180, 0);
            }
        }
        else
        {
            if (transform.position.x < moveTarget.x)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        transform.DOMove(moveTarget, duration).SetEase(easeType).OnComplete(() =>
        {
            onReachTarget?.Invoke();  // Trigger the event when the target is reached
            pauseCoroutine = StartCoroutine(StopAndMoveAfterDelay(stopDuration, MoveToPointA));
        });
    }

    // Moves to point A
    private void MoveToPointA()
    {
        float duration = Vector3.Distance(transform.position, pointA) / speed;

        // Rotation towards point A
        if (verticalMode)
        {
            // Faces the negative axis, since point A always lies on the negative side.
            transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        else
        {
            transform.rotation = Quaternion.Euler(0, -90, 0);
        }

        transform.DOMove(pointA, duration).SetEase(easeType).OnComplete(() =>
        {
            count--;
            if (count <= 0)
            {
                onCountReached?.Invoke();  // Trigger count reached event
                count = initialCount;      // Reset the count
            }
            MoveToTarget();
        });
    }

    // Coroutine to stop for a certain time and execute a function after
    private System.Collections.IEnumerator StopAndMoveAfterDelay(float delay, System.Action nextMove)
    {
        yield return new WaitForSeconds(delay);
        nextMove();
    }
}
