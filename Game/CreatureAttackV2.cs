/*
 * Runs a repeating leap attack along quadratic Bezier arcs: from a hidden depth the object arcs to
 * a point under a tagged target, then arcs back to where it started. Update drives a four-state
 * machine. SetupBezierCurve sets up each arc once in p0, p1 and p2, and the arc is then walked by
 * raising tParam from 0 to 1 through CalculateBezierPoint. With dolphinMode on, the return arc
 * starts in the same frame the outbound arc ends, skipping the Attacking frame. Completed return
 * arcs count as cycles. After the set number, the next expired wait fires onCycleComplete and
 * restarts the count.
 */
using UnityEngine;
using UnityEngine.Events;

public class CreatureAttackV2 : MonoBehaviour
{
    [SerializeField]
    [Tag]
    private string targetTag = "untagged"; // ターゲットタグを外部から変更可能
    public GameObject targetMarkerPrefab;
    public float emergeSpeed = 5f;  // 浮上速度
    public float diveSpeed = 10f;   // 潜水速度
    public float attackHeight = 10f; // 攻撃時の高さ（Y軸の位置）
    public float idleHeight = -5f;   // 待機状態の高さ（Y軸の位置）
    public float idleTime = 2f;     // 待機時間
    public int cycles = 3;          // 攻撃ループの回数
    public bool dolphinMode = true;      // ドルフィンモード有効化

    [SerializeField] private Transform target;  // 攻撃対象（後で動的に探す）
    private Rigidbody rb;
    private Vector3 initialPosition;
    private GameObject targetMarker;

    private enum State { Idle, Emerging, Attacking, Diving }
    private State currentState;
    private int currentCycle;
    private float stateTimer;
    /// <summary>
    /// Both arcs share this flag and each clears it at its start, so facing is set once per arc.
    /// </summary>
    private bool hasLookedAtTarget = false;  // 浮上時に一度だけ向くためのフラグ

    // 二次ベジェの制御点
    private float tParam = 0f;
    private Vector3 p0, p1, p2; // p0: 開始点, p1: 制御点, p2: 終了点

    // UnityEventの定義
    public UnityEvent onIdle;
    public UnityEvent onEmerging;
    public UnityEvent onAttacking;
    public UnityEvent onDiving;
    public UnityEvent onCycleComplete; // サイクル完了時のイベント

    void OnEnable()
    {
        // OnEnable が呼ばれたときにサイクル数をリセット
        currentCycle = 0;
    }

    void Start()
    {
        rb = GetComponent<Rigidbody>();

        // 初期位置を設定（idleHeightの位置）
        initialPosition = new Vector3(transform.position.x, idleHeight, transform.position.z);
        // This depth, with the scene x and z, becomes initialPosition, the end point of every
        // return arc.
        transform.position = initialPosition;

        // 初期状態
        currentState = State.Idle;

        // 初期ターゲットを探す
        SearchForTarget();

        stateTimer = idleTime;
    }

