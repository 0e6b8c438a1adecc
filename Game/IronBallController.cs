/*
 * Keeps an iron ball near the player. Start finds the player by tag when none is assigned and
 * attaches the required SpringJoint to the player's Rigidbody. Update warps the ball behind the
 * player when it is too far away or has stayed still too long. Update also sorts the ball's speed
 * into bands and raises one event on entering a band, using two flags so the events do not repeat
 * every frame.
 */
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody), typeof(SpringJoint))]
public class IronBallController : MonoBehaviour
{
    [Header("Player Settings")]
    public Transform player;
    public string playerTag = "Player";

    [Header("Movement Settings")]
    public float maxDistance = 10f;
    public float checkInterval = 1f;
    public float stuckTimeThreshold = 2f;

    [Header("Speed-Based Events")]
    public float speedThresholdLow = 2f;
    public float speedThresholdMedium = 3.5f;
    public float speedThresholdHigh = 5f;

    public UnityEvent OnHighSpeedEvent;
    public UnityEvent OnMediumSpeedEvent;
    public UnityEvent OnLowSpeedEvent;

    private Rigidbody rb;
    private SpringJoint springJoint;

    private Vector3 lastPosition;
    private float stuckTimer;
    private float timeSinceLastCheck;

    private bool hasReachedHighSpeed;
    private bool hasReachedMediumSpeed;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        springJoint = GetComponent<SpringJoint>();
        lastPosition = transform.position;

        if (player == null)
        {
            GameObject playerObject = GameObject.FindGameObjectWithTag(playerTag);
            if (playerObject != null)
            {
                player = playerObject.transform;
            }
            else
            {
                Debug.LogWarning("Player object not found with tag: " + playerTag);
            }
        }

        SetConnectedBodyToPlayer();
    }

    private void Update()
    {
        timeSinceLastCheck += Time.deltaTime;

        if (timeSinceLastCheck >= checkInterval)
        {
            timeSinceLastCheck = 0f;

            // The distance is checked only once per checkInterval, not every frame.
            if (Vector3.Distance(transform.position, player.position) > maxDistance)
            {
                WarpToPlayer();
                // Returning skips the stuck and speed checks and leaves lastPosition at the spot
                // from before the warp for the next frame.
                return;
            }
        }

        // Stillness is measured per frame, so at 60 frames per second any speed under 0.6 units
        // per second adds stuck time; a ball resting beside the player is also warped once
        // stuckTimeThreshold has passed.
        if (Vector3.Distance(transform.position, lastPosition) < 0.01f)
        {
            stuckTimer += Time.deltaTime;
            if (stuckTimer >= stuckTimeThreshold)
            {
                WarpToPlayer();
                stuckTimer = 0f;
            }
        }
        else
        {
            stuckTimer = 0f;
        }

        lastPosition = transform.position;

        float currentSpeed = rb.linearVelocity.magnitude;

        // With the default thresholds, speeds of 6, 4, 1, 4 and 6 raise High, nothing, Low, Medium
        // and High. Dropping from high into the medium band raises nothing because the medium flag
        // is already set, and speeds between 2 and 3.5 leave both flags alone.
        if (currentSpeed > speedThresholdHigh)
        {
            if (!hasReachedHighSpeed)
            {
                OnHighSpeedEvent?.Invoke();
                hasReachedHighSpeed = true;
                hasReachedMediumSpeed = true;
            }
        }
        else if (currentSpeed > speedThresholdMedium)
        {
            if (!hasReachedMediumSpeed)
            {
                OnMediumSpeedEvent?.Invoke();
                hasReachedMediumSpeed = true;
                hasReachedHighSpeed = false;
            }
        }
        else if (currentSpeed < speedThresholdLow)
        {
            if (hasReachedMediumSpeed || hasReachedHighSpeed)
            {
                OnLowSpeedEvent?.Invoke();
                hasReachedMediumSpeed = false;
                hasReachedHighSpeed = false;
            }
        }
    }

    private void SetConnectedBodyToPlayer()
    {
        if (player != null && springJoint != null)
        {
            Rigidbody playerRigidbody = player.GetComponent<Rigidbody>();
            if (playerRigidbody != null)
            {
                springJoint.connectedBody = playerRigidbody;
            }
            else
            {
                Debug.LogWarning("Player does not have a Rigidbody component.");
            }
        }
    }

    private void WarpToPlayer()
    {
        // The ball lands two units behind the player's facing direction, at its own height, and
        // its velocity is cleared so it arrives at rest.
        Vector3 warpPosition = player.position - player.forward * 2f;
        warpPosition.y = transform.position.y;

        transform.position = warpPosition;
        rb.linearVelocity = Vector3.zero;
    }
}
