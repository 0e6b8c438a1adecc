/*
 * Moves the object back and forth along one axis centred on the nearest object tagged targetTag.
 * After each leg it dashes to that object's current position, or, with no target, to the leg's end
 * point, and then reverses. Each tween's completion callback starts the next tween, so
 * MoveToNextPoint and DashToTarget alternate from Start onward. A coroutine re-finds the nearest
 * target every second and recomputes pointA and pointB; a tween already running keeps its old
 * destination. Every destination keeps the object's own height.
 */
using DG.Tweening;
using UnityEngine;

public class DashBetweenPointsV2 : MonoBehaviour
{
    public float distance = 5f;
    public float speed = 1f;
    public DG.Tweening.Ease easeType = DG.Tweening.Ease.Linear;
    public string targetTag;
    public bool verticalMode;

    private Transform target;
    private Vector3 pointA;
    private Vector3 pointB;
    /// <summary>
    /// Lets SetPoints still centre the points after the target is lost; it stays the zero vector
    /// until a target is first found.
    /// </summary>
    private Vector3 lastTargetPosition;
    /// <summary>
    /// True sends the next leg to pointB, the plus side of the axis, and false to pointA; it is
    /// flipped only after a dash ends.
    /// </summary>
    private bool movingPositive = true;

    private void Start()
    {
        UpdateTarget();
        SetPoints();
        MoveToNextPoint();
        StartCoroutine(SearchForTarget());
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
        // Cleared first so an empty search leaves target null; because the comparison is strict,
        // the first of several equally near objects wins.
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
        // Example: a target at (3,0,7) with distance 5 in horizontal mode gives pointA (-2,y,7)
        // and pointB (8,y,7), where y is this object's height.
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
        // Dividing distance by speed gives every leg the same average speed; for example, 10 units
        // at speed 2 takes 5 seconds.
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

        transform.DOMove(nextPoint, duration).SetEase(easeType).OnComplete(DashToTarget);
    }

    private void DashToTarget()
    {
        float duration;
        Vector3 dashTarget;

        if (target != null)
        {
            if (verticalMode)
            {
                dashTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
            }
            else
            {
                dashTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
            }
            duration = Vector3.Distance(transform.position, dashTarget) / speed;
        }
        else
        {
            // With no target, the dash aims at the end point of the leg just finished, so it is
            // near zero length unless SetPoints has moved that point since.
            dashTarget = movingPositive ? pointB : pointA;
            duration = Vector3.Distance(transform.position, dashTarget) / speed;
        }

        // Rotation
        if (verticalMode)
        {
            // Facing follows the actual direction of the dash, not movingPositive, because the
            // target can lie on either side.
            if (transform.position.z < dashTarget.z)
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
            if (transform.position.x < dashTarget.x)
            {
                transform.rotation = Quaternion.Euler(0, 90, 0);
            }
            else
            {
                transform.rotation = Quaternion.Euler(0, -90, 0);
            }
        }

        transform.DOMove(dashTarget, duration).SetEase(easeType).OnComplete(() =>
        {
            // Flipping, recomputing the points and starting the next leg here keeps the loop
            // going, and the next leg heads to the opposite end.
            movingPositive = !movingPositive;
            SetPoints();
            MoveToNextPoint();
        });
    }
}
