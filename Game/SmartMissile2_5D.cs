/*
 * Homing missile that can flatten its targeting and steering onto its own height. It searches for
 * a tagged collider inside a forward cone and bends its Rigidbody velocity toward it. Flattening
 * always applies in 2.5D mode; with auto switching, it applies only when the height gap is under
 * the threshold.
 */
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class SmartMissile2_5D : SmartMissile3D
{
    /// <summary>
    /// When true, heights are always ignored, so the auto switching setting no longer matters.
    /// </summary>
    [SerializeField] private bool m_is2_5DMode = true;
    [SerializeField] private string m_targetTag; //target tag
    /// <summary>
    /// Height gap below which auto switching flattens. With a threshold of 1, a target 0.6 above is
    /// flattened and one 1.2 above is not.
    /// </summary>
    [SerializeField] private float m_heightThreshold = 1f;
    [SerializeField] private bool m_autoSwitchMode;

    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }

    protected override Transform findNewTarget()
    {
        foreach (Collider col in Physics.OverlapSphere(transform.position, m_searchRange))
        {
            if (col.gameObject.CompareTag(m_targetTag) && isWithinRange(col.transform.position))
            {
                m_targetDistance = Vector3.Distance(col.transform.position, transform.position);
                return col.transform;
            }
        }
        return null;
    }

    /// <summary>
    /// Works like the 3D check, but the candidate may first be moved to the missile's height so
    /// that distance and cone angle are measured horizontally.
    /// </summary>
    protected override bool isWithinRange(Vector3 coordinates)
    {
        m_forward = m_rigidbody.linearVelocity;

        if (m_is2_5DMode || (m_autoSwitchMode && Mathf.Abs(coordinates.y - transform.position.y) < m_heightThreshold))
        {
            coordinates.y = transform.position.y;
        }

        if (Vector3.Distance(coordinates, transform.position) < m_targetDistance &&
            Vector3.Angle(m_forward, coordinates - transform.position) < m_searchAngle / 2)
        {
            return true;
        }
        return false;
    }

    protected override void goToTarget()
    {
        Vector3 targetPosition = m_target.position + m_targetOffset;

        if (m_is2_5DMode || (m_autoSwitchMode && Mathf.Abs(targetPosition.y - transform.position.y) < m_heightThreshold))
        {
            targetPosition.y = transform.position.y;
        }

        m_direction = (targetPosition - transform.position).normalized * 
                     m_distanceInfluence.Evaluate(1 - (targetPosition - transform.position).magnitude / m_searchRange);

        // Steering can turn the velocity, but the clamp keeps speed at or below its previous
        // value.
        m_rigidbody.linearVelocity = Vector3.ClampMagnitude(m_rigidbody.linearVelocity + m_direction * m_guidanceIntensity, 
                          m_rigidbody.linearVelocity.magnitude);

        // Dropping the vertical velocity keeps flattened flight in the missile's current plane.
        if (m_is2_5DMode || (m_autoSwitchMode && Mathf.Abs(targetPosition.y - transform.position.y) < m_heightThreshold))
        {
            m_rigidbody.linearVelocity = new Vector3(m_rigidbody.linearVelocity.x, 0, m_rigidbody.linearVelocity.z);
        }

        if (m_rigidbody.linearVelocity != Vector3.zero)
        {
            m_forward = m_rigidbody.linearVelocity.normalized;
            if (m_lookDirection)
            {
                transform.LookAt(transform.position + m_rigidbody.linearVelocity);
                transform.Rotate(m_lookDirectionOffset);
            }
        }
    }
}
