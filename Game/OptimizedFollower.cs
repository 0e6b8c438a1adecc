/*
 * Moves this object toward the object tagged _tagName on the horizontal plane, keeping its own
 * height. It either goes straight at the target until within stopDistance or follows a trail of
 * recorded target positions. While the target is missing or inactive, FixedUpdate does nothing but
 * poll FindTarget once a second, and it cancels the polling as soon as a target is active again.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptimizedFollower : MonoBehaviour
{
    public enum FollowMode
    {
        DirectFollow,
        TracePath
    }

    [SerializeField]
    [Tag]
    private string _tagName = "Untagged"; // 初期値を設定

    [SerializeField] private FollowMode followMode = FollowMode.DirectFollow;
    [SerializeField] public float speed = 5f;
    [SerializeField] private float stopDistance = 2f;
    [SerializeField] private float pathUpdateInterval = 0.1f;
    [SerializeField] private int maxTrailPoints = 50;
    [SerializeField] private bool allowOverlap = false;
    [SerializeField] private bool ignoreParentTransform = false;

    private Transform target;
    private List<Vector3> pathTrail = new List<Vector3>();
    private float pathUpdateTimer = 0f;

    private void Start()
    {
        FindTarget();
    }

    private void FixedUpdate()
    {
        if (target == null || !target.gameObject.activeInHierarchy)
        {
            if (!IsInvoking(nameof(FindTarget)))
            {
                InvokeRepeating(nameof(FindTarget), 1f, 1f);
            }
            return;
        }

        CancelInvoke(nameof(FindTarget));

        Vector3 targetPosition = new Vector3(target.position.x, transform.position.y, target.position.z);

        if (ignoreParentTransform)
        {
            // Detaching keeps the follower in world space; clearing the flag later does not
            // restore the parent.
            transform.parent = null;
        }

        if (followMode == FollowMode.TracePath)
        {
            HandleTracePath(targetPosition);
        }
        else
        {
            HandleDirectFollow(targetPosition);
        }
    }

    private void FindTarget()
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag(_tagName);
        if (targetObject)
        {
            target = targetObject.transform;
        }
    }

    private void HandleDirectFollow(Vector3 targetPosition)
    {
        float distanceToTargetSqr = (transform.position - targetPosition).sqrMagnitude;
        // Comparing squared lengths avoids a square root, so a stopDistance of 2 is compared
        // against 4.
        float stopDistanceSqr = stopDistance * stopDistance;

        if (allowOverlap || distanceToTargetSqr > stopDistanceSqr)
        {
            transform.position = Vector3.MoveTowards(
                transform.position,
                targetPosition,
                speed * Time.deltaTime
            );
        }
    }

    private void HandleTracePath(Vector3 targetPosition)
    {
        pathUpdateTimer += Time.deltaTime;
        if (pathUpdateTimer >= pathUpdateInterval)
        {
            pathUpdateTimer = 0f;
            // The newest sample goes to the front and the follower heads for the back, so it
            // retraces the target's route oldest point first. With a 0.1 second interval and 50
            // points, the trail covers about 5 seconds of movement.
            pathTrail.Insert(0, targetPosition);
            if (pathTrail.Count > maxTrailPoints)
            {
                pathTrail.RemoveAt(pathTrail.Count - 1);
            }
        }

        if (pathTrail.Count > 0)
        {
            transform.position = Vector3.MoveTowards(
                transform.position,
                pathTrail[pathTrail.Count - 1],
                speed * Time.deltaTime
            );

            // A point is dropped once the follower is within 0.1 units of it. Trace mode has no
            // stop distance, and a target standing still keeps adding copies of its position.
            if (Vector3.Distance(transform.position, pathTrail[pathTrail.Count - 1]) < 0.1f)
            {
                pathTrail.RemoveAt(pathTrail.Count - 1);
            }
        }
    }

    /// <summary>
    /// Takes one frame's step toward the tagged object in all three axes, so it must be called
    /// every frame to arrive.
    /// </summary>
    public void MoveToTargetPosition(string tag, float stopDist)
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag(tag);
        if (targetObject)
        {
            Vector3 targetPosition = targetObject.transform.position;
            transform.position = Vector3.MoveTowards(
                transform.position,
                targetPosition,
                speed * Time.deltaTime
            );
        }
    }
}
