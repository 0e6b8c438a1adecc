/*
 * Runs a creature through a repeating loop of waiting below ground at idleHeight, rising to
 * attackHeight and coming back down, as a switch on currentState inside Update. In curve mode
 * SetupBezierCurve fills p0, p1 and p2 when a rise or dive begins, and the Emerging and Diving
 * cases push tParam along them through CalculateBezierPoint. In vertical mode the creature moves
 * straight up and down with MoveTowards, and hovers in AirIdle while following the target.
 * UpdateTarget runs once per visit to Idle or AirIdle, gated by targetUpdated, and Start fixes
 * initialPosition, where every curved dive ends.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Same cycle as the other creature, but rising curves end at attackHeight above the target and
/// then dive home.
/// </summary>
public class CreatureAttackV3 : MonoBehaviour
{
    public GameObject targetMarkerPrefab;
    /// <summary>
    /// Read every frame, so changing it mid-loop switches which branch the current state runs; only
    /// vertical mode reaches AirIdle.
    /// </summary>
    public bool verticalMode = false;
    /// <summary>
    /// Only matters in curve mode: when set, the dive begins in the frame the rise ends; when
    /// clear, the creature holds one frame in Attacking first.
    /// </summary>
    public bool dolphinMode = true;
    public UnityEvent onIdle;
    public UnityEvent onEmerging;
    public UnityEvent onAttacking;
    public UnityEvent onDiving;
    public UnityEvent onCycleComplete;

    [SerializeField, Tag] private string targetTag = "Player";
    /// <summary>
    /// Serialized, but Start and each Idle or AirIdle visit overwrite it with the nearest tagged
    /// object or null.
    /// </summary>
    [SerializeField]
    private Transform target;
    /// <summary>
    /// Units per second for straight MoveTowards moves and for following the target; in curve mode
    /// it is divided by the straight chord, and the arc is at least that long, so the arc is
    /// covered faster than this.
    /// </summary>
    public float emergeSpeed = 5f;
    public float diveSpeed = 10f;
    public float attackHeight = 10f;
    public float idleHeight = -5f;
    public float idleTime = 2f;
    public float airIdleTime = 2f;
    /// <summary>
    /// Rises per round: with 3 the creature rises and dives three times, then at the fourth Idle
    /// expiry onCycleComplete fires and the count restarts, so two idle waits run back to back.
    /// Zero or less never rises and fires onCycleComplete every idleTime.
    /// </summary>
    public int cycles = 3;

    private Rigidbody rb;
    private Vector3 initialPosition;
    private GameObject targetMarker;
    private int currentCycle;
    /// <summary>
    /// Counts down every frame in every state, but only Idle and AirIdle compare it with zero;
    /// leaving Idle for Emerging does not reset it.
    /// </summary>
    private float stateTimer;
    private bool hasLookedAtTarget;
    /// <summary>
    /// Cleared whenever Idle or AirIdle is entered, so UpdateTarget runs once on that state's first
    /// frame.
    /// </summary>
    private bool targetUpdated;

    private float tParam;
    private Vector3 p0, p1, p2;

    private enum State { Idle, Emerging, AirIdle, Attacking, Diving }
    private State currentState = State.Idle;

    private void OnEnable()
    {
        currentCycle = 0;
    }

    /// <summary>
    /// Snaps the creature to idleHeight at its scene x and z and keeps that point as
    /// initialPosition; UpdateTarget runs here and again on Idle's first frame.
    /// </summary>
    private void Start()
    {
        rb = GetComponent<Rigidbody>();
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
                        onCycleComplete.Invoke();
                        currentCycle = 0;
                        stateTimer = idleTime;
                        onIdle.Invoke();
                        targetUpdated = false;
                    }
                }
                // The drift still runs on the frame Idle hands over to Emerging, so a vertical
                // rise starts wherever the drift has reached under the target.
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
                    // Progress per frame is emergeSpeed divided by the chord, so a 10 unit chord
                    // at speed 5 finishes in 2 seconds.
                    tParam += Time.deltaTime * emergeSpeed / Vector3.Distance(p0, p2);
             
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);
                    if (!hasLookedAtTarget && target != null)
                    {
                        Vector3 directionToTarget = (target.position - transform.position).normalized;
                        transform.rotation = Quaternion.LookRotation(new Vector3(directionToTarget.x, 0, directionToTarget.z));
                        hasLookedAtTarget = true;
                    }
                }

                // Vertical mode stops 0.1 below attackHeight so MoveTowards overshoot is not
                // needed to leave the state.
                if (verticalMode? transform.position.y >= attackHeight - 0.1f : tParam >= 1.0f)
                {
                    currentState = verticalMode ? State.AirIdle : State.Attacking;
                    // The timer is set for both outcomes but only AirIdle reads it before the next
                    // reset.
                    stateTimer = airIdleTime;
                    targetUpdated = false;
                    onAttacking.Invoke();
                    // The marker appears at the target's current position; in vertical mode it
                    // stays through AirIdle and is destroyed when the dive begins.
                    ShowTargetMarker();
                    // With dolphinMode the dive starts in the same frame, so Attacking and its
                    // marker last no longer than this frame.
                    if (!verticalMode)
                    {
                        if (dolphinMode || verticalMode)
                        {
                            currentState = State.Diving;
                            hasLookedAtTarget = false;
                            tParam = 0;
                            SetupBezierCurve(true);
                            onDiving.Invoke();
                            Destroy(targetMarker); // 潜水開始時にマーカーを消す
                            // Return stops this frame after the dive curve was built.
                            return;
                        }
                    }
                    
                }
                break;

            // Reached only from a vertical rise; the creature follows the target's x and z at
            // emergeSpeed, facing down, until airIdleTime runs out.
            case State.AirIdle:
                if (!targetUpdated)
                {
                    UpdateTarget();
                    targetUpdated = true;
                }

                if (stateTimer <= 0)
                {
                    // tParam is kept here; in vertical mode Diving moves straight down and ignores
                    // the curve.
                    currentState = State.Diving;
                    hasLookedAtTarget = false;
                    SetupBezierCurve(true);
                    onDiving.Invoke();
                    Destroy(targetMarker);
                }
                else if (target != null)
                {
                    Vector3 horizontalTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, horizontalTarget, emergeSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(Vector3.down);
                }
                break;

            // Reached only in curve mode without dolphinMode; it does the dolphinMode dive start
            // one frame later, so the creature holds still at the top for that frame.
            case State.Attacking:
                currentState = State.Diving;
                hasLookedAtTarget = false;
                tParam = 0;
                SetupBezierCurve(true);
                onDiving.Invoke();
                Destroy(targetMarker); // 潜水開始時にマーカーを消す
                break;

            // The dive curve starts at attackHeight and its control point sits there too, so the
            // descent leaves the top level and steepens toward initialPosition.
            case State.Diving:
                // A vertical dive drops at the current x and z rather than returning to
                // initialPosition, so the resting spot moves with the target.
                if (verticalMode)
                {
                    Vector3 verticalTarget = new Vector3(transform.position.x, idleHeight, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, verticalTarget, diveSpeed * Time.deltaTime);
                    transform.rotation = Quaternion.LookRotation(Vector3.down);
                }
                else
                {
                    // Dive speed uses the chord from the top back to initialPosition.
                    tParam += Time.deltaTime * diveSpeed / Vector3.Distance(p0, p2);
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);
                    if (!hasLookedAtTarget && target != null)
                    {
                        Vector3 directionToTarget = (target.position - transform.position).normalized;
                        transform.rotation = Quaternion.LookRotation(new Vector3(directionToTarget.x, 0, directionToTarget.z));
                        hasLookedAtTarget = true;
                    }
                }

                if (verticalMode ? transform.position.y <= idleHeight + 0.1f : tParam >= 1.0f)
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    // A cycle counts only when the creature is back at idle depth.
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
    /// Chooses the nearest object tagged targetTag and clears target when none exist.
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
    /// Diving returns to initialPosition with the control point midway at attackHeight; rising ends
    /// at attackHeight over the target, and keeps the old end points when there is no target.
    /// </summary>
    private void SetupBezierCurve(bool diving = false)
    {
        // Every curve starts where the creature is now. For example, rising from (0, -5, 0) toward
        // a target at x 20, z 0 with the default heights gives p2 (20, 10, 0) and p1 (10, 10, 0),
        // so the height climbs fast and levels off at the top. Before any curve has been built, a
        // rise with no target keeps p1 and p2 at Vector3.zero.
        p0 = transform.position;
        if (diving)
        {
            p2 = initialPosition;
            p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2);
        }
        else if (target != null)
        {
            p2 = new Vector3(target.position.x, attackHeight, target.position.z);
            p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2);
        }
    }

    /// <summary>
    /// Quadratic Bezier; for example, t 0.25 weights p0, p1 and p2 by 0.5625, 0.375 and 0.0625,
    /// which on the rise above gives y = 0.5625 × -5 + 0.4375 × 10 ≈ 1.56.
    /// </summary>
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        return (u * u * p0) + (2 * u * t * p1) + (tt * p2);
    }
}
