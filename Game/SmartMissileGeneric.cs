using UnityEngine;

/// <summary>
/// Homing base: finds a target, lets go of it when it leaves range, and steers toward it while it
/// has one. Subclasses set m_rigidbody and supply the search, range test and steering.
/// </summary>
public abstract class SmartMissile<TRigidbody, TVector> : SmartMissile
{
    [SerializeField] protected string pi;                     // target tag
    [SerializeField] protected float m_searchRange = 20f;
    [SerializeField] protected float m_searchAngle = 90f;     // full cone angle around the velocity
    [SerializeField] protected Vector3 m_targetOffset;
    [SerializeField] protected AnimationCurve m_distanceInfluence = new AnimationCurve(new Keyframe(0f, 1f), new Keyframe(1f, 1f));
    [SerializeField] protected float m_guidanceIntensity = 1f;
    [SerializeField] protected bool m_lookDirection = true;
    [SerializeField] protected Vector3 m_lookDirectionOffset;

    protected TRigidbody m_rigidbody;
    protected Transform m_target;
    protected float m_targetDistance;
    protected TVector m_forward;
    protected Vector3 m_direction;

    protected abstract Transform findNewTarget();
    protected abstract bool isWithinRange(TVector coordinates);
    protected abstract void goToTarget();

    private void Start()
    {
        m_targetDistance = m_searchRange;
    }

    private void FixedUpdate()
    {
        if (m_target == null)
        {
            m_target = findNewTarget();
        }
        // Targets are found in world space, so TVector is the Vector3 the missiles use.
        else if (!isWithinRange((TVector)(object)m_target.position))
        {
            m_target = null;
            m_targetDistance = m_searchRange;
        }

        if (m_target != null)
        {
            goToTarget();
        }
    }
}
