/*
 * Full 3D homing missile that finds the first tagged collider within search range that is closer
 * than the current target distance and inside a forward cone around its velocity. Each goToTarget
 * call then bends its Rigidbody velocity toward that target plus an offset. Finding a target
 * records its distance, and that distance bounds later range checks.
 */
using UnityEngine;

/// <summary>
/// rigidbody must be frozen angular velocity  in all axes to avoid precalculated angular velocity that can snap the rotation of the transform
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class SmartMissile3D : SmartMissile<Rigidbody, Vector3>
{
    private void Awake()
    {
        m_rigidbody = GetComponent<Rigidbody>();
    }
    protected override Transform findNewTarget()
    {
        foreach (Collider col in Physics.OverlapSphere(transform.position, m_searchRange))
        {
            if (col.gameObject.CompareTag(pi) && isWithinRange(col.transform.position))
            {
                // Later isWithinRange checks accept only candidates nearer than this one.
                m_targetDistance = Vector3.Distance(col.transform.position, transform.position);
                return col.transform;
            }
        }
        return null;
    }

    protected override bool isWithinRange(Vector3 Coordinates)
    {
        m_forward = m_rigidbody.linearVelocity; //update in case it was changed
        if (Vector3.Distance(Coordinates, transform.position) < m_targetDistance && 
            Vector3.Angle(m_forward, Coordinates - transform.position) < m_searchAngle / 2)
        {
            return true;
        }
        return false;
    }

    protected override void goToTarget()
    {

        // The curve samples one minus distance over search range: with a range of 20 and a
        // distance of 5 it reads 0.75, and at the range edge it reads 0.
        m_direction = (m_target.position + m_targetOffset - transform.position).normalized *
                     m_distanceInfluence.Evaluate(1 - (m_target.position + m_targetOffset - transform.position).magnitude / m_searchRange);

        m_rigidbody.linearVelocity = Vector3.ClampMagnitude(m_rigidbody.linearVelocity + m_direction * m_guidanceIntensity, 
            m_rigidbody.linearVelocity.magnitude);

        // Facing updates are skipped when the missile is stopped, since a zero velocity has no
        // direction.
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
