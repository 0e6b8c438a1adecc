using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Jumps in repeated quadratic Bezier arcs of fixed length towards the nearest tagged target,
/// raising events at the apex and at each landing.
/// </summary>
public class DolphinMovementWithEvents : MonoBehaviour
{
    public string targetTag = "Target";
    public float jumpHeight = 2f;
    public float speed = 5f;
    public float jumpDistance = 5f;
    public float rotationSpeed = 5f;
    public int maxJumpCount = 3;

    public UnityEvent onReachApex;    // Event for reaching the highest point of the jump
    public UnityEvent onReachBottom; // Event for reaching the bottom of the jump (path B)
    public UnityEvent onCompleteJump; // Event for completing the bezier path

    private Transform target;
    private Vector3 startPosition;
    private Vector3 controlPoint;
    private Vector3 endPosition;
    private float tParam = 0f;
    private bool isJumping = false;
    private bool apexReached = false; // Track if apex event has been called
    private int currentJumpCount = 0;

    void Update()
    {
        // Update target when there is none or when not jumping
        if (target == null || !isJumping)
        {
            // The target is only re-chosen between jumps, so one arc is never bent toward a new
            // target.
            UpdateTarget();
        }

        // If not jumping, but a target exists, initiate jump
        if (!isJumping && target != null)
        {
            StartJumpToTarget();
        }
        else if (isJumping)
        {
            // Handle jump movement
            JumpTowardsTarget();
        }
    }

    // Finds the closest target based on the tag
    private void UpdateTarget()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        float closestDistance = Mathf.Infinity;
        Transform closestTarget = null;

        foreach (GameObject t in targets)
        {
            float distanceToTarget = Vector3.Distance(transform.position, t.transform.position);
            if (distanceToTarget < closestDistance)
            {
                closestDistance = distanceToTarget;
                closestTarget = t.transform;
            }
        }

        target = closestTarget;
    }

    // Initiates the jump towards the target
    private void StartJumpToTarget()
    {
        // A target at exactly this object's position gives a zero direction, so the arc rises and
        // falls in place.
        Vector3 directionToTarget = (target.position - transform.position).normalized;

        // Set jump start position
        startPosition = transform.position;

        // Calculate end position after moving jumpDistance forward
        endPosition = transform.position + directionToTarget * jumpDistance;

        // Calculate control point (highest point) for the bezier path
        controlPoint = new Vector3(
            (startPosition.x + endPosition.x) / 2,
            jumpHeight,  // Control point height is jumpHeight
            (startPosition.z + endPosition.z) / 2
        );

        // Reset tParam to 0 at the start of each jump
        tParam = 0f;

        // Reset apex flag to track the new jump
        apexReached = false;

        // Set the jumping flag to true
        isJumping = true;
    }

    // Handles the bezier jump towards the target
    private void JumpTowardsTarget()
    {
        // Increment tParam over time for Bezier curve movement
        tParam += Time.deltaTime * speed / jumpDistance;

        // If tParam reaches 1, end the jump at the end position
        if (tParam >= 1f)
        {
            // Clamped so the last frame lands exactly on endPosition instead of overshooting the
            // curve.
            tParam = 1f;  // End jump at the end position
            isJumping = false;
            // currentJumpCount is never reset here, so onCompleteJump fires on every jump from
            // maxJumpCount onward.
            currentJumpCount++;
            onReachBottom.Invoke();

            // Trigger onCompleteJump if max jump count is reached
            if (currentJumpCount >= maxJumpCount)
            {
                onCompleteJump.Invoke();
            }
        }

        // Calculate the new position along the bezier curve
        Vector3 newPosition = CalculateBezierPoint(tParam, startPosition, controlPoint, endPosition);
        transform.position = newPosition;

        // Check if we've reached the apex and trigger the event if not already done
        if (!apexReached && tParam >= 0.5f)
        {
            apexReached = true;
            onReachApex.Invoke();
        }

        // Smooth rotation during the jump to forward
        ApplySmoothRotation(tParam);
    }

    // Apply smooth rotation from -45 to 45 degrees along the forward axis
    private void ApplySmoothRotation(float t)
    {
        // Interpolate rotation from -45 to 45 degrees as the dolphin moves along the bezier curve
        float xRotation = Mathf.Lerp(-45f, 45f, t);

        // Calculate the target rotation towards endPosition
        Vector3 directionToEnd = (endPosition - startPosition).normalized;

        // Convert direction to a rotation on the Y axis (horizontal direction)
        float yRotation = Quaternion.LookRotation(new Vector3(directionToEnd.x, 0, directionToEnd.z)).eulerAngles.y;

        // Apply the new rotation smoothly
        Quaternion newRotation = Quaternion.Euler(xRotation, yRotation, 0);
        // Slerp by deltaTime times rotationSpeed eases towards the pose rather than snapping, so
        // the turn lags behind the arc.
        transform.rotation = Quaternion.Slerp(transform.rotation, newRotation, Time.deltaTime * rotationSpeed);
    }

    // Quadratic Bezier curve formula to calculate the jump path
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;

        // At t 0 this gives p0, at t 1 it gives p2, and at t 0.5 it gives a quarter of each end
        // plus half the control point.
        return (u * u * p0) + (2 * u * t * p1) + (tt * p2); // Quadratic Bezier formula
    }
}
