/*
 * Moves a creature through a wait, rise, top and dive loop in which no state writes
 * transform.rotation directly: each state sets targetRotation, and the end of Update slerps toward
 * it. Yaw comes from GetYRotationFromPosition, which looks slightly ahead on whichever p0, p1, p2
 * curve was built last. Pitch follows tParam on curves; in vertical mode it is a fixed 45 degrees
 * up while waiting and rising, level in AirIdle, and 45 down while diving. In vertical mode
 * AirIdle neither moves nor refreshes the target; it only waits for the timer.
 * continueDirectionOnDive makes curved dives keep the yaw stored in diveRotation at the top.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Like the other creatures, but rotation eases toward a target rotation each frame, with pitch
/// leaning up while rising and down while diving.
/// </summary>
public class CreatureAttackV4 : MonoBehaviour
{
    public GameObject targetMarkerPrefab;
    public bool verticalMode = false;
    public bool dolphinMode = true;
    /// <summary>
    /// Only affects curved dives; the vertical dive always takes its yaw from
    /// GetYRotationFromPosition.
    /// </summary>
    public bool continueDirectionOnDive = false;

    public UnityEvent onIdle;
    public UnityEvent onEmerging;
    public UnityEvent onAttacking;
    public UnityEvent onDiving;
    public UnityEvent onCycleComplete;

    [SerializeField, Tag] private string targetTag = "Player";
    [SerializeField]
    private Transform target;
    public float emergeSpeed = 5f;
    public float diveSpeed = 10f;
    public float attackHeight = 10f;
    public float idleHeight = -5f;
    public float idleTime = 2f;
    public float airIdleTime = 2f;
    public int cycles = 3;
    /// <summary>
    /// Slerp rate: at 60 frames per second a value of 5 closes about 8% of the remaining angle each
    /// frame, and since Slerp clamps its factor at 1, a value of 60 or more snaps at that frame
    /// rate.
    /// </summary>
    [SerializeField]
    private float rotationSpeed = 5f;
    private Rigidbody rb;
    private Vector3 initialPosition;
    private GameObject targetMarker;
    private int currentCycle;
    private float stateTimer;
    private bool hasLookedAtTarget;
    private bool targetUpdated;

    private float tParam;
    private Vector3 p0, p1, p2;
    /// <summary>
    /// Set by the states that steer and read by the Slerp every frame; curve-mode Idle and
    /// Attacking leave it unchanged, so the creature keeps turning toward the last value.
    /// </summary>
    private Quaternion targetRotation;
    /// <summary>
    /// Holds the targetRotation from the top of a curved rise; only its yaw is used, and it is read
    /// only with continueDirectionOnDive.
    /// </summary>
    private Quaternion diveRotation;

    private enum State { Idle, Emerging, AirIdle, Attacking, Diving }
    private State currentState = State.Idle;

    private void OnEnable()
    {
        currentCycle = 0;
    }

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

                // Each finished dive adds one to currentCycle; once cycles is reached, an expiry
                // fires onCycleComplete instead of rising and waits idleTime again.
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
                if (verticalMode && target != null)
                {
                    Vector3 horizontalTarget = new Vector3(target.position.x, transform.position.y, target.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, horizontalTarget, emergeSpeed * Time.deltaTime);
                    // While waiting in vertical mode the creature already pitches 45 degrees up,
                    // ready for the rise.
                    targetRotation = Quaternion.Euler(-45f, GetYRotationFromPosition(), 0f);
                }
                break;

            case State.Emerging:
                if (verticalMode)
                {
                    Vector3 verticalTarget = new Vector3(transform.position.x, attackHeight, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, verticalTarget, emergeSpeed * Time.deltaTime);
                    // tParam stays 0 during a vertical rise, so the yaw points a tenth of the way
                    // from the rise's start toward where the target stood when Idle built the
                    // curve.
                    targetRotation = Quaternion.Euler(-45f, GetYRotationFromPosition(), 0f);
                }
                else
                {
                    tParam += Time.deltaTime * emergeSpeed / Vector3.Distance(p0, p2);
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);

                    // Pitch goes from -45 at the start of the rise to 0 at its top; e.g. tParam
                    // 0.5 gives -22.5.
                    float lerpValue = Mathf.Lerp(-45f, 0f, tParam);
                    targetRotation = Quaternion.Euler(lerpValue, GetYRotationFromPosition(), 0f);
                }

                if (verticalMode ? transform.position.y >= attackHeight - 0.1f : tParam >= 1.0f)
                {
                    // targetUpdated is left set here, and AirIdle never calls UpdateTarget, so the
                    // marker uses the target chosen in Idle.
                    currentState = verticalMode ? State.AirIdle : State.Attacking;
                    stateTimer = airIdleTime;
                    onAttacking.Invoke();
                    // In vertical mode the marker lasts through the whole AirIdle hover and is
                    // destroyed when the dive starts.
                    ShowTargetMarker();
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
                            // With continueDirectionOnDive the heading held at the top is kept for
                            // the whole dive instead of following the curve.
                            diveRotation = continueDirectionOnDive ? targetRotation : Quaternion.identity; // 潜水経路のY軸回転を保存
                        }
                    }
                }
                break;

            case State.AirIdle:
                // No timer reset happens in AirIdle, so the airIdleTime set on arrival sets how
                // long it hovers.
                targetRotation = Quaternion.Euler(0f, GetYRotationFromPosition(), 0f); // 水平方向を向く
                if (stateTimer <= 0)
                {
                    currentState = State.Diving;
                    hasLookedAtTarget = false;
                    SetupBezierCurve(true);
                    onDiving.Invoke();
                    Destroy(targetMarker);
                }
                break;

            case State.Attacking:
                currentState = State.Diving;
                hasLookedAtTarget = false;
                tParam = 0;
                SetupBezierCurve(true);
                onDiving.Invoke();
                Destroy(targetMarker); // 潜水開始時にマーカーを消す
                // Does the same heading capture as the dolphinMode branch, one frame later;
                // Attacking does not touch targetRotation, so the stored value is still the one
                // from the top.
                diveRotation = continueDirectionOnDive ? targetRotation : Quaternion.identity; // 潜水経路のY軸回転を保存
                break;

            case State.Diving:
                if (verticalMode)
                {
                    Vector3 verticalTarget = new Vector3(transform.position.x, idleHeight, transform.position.z);
                    transform.position = Vector3.MoveTowards(transform.position, verticalTarget, diveSpeed * Time.deltaTime);
                    targetRotation = Quaternion.Euler(45f, GetYRotationFromPosition(), 0f);
                }
                else
                {
                    tParam += Time.deltaTime * diveSpeed / Vector3.Distance(p0, p2);
                    transform.position = CalculateBezierPoint(tParam, p0, p1, p2);

                    // Pitch goes from 0 to 45 down over the dive; at tParam 0.5 it is 22.5.
                    float lerpValue = Mathf.Lerp(0f, 45f, tParam);
                    // With continueDirectionOnDive only the stored yaw is kept and pitch still
                    // follows tParam; otherwise the yaw tracks the point ahead on the dive curve,
                    // which runs straight toward initialPosition in x and z.
                    targetRotation = continueDirectionOnDive ? Quaternion.Euler(lerpValue, diveRotation.eulerAngles.y, 0f) : Quaternion.Euler(lerpValue, GetYRotationFromPosition(), 0f);
                }

                if (verticalMode ? transform.position.y <= idleHeight + 0.1f : tParam >= 1.0f)
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    currentCycle++;
                    onIdle.Invoke();
                    targetUpdated = false;
                }
                break;
        }

        // Rotation is eased for every state, so a snap in targetRotation turns gradually at
        // rotationSpeed.
        transform.rotation = Quaternion.Slerp(transform.rotation, targetRotation, Time.deltaTime * rotationSpeed);
    }

    /// <summary>
    /// Heading toward a point 0.1 further along the curve, clamped at t 1; at the curve end, where
    /// that point equals the position, the direction is zero.
    /// </summary>
    private float GetYRotationFromPosition()
    {
        // Because p1 lies midway between p0 and p2 in x and z, the curve point at t sits at p0 + t
        // × (p2 − p0) horizontally, so the look-ahead point is a tenth of the chord further toward
        // p2 in the flat plane.
        Vector3 nextPosition = CalculateBezierPoint(Mathf.Min(tParam + 0.1f, 1f), p0, p1, p2);
        Vector3 directionToNextPoint = (nextPosition - transform.position).normalized;
        Quaternion lookRotation = Quaternion.LookRotation(new Vector3(directionToNextPoint.x, 0, directionToNextPoint.z));
        return lookRotation.eulerAngles.y;
    }

    private void ShowTargetMarker()
    {
        if (targetMarkerPrefab != null && target != null)
        {
            targetMarker = Instantiate(targetMarkerPrefab, target.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Picks the nearest object tagged targetTag by straight-line distance, with ties going to the
    /// earlier array entry; with none found, target becomes null and a warning is logged.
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
    /// Every curve starts at the current position, and p1 and the rising p2 sit at attackHeight, so
    /// a rise levels off at the top and a dive leaves it level. A rising call with no target moves
    /// only p0 and keeps the previous p1 and p2, which are Vector3.zero before any curve has been
    /// built.
    /// </summary>
    private void SetupBezierCurve(bool diving = false)
    {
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
    /// Quadratic Bezier weighting p0, p1 and p2 by (1 − t)², 2t(1 − t) and t²; for example, t 0.75
    /// gives 0.0625, 0.375 and 0.5625.
    /// </summary>
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        float u = 1 - t;
        float tt = t * t;
        return (u * u * p0) + (2 * u * t * p1) + (tt * p2);
    }
}