    void Update()
    {
        // Counts down in all states, but only Idle reads it.
        stateTimer -= Time.deltaTime;

        switch (currentState)
        {
            case State.Idle:
                if (stateTimer <= 0f)
                {
                    if (currentCycle < cycles)
                    {
                        // サイクルが残っている場合は浮上
                        SearchForTarget();
                        currentState = State.Emerging;
                        hasLookedAtTarget = false;
                        tParam = 0f;
                        SetupBezierCurve(); // ベジェ曲線の設定
                        SearchForTarget();
                        onEmerging.Invoke();
                    }
                    else
                    {
                        // 所定のサイクル数を完了した場合、待機ステートに移行してイベントを発行
                        onCycleComplete.Invoke();
                        currentCycle = 0;
                        stateTimer = idleTime;
                        onIdle.Invoke();
                    }
                }
                break;

            case State.Emerging:
                // ベジェ曲線で浮上
                tParam += Time.deltaTime * emergeSpeed / Vector3.Distance(p0, p2);
                transform.position = CalculateBezierPoint(tParam, p0, p1, p2);

                // 浮上時に一度だけ向く処理
                if (!hasLookedAtTarget)
                {
                    Vector3 direction = (target.position - transform.position).normalized;
                    transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
                    hasLookedAtTarget = true;  // 一度だけ向いたことを記録
                }

                // tParam is not clamped, so the last position comes from a value just past 1.
                if (tParam >= 1f) // ベジェ曲線の終了点に到達
                {
                    currentState = State.Attacking;
                    onAttacking.Invoke();
                    ShowTargetMarker();

                    // In this mode the marker is created and destroyed in the same frame. The
                    // return arc uses the target found before the rise.
                    if (dolphinMode)
                    {
                        // dolphinMode時の処理：浮上から潜水へ移行
                        currentState = State.Diving;
                        hasLookedAtTarget = false;
                        tParam = 0f;
                        SetupBezierCurve(diving: true); // 潜水用ベジェ曲線設定
                        onDiving.Invoke();
                        Destroy(targetMarker);
                    }
                }
                break;

            // Reached only with dolphinMode off. It lasts one Update, then sets up the return arc
            // from the current position.
            case State.Attacking:
                currentState = State.Diving;
                hasLookedAtTarget = false;
                tParam = 0f;
                SetupBezierCurve(diving: true); // 潜水用ベジェ曲線設定
                SearchForTarget();
                onDiving.Invoke();
                Destroy(targetMarker);
                break;

            case State.Diving:
                // ベジェ曲線で潜水
                tParam += Time.deltaTime * diveSpeed / Vector3.Distance(p0, p2);
                transform.position = CalculateBezierPoint(tParam, p0, p1, p2);

                // 潜水時に一度だけ向く処理
                if (!hasLookedAtTarget)
                {
                    Vector3 direction = (target.position - transform.position).normalized;
                    transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
                    hasLookedAtTarget = true;  // 一度だけ向いたことを記録
                }

                if (tParam >= 1f) // ベジェ曲線の終了点に到達
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    // A cycle counts only when the return arc completes.
                    currentCycle++;
                    onIdle.Invoke();
                }
                break;
        }
    }

    private void ShowTargetMarker()
    {
        if (targetMarkerPrefab != null)
        {
            targetMarker = Instantiate(targetMarkerPrefab, target.position, Quaternion.identity);
        }
    }

    // ターゲットを探すメソッド
    private void SearchForTarget()
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag(targetTag);
        if (targetObject != null)
        {
            target = targetObject.transform;
        }
        else
        {
            Debug.LogWarning("ターゲットが見つかりませんでした。タグを確認してください。");
        }
    }

    // 二次ベジェ曲線の設定
    private void SetupBezierCurve(bool diving = false)
    {
        p0 = transform.position; // 開始点

        if (diving)
        {
            // The return arc ends at the start position saved in Start, wherever the leap went.
            p2 = initialPosition; // 潜水の終了点
            p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2); // 制御点
        }
        else
        {
            // 通常の浮上の処理
            p2 = new Vector3(target.position.x, idleHeight, target.position.z); // 終了点の高さを待機高さに設定
            // A quadratic curve peaks below its control point. With both ends at -5 and
            // attackHeight 10, the height at t = 0.5 is (-5 + 2*10 - 5) / 4 = 2.5.
            p1 = new Vector3((p0.x + p2.x) / 2, attackHeight, (p0.z + p2.z) / 2); // 制御点
        }
    }

    // 二次ベジェ曲線の計算
    private Vector3 CalculateBezierPoint(float t, Vector3 p0, Vector3 p1, Vector3 p2)
    {
        // Blends the points as (1-t)^2 p0 + 2(1-t)t p1 + t^2 p2. It gives p0 at t = 0, p2 at t =
        // 1, and 0.25 p0 + 0.5 p1 + 0.25 p2 at t = 0.5.
        float u = 1 - t;
        float tt = t * t;
        return u * u * p0 + 2 * u * t * p1 + tt * p2;
    }
}
