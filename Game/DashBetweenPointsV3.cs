using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Patrols like DashBetweenPointsV2 but without the dash, counting legs and raising events for the
/// leg count and for nearness to the target.
/// </summary>
public class DashBetweenPointsV3 : MonoBehaviour
{
    public float distance = 5f;
    public float speed = 1f;
    public DG.Tweening.Ease easeType = DG.Tweening.Ease.Linear;
    public string targetTag;
    public bool verticalMode;
    public UnityEvent onReachTarget;
    public float triggerDistance = 1f;  // Trigger distance to call onReachTarget
    public UnityEvent onCountReached;  // Event for triggering after a certain count
    public int maxCount = 3;  // Max count before triggering onCountReached

    private Transform target;
    private Vector3 pointA;
    private Vector3 pointB;
    private Vector3 lastTargetPosition;
    private bool movingPositive = true;
    private int count;  // Tracks the number of trips

    private Coroutine searchCoroutine;
    private Coroutine proximityCoroutine;

    private void OnEnable()
    {
        // Runs on each enable, so re-enabling restarts the patrol from the current position.
        UpdateTarget();
        SetPoints();
        MoveToNextPoint();

        // Start the coroutine to search for the target
        searchCoroutine = StartCoroutine(SearchForTarget());

        // Start checking proximity to the target
        proximityCoroutine = StartCoroutine(CheckProximity());
    }

    private void OnDisable()
    {
        if (searchCoroutine != null)
        {
            StopCoroutine(searchCoroutine);
        }

        if (proximityCoroutine != null)
        {
            StopCoroutine(proximityCoroutine);
        }

        // Stop DOTween animations when the script is disabled
        transform.DOKill();
    }

    private System.Collections.IEnumerator SearchForTarget()
    {
        while (true)
        {
            UpdateTarget();
            if (target != null)
            {
                SetPoints();
            }
            yield return new WaitForSeconds(1f);
        }
    }

    private void UpdateTarget()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        target = null;

        float minDist = Mathf.Infinity;

        foreach (GameObject t in targets)
        {
            float dist = Vector3.Distance(transform.position, t.transform.position);
            if (dist < minDist)
            {
                minDist = dist;
                target = t.transform;
            }
        }

        if (target != null)
        {
            lastTargetPosition = target.position;
        }
    }

    private void SetPoints()
    {
        Vector3 referencePosition = target != null ? target.position : lastTargetPosition;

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

    private void MoveToNextPoint()
    {
        Vector3 nextPoint = movingPositive ? pointB : pointA;
        float duration = Vector3.Distance(transform.position, nextPoint) / speed;

        // Rotation
        if (verticalMode)
        {
            if (movingPositive)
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
            if (movingPositive)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        transform.DOMove(nextPoint, duration).SetEase(easeType).OnComplete(() =>
        {
            // Count trips between A and B; the points may have moved with the target since the
            // leg began, so the arrival is checked against the leg's own end point
            if (transform.position == nextPoint)
            {
                count++;
                // With maxCount 3 the event fires on every third counted leg, then the count
                // starts again.
                if (count >= maxCount)
                {
                    onCountReached?.Invoke();
                    count = 0;  // Reset count after reaching maxCount
                }
            }

            movingPositive = !movingPositive;
            SetPoints();
            MoveToNextPoint();
        });
    }

    // Coroutine to continuously check proximity to the target and invoke an event when close enough
    private System.Collections.IEnumerator CheckProximity()
    {
        while (true)
        {
            // Fires every half second for as long as the target stays in range, not once per
            // arrival.
            if (target != null && Vector3.Distance(this.transform.position, target.position) <= triggerDistance)
            {
                onReachTarget?.Invoke();
            }
            // Check proximity continuously, every 0.5 seconds
            yield return new WaitForSeconds(0.5f);
        }
    }
}
