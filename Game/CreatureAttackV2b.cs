/*
 * Drives a creature through repeated attack cycles against the nearest object carrying targetTag,
 * using a state machine advanced once per frame in Update. Each cycle rises from idleHeight toward
 * the target and returns, along quadratic Bezier arcs by default, or straight up and down in
 * verticalMode while sliding horizontally toward the target. SetupBezierCurve writes the shared
 * points p0, p1 and p2, which CalculateBezierPoint reads as tParam goes from 0 to 1, so it must
 * run before each arc state begins. UnityEvents announce each phase. A marker prefab is spawned at
 * the target when a rise ends and destroyed when the return starts.
 */
using UnityEngine;
using UnityEngine.Events;

public class CreatureAttackV2b : MonoBehaviour
{
    public GameObject targetMarkerPrefab;
    public bool verticalMode = false;
    public bool dolphinMode = true;
    public UnityEvent onIdle;
    public UnityEvent onEmerging;
    public UnityEvent onAttacking;
    public UnityEvent onDiving;
    public UnityEvent onCycleComplete;

    /// <summary>
    /// Tag searched by UpdateTarget; the nearest object carrying it becomes target.
    /// </summary>
    [SerializeField, Tag] private string targetTag = "untagged";
    /// <summary>
    /// Can be assigned in the Inspector, but it is replaced whenever UpdateTarget runs, including
    /// in Start, and set to null when no tagged object exists.
    /// </summary>
    [SerializeField]
    private Transform target;
    /// <summary>
    /// Units per second for the rise and the horizontal slides; for arcs it scales tParam against
    /// the straight p0-to-p2 distance, not the curve length.
    /// </summary>
    public float emergeSpeed = 5f;
    public float diveSpeed = 10f;
    public float attackHeight = 10f;
    /// <summary>
    /// Height of the resting position; the creature is snapped to it in Start, and every descent
    /// ends there.
    /// </summary>
    public float idleHeight = -5f;
    public float idleTime = 2f;
    public float airIdleTime = 2f;
    /// <summary>
    /// Number of rise-and-return passes before onCycleComplete fires and the count restarts.
    /// </summary>
    public int cycles = 3;

    private Rigidbody rb;
    private Vector3 initialPosition;
    private GameObject targetMarker;
    /// <summary>
    /// Counts completed returns; it is increased when Diving or Jumping ends, and reset in OnEnable
    /// and after a full set of cycles.
    /// </summary>
    private int currentCycle;
    /// <summary>
    /// Counts down every frame in every state, but only Idle and AirIdle compare it to zero.
    /// </summary>
    private float stateTimer;
    /// <summary>
    /// Lets each arc set the facing once, on its first frame, instead of turning every frame.
    /// </summary>
    private bool hasLookedAtTarget;
    /// <summary>
    /// Makes Idle and AirIdle search for a target once per entry; it is cleared whenever one of
    /// those states is entered.
    /// </summary>
    private bool targetUpdated;

    private float tParam;
    /// <summary>
    /// Start, control and end points of the current quadratic Bezier arc.
    /// </summary>
    private Vector3 p0, p1, p2;

    private enum State { Idle, Emerging, AirIdle, Attacking, Diving, Jumping }
    private State currentState = State.Idle;

    private void OnEnable()
    {
        currentCycle = 0;
    }

    private void Start()
    {
        rb = GetComponent<Rigidbody>();
        // The home point keeps the spawn x and z but uses idleHeight; every diving or jumping arc
        // ends here.
        initialPosition = new Vector3(transform.position.x, idleHeight, transform.position.z);
        transform.position = initialPosition;
        currentState = State.Idle;
        UpdateTarget(); // 初期ターゲットの更新
        stateTimer = idleTime;
    }

