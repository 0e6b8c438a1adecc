/*
 * Moves a Rigidbody across the XZ plane like an air-hockey puck. Start fixes its height and
 * rotation freedom and launches it in a random flat direction. Update turns the heading by
 * angleChange every directionChangeInterval and moves the body along it with a sine-shaped
 * sideways drift. OnCollisionEnter reflects the heading off objects whose tag is in targetTags.
 * Every method that sets a new heading also resets timeSinceLastChange, which restarts both the
 * turn timer and the drift curve.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

[RequireComponent(typeof(Rigidbody))]
public class AirHockeyMovementV2 : MonoBehaviour
{
    public enum RotationMode { AllRotation, YOnlyRotation, NoRotation }
    /// <summary>
    /// Read only once, in Start, so changing it later leaves the body's constraints as they were.
    /// </summary>
    public RotationMode rotationMode;

    public float speed = 5f;
    public float minSpeed = 2f;
    public int bounceLimit = 3;
    public float directionChangeInterval = 2f;
    public float angleChange = 40f;
    public float curveIntensity = 1f;

    [SerializeField, Tag] public List<string> targetTags = new List<string>();

    public UnityEvent UnityEventA;
    public UnityEvent UnityEventB;

    private Rigidbody rb;
    private Vector3 direction;
    private float timeSinceLastChange;
    private int bounceCount;

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.isKinematic = false;
        rb.useGravity = false;
        rb.constraints = RigidbodyConstraints.FreezePositionY;

        SetRotationConstraints();

        direction = new Vector3(Random.Range(-1f, 1f), 0, Random.Range(-1f, 1f)).normalized;
        rb.linearVelocity = direction * speed;
        timeSinceLastChange = 0f;
        bounceCount = 0;
    }

    private void Update()
    {
        timeSinceLastChange += Time.deltaTime;

        if (timeSinceLastChange >= directionChangeInterval)
        {
            // Yaws the heading about the world up axis; with the defaults of 40 degrees every 2
            // seconds, the heading comes full circle after 9 turns, or 18 seconds.
            direction = Quaternion.Euler(0, angleChange, 0) * direction;
            rb.linearVelocity = direction.normalized * speed;
            timeSinceLastChange = 0f;
        }

        // The sideways offset follows half a sine wave per interval, zero at each turn and largest
        // mid-interval; with a 2 s interval and intensity 1 it peaks at 1 unit per second at t = 1
        // s.
        Vector3 curveOffset = Vector3.Cross(Vector3.up, direction).normalized *
                              Mathf.Sin(timeSinceLastChange * Mathf.PI / directionChangeInterval) * curveIntensity * Time.deltaTime;
        rb.MovePosition(transform.position + direction * speed * Time.deltaTime + curveOffset);

        // Restores full speed whenever the physics velocity falls under minSpeed, for example
        // after a contact has slowed the body.
        if (rb.linearVelocity.magnitude < minSpeed)
        {
            rb.linearVelocity = rb.linearVelocity.normalized * speed;
        }
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (targetTags.Contains(collision.gameObject.tag))
        {
            ContactPoint contact = collision.contacts[0];
            direction = Vector3.Reflect(direction, contact.normal);
            // Zeroing y keeps the new heading flat even when the contact normal tilts.
            direction.y = 0;

            rb.linearVelocity = direction * speed;
            UnityEventA?.Invoke();

            bounceCount++;

            // UnityEventA fires on every tagged hit and UnityEventB on every bounceLimit-th one;
            // with a limit of 3, that is the 3rd, 6th and 9th hits, because the counter restarts
            // at zero.
            if (bounceCount >= bounceLimit)
            {
                UnityEventB?.Invoke();
                bounceCount = 0;
            }

            timeSinceLastChange = 0f;
        }
    }

    private void SetRotationConstraints()
    {
        switch (rotationMode)
        {
            case RotationMode.AllRotation:
                // Clearing only the rotation bits keeps the FreezePositionY set in Start, whereas
                // the other two cases assign the whole mask and so set it again.
                rb.constraints &= ~RigidbodyConstraints.FreezeRotation;
                break;
            case RotationMode.YOnlyRotation:
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                break;
            case RotationMode.NoRotation:
                rb.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation;
                break;
        }
    }

    /// <summary>
    /// Flips the heading and adds a random yaw within plus or minus angleVariance degrees, so with
    /// the default of 10 the new heading lands between 170 and 190 degrees from the old one.
    /// </summary>
    public void ForceReverseDirection(float angleVariance = 10f)
    {
        Vector3 reverseDirection = -direction;
        float randomAngle = Random.Range(-angleVariance, angleVariance);
        reverseDirection = Quaternion.Euler(0, randomAngle, 0) * reverseDirection;
        reverseDirection.y = 0;
        direction = reverseDirection.normalized;

        rb.linearVelocity = direction * speed;
        timeSinceLastChange = 0f;
    }
}
