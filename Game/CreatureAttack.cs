/*
 * Runs a repeating surface attack: the object waits at a hidden depth, rises toward a tagged
 * target up to an attack height, marks the spot, then sinks back down under the target. Update
 * drives a four-state machine that shares one timer. Each finished rise and sink counts as one
 * cycle. Once the set number of cycles is done, the next expired wait fires onCycleComplete and
 * starts the count over. UnityEvents announce each state change so other components can react.
 */
using UnityEngine;
using UnityEngine.Events;

public class CreatureAttack : MonoBehaviour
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

    /// <summary>
    /// Replaced only when a search finds a tagged object, so a failed search keeps the previous
    /// target.
    /// </summary>
    [SerializeField] private Transform target;  // 攻撃対象（後で動的に探す）
    private Rigidbody rb;
    private Vector3 initialPosition;
    private GameObject targetMarker;

    private enum State { Idle, Emerging, Attacking, Diving }
    private State currentState;
    private int currentCycle;
    /// <summary>
    /// Decremented every frame in every state, but only read in Idle.
    /// </summary>
    private float stateTimer;
    private bool hasLookedAtTargetEmerging = false;  // 浮上時に一度だけ向くためのフラグ
    private bool hasLookedAtTargetDiving = false;    // 着地時に一度だけ向くためのフラグ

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
        // Snaps the object to idleHeight, keeping its scene x and z.
        transform.position = initialPosition;

        // 初期状態
        currentState = State.Idle;

        // 初期ターゲットを探す
        SearchForTarget();

        stateTimer = idleTime;
    }

    void Update()
    {
        stateTimer -= Time.deltaTime;

        switch (currentState)
        {
            case State.Idle:
                if (stateTimer <= 0f)
                {
                    // Trace with cycles 3: waits that expire at counts 0, 1 and 2 each start a
                    // rise. After the third dive the count is 3, so the next expiry fires
                    // onCycleComplete, resets to 0 and waits idleTime again. That gives two waits
                    // in a row before the next rise.
                    if (currentCycle < cycles)
                    {
                        // サイクルが残っている場合は浮上
                        SearchForTarget();
                        currentState = State.Emerging;
                        hasLookedAtTargetEmerging = false;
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
                // ターゲットのY座標を無視し、浮上高さに移動
                Vector3 targetPosition = new Vector3(target.position.x, attackHeight, target.position.z);
                // MoveTowards follows a straight line to the point above the target, so height and
                // horizontal position are reached together. Rising 15 units straight up, from -5
                // to 10 at emergeSpeed 5, takes 3 s.
                transform.position = Vector3.MoveTowards(transform.position, targetPosition, emergeSpeed * Time.deltaTime);

                // 浮上時に一度だけ向く処理
                if (!hasLookedAtTargetEmerging)
                {
                    Vector3 direction = (target.position - transform.position).normalized;
                    // Only the horizontal part of the direction is used, so the object stays
                    // upright. The facing is set on the first frame of the rise and not updated
                    // afterwards.
                    transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
                    hasLookedAtTargetEmerging = true;  // 一度だけ向いたことを記録
                }

                // Arrival is judged on height alone, within 0.1 units of attackHeight.
                if (transform.position.y >= attackHeight - 0.1f)
                {
                    currentState = State.Attacking;
                    onAttacking.Invoke();
                    ShowTargetMarker();
                }
                break;

            case State.Attacking:
                // Attacking lasts one Update. The marker shown on arrival is destroyed on the next
                // frame, and the dive begins after a fresh target search.
                currentState = State.Diving;
                hasLookedAtTargetDiving = false;
                SearchForTarget();
                onDiving.Invoke();
                Destroy(targetMarker);
                break;

            case State.Diving:
                // ターゲットのY座標を無視し、潜水高さに移動
                Vector3 divePosition = new Vector3(target.position.x, idleHeight, target.position.z);
                transform.position = Vector3.MoveTowards(transform.position, divePosition, diveSpeed * Time.deltaTime);

                // 着地時に一度だけ向く処理
                if (!hasLookedAtTargetDiving)
                {
                    Vector3 direction = (target.position - transform.position).normalized;
                    transform.rotation = Quaternion.LookRotation(new Vector3(direction.x, 0, direction.z));
                    hasLookedAtTargetDiving = true;  // 一度だけ向いたことを記録
                }

                if (transform.position.y <= idleHeight + 0.1f)
                {
                    currentState = State.Idle;
                    stateTimer = idleTime;
                    // A cycle counts only when a dive completes.
                    currentCycle++;
                    onIdle.Invoke();
                }
                break;
        }
    }

    private void ShowTargetMarker()
    {
        // Without a prefab, no marker is made.
        if (targetMarkerPrefab != null)
        {
            targetMarker = Instantiate(targetMarkerPrefab, target.position, Quaternion.identity);
        }
    }

    // ターゲットを探すメソッド
    private void SearchForTarget()
    {
        // Takes whichever tagged object FindGameObjectWithTag returns, not the nearest one.
        GameObject targetObject = GameObject.FindGameObjectWithTag(targetTag); // タグ名に基づいてターゲットを探す
        if (targetObject != null)
        {
            target = targetObject.transform; // 見つかったオブジェクトをターゲットに設定
        }
        else
        {
            Debug.LogWarning("ターゲットが見つかりませんでした。タグを確認してください。");
        }
    }
}