    private void Update()
    {
        stateTimer -= Time.deltaTime;

        switch (currentState)
        {
            case State.Idle:
                if (!targetUpdated)
                {
                    UpdateTarget();
                    targetUpdated = true;
                }
    
                if (stateTimer <= 0)
                {
                    if (currentCycle < cycles)
                    {
                        currentState = State.Emerging;
                        hasLookedAtTarget = false;
                        tParam = 0;
                        SetupBezierCurve();
                        onEmerging.Invoke();
                    }
                    else
                    {
                        // Example with cycles = 3 and idleTime = 2: after the third return the
                        // creature rests 2 seconds, reaches this branch, and rests 2 more before
                        // the next set begins, so each set ends with a 4 second pause.
                        onCycleComplete.Invoke();
                        currentCycle = 0;
                        stateTimer = idleTime;
                        onIdle.Invoke();
                        targetUpdated = false;
                    }
                }
                // In verticalMode the creature tracks the target horizontally while resting, so
                // the later straight rise starts under it.
                if (verticalMode && target != null)
                {
                    Vector3 horizontalTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, horizontalTarget, emergeSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(Vector3.up);
                }
                break;

            case State.Emerging:
                if (verticalMode)
                {
                    Vector3 verticalTarget = new Vector3(transform.position.x, attackHeight, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, verticalTarget, emergeSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(Vector3.up);
                }
                else
                {
                    // tParam reaches 1 after Distance(p0, p2) / emergeSpeed seconds; for example,
                    // ends 20 units apart at speed 5 give a 4 second arc. Because the curve is
                    // longer than that straight line, the actual movement is faster than
                    // emergeSpeed.
                    tParam += Time.deltaTime * emergeSpeed / Vector3.Distance(p0, p2);
              
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);
                    if (!hasLookedAtTarget && target != null)
                    {
                        Vector3 directionToTarget = (target.position - transform.position).normalized;
                        // Only the horizontal part of the direction is used, so the creature turns
                        // about the vertical axis without pitching.
                        transform.rotation = Quaternion.LookRotation(new Vector3(directionToTarget.x, 0, directionToTarget.z));
                        hasLookedAtTarget = true;
                    }
                }

                // Vertical climbs count as done within 0.1 units of attackHeight; arcs count as
                // done once tParam reaches 1.
                if (verticalMode ? transform.position.y >= attackHeight - 0.1f : tParam >= 1.0f)
                {
                    if (verticalMode)
                    {
                        currentState = State.AirIdle;
                        stateTimer = airIdleTime;
                        targetUpdated = false;
                    }
                    else
                    {
                        currentState = State.Attacking;
                    }
                    onAttacking.Invoke();
                    ShowTargetMarker();
                    // In dolphinMode the Attacking state is skipped: the marker just spawned is
                    // removed, and a second arc starts at once from the landing point back to the
                    // home point.
                    if (!verticalMode && dolphinMode)
                    {
                        currentState = State.Jumping;
                        hasLookedAtTarget = false;
                        tParam = 0;
                        SetupBezierCurve(true);
                        Destroy(targetMarker); // ジャンプ開始時にマーカーを消す
                        return;
                    }
                }
                break;

            case State.AirIdle:
                if (!targetUpdated)
                {
                    UpdateTarget();
                    targetUpdated = true;
                }

                if (stateTimer <= 0)
                {
                    // After hovering for airIdleTime, the straight descent begins.
                    currentState = State.Diving;
                    hasLookedAtTarget = false;
                    SetupBezierCurve(true);
                    onDiving.Invoke();
                    Destroy(targetMarker);
                }
                else if (target != null)
                {
                    // While hovering, the creature keeps its height and slides toward the target's
                    // x and z.
                    Vector3 horizontalTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, horizontalTarget, emergeSpeed * Time.deltaTime);
                }
                break;

            case State.Attacking:
                // Attacking lasts a single frame: it immediately starts the return arc from the
                // current point to the home point.
                currentState = State.Diving;
                hasLookedAtTarget = false;
                tParam = 0;
                SetupBezierCurve(true);
                onDiving.Invoke();
                Destroy(targetMarker); // 潜水開始時にマーカーを消す
                break;

            case State.Diving:
                if (verticalMode)
                {
                    Vector3 verticalTarget = new Vector3(transform.position.x, idleHeight, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, verticalTarget, diveSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(Vector3.down);
                }
                else
                {
                    tParam += Time.deltaTime * diveSpeed / Vector3.Distance(p0, p2);
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);
                    if (!hasLookedAtTarget && target != null)
                    {
                        Vector3 directionToTarget = (target.position - transform.position).normalized;
                        transform.rotation = Quaternion.LookRotation(new Vector3(directionToTarget.x, 0, directionToTarget.z));
                        hasLookedAtTarget = true;
                    }
                }

                // Reaching idleHeight, or the end of the arc, counts one completed cycle and
                // restarts the idle countdown.
                if (verticalMode ? transform.position.y <= idleHeight + 0.1f : tParam >= 1.0f)
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    currentCycle++;
                    onIdle.Invoke();
                    targetUpdated = false;
                }
                break;

            case State.Jumping:
                if (!hasLookedAtTarget && target != null)
                {
                    Vector3 directionToTarget = (target.position - transform.position).normalized;
                    transform.rotation = Quaternion.LookRotation(new Vector3(directionToTarget.x, 0, directionToTarget.z));
                    hasLookedAtTarget = true;
                }

                // The jump paces its return arc with emergeSpeed, not diveSpeed.
                tParam += Time.deltaTime * emergeSpeed / Vector3.Distance(p0, p2);
                transform.position = CalculateBezierPoint(tParam, p0, p1, p2);

                if (tParam >= 1.0f)
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    currentCycle++;
                    onIdle.Invoke();
                    targetUpdated = false;
                }
                break;
        }
    }

    private void ShowTargetMarker()
    {
        if (targetMarkerPrefab != null && target != null)
        {
            targetMarker = Instantiate(targetMarkerPrefab, target.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Picks the tagged object closest in straight-line distance; when distances are equal, the
    /// first one returned is kept. With no tagged objects, target becomes null and the null checks
    /// elsewhere skip turning, tracking and the marker.
    /// </summary>
    private void UpdateTarget()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        if (targets.Length > 0)
        {
            float minDistance = float.MaxValue;
            GameObject nearestTarget = null;

            foreach (GameObject t in targets)
            {
                float distance = Vector3.Distance(transform.position, t.transform.position);
                if (distance < minDistance)
                {
                    minDistance = distance;
                    nearestTarget = t;
                }
            }

            if (nearestTarget != null)
            {
                target = nearestTarget.transform;
            }
        }
        else
        {
            target = null;
            Debug.LogWarning("ターゲットが見つかりませんでした。タグを確認してください。");
        }
    }

    /// <summary>
    /// The control point sits at attackHeight, but a quadratic curve only reaches part of the way:
    /// with both ends at idleHeight -5 and attackHeight 10, the top at t = 0.5 is 0.25*-5 + 0.5*10
    /// + 0.25*-5 = 2.5.
    /// </summary>
    private void SetupBezierCurve(bool diving = false)
    {
        p0 = transform.position;
        if (diving)
        {
            p2 = initialPosition;
            p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2);
        }
        else
        {
            // Without a target, p1 and p2 keep their values from the previous arc.
            if (target != null)
            {
                p2 = new Vector3(target.position.x, idleHeight, target.position.z);
                p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2);
            }
        }
    }

    /// <summary>
    /// Quadratic Bezier: (1-t)^2 p0 + 2(1-t)t p1 + t^2 p2, which gives p0 at t = 0 and p2 at t = 1.
    /// </summary>
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        return (u * u * p0) + (2 * u * t * p1) + (tt * p2);
    }
}
