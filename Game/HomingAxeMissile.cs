/*
 * Flies forward along an arc under its own gravity while spinning, then ignites when it nears the
 * ground. Two seconds later it slides horizontally toward a randomly chosen tagged object with
 * growing speed. Update runs the throw phase until Ignite fires. Ignite resets the shared timer
 * and schedules SetTargetAndMove, which sets the homingDirection that the ignited branch of Update
 * follows. Rigidbody gravity is off, so all motion goes through MovePosition.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HomingAxeMissile : MonoBehaviour
{
    [Header("投擲設定")]
    public float initialSpeed = 10f;         // 投擲時の初期速度
    public float rotationSpeed = 720f;       // 回転速度（度/秒）
    public float gravity = -9.81f;           // 初期下降時の重力
    public LayerMask groundLayer;           // 着火判定用の地面レイヤー
    public float groundCheckDistance = 1f;   // 着火判定距離
    public float ignoreGroundTime = 0.5f;    // 投げた後、一定時間は着火させない

    [Header("ターゲット設定")]
    public string targetTag = "Player";
    public int maxTargets = 3;               // 自分のターゲット上限
    public float homingSpeed = 5f;           // 追尾時の初速（ゆっくり）
    public float acceleration = 2f;          // 毎秒加速量

    [Header("イベント")]
    public UnityEvent onIgnite;              // 着火時のイベント

    private Rigidbody rb;
    private bool isIgnited = false;
    private bool isGroundCheckEnabled = false;
    private float timer = 0f;
    private Transform target;
    private Vector3 homingDirection;
    private float currentSpeed;
    private Vector3 initialVelocity;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
        rb.useGravity = false;
        currentSpeed = initialSpeed;
        // Captured once, so the spin never changes the throw direction.
        initialVelocity = transform.forward * initialSpeed;
    }

    void Update()
    {
        timer += Time.deltaTime;

        if (!isIgnited)
        {
            if (timer >= ignoreGroundTime)
            {
                isGroundCheckEnabled = true;
            }

            // ローカルX軸周りに回転
            transform.Rotate(Vector3.right * rotationSpeed * Time.deltaTime, Space.Self);

            // 初期投擲方向への進行（重力を加算）
            Vector3 velocity = initialVelocity + Vector3.up * gravity * timer;
            rb.MovePosition(transform.position + velocity * Time.deltaTime);

            // The ground check waits ignoreGroundTime seconds, so a throw that starts near the
            // ground does not ignite at once.
            if (isGroundCheckEnabled && Physics.Raycast(transform.position, Vector3.down, groundCheckDistance, groundLayer))
            {
                Ignite();
            }
        }
        else
        {
            // Until then the axe holds still; homingDirection is still zero before
            // SetTargetAndMove runs in any case.
            if (timer < ignoreGroundTime + 2f)
            {
                return;
            }

            // Speed starts at homingSpeed and rises by acceleration each second: with the defaults
            // it is 5, 7 and 9 units/s at 0, 1 and 2 s.
            currentSpeed += acceleration * Time.deltaTime;
            Vector3 move = homingDirection.normalized * currentSpeed * Time.deltaTime;
            rb.MovePosition(transform.position + move);
        }
    }

    void Ignite()
    {
        isIgnited = true;
        // Setting timer to ignoreGroundTime makes the check in Update measure exactly 2 s after
        // ignition, matching the Invoke delay.
        timer = ignoreGroundTime;
        onIgnite?.Invoke();

        // 全方向への回転を停止
        rotationSpeed = 0f;

        Invoke("SetTargetAndMove", 2f);
    }

    void SetTargetAndMove()
    {
        GameObject[] players = GameObject.FindGameObjectsWithTag(targetTag);
        List<GameObject> possibleTargets = new List<GameObject>();

        // Only the first maxTargets objects, in the order FindGameObjectsWithTag returns them, are
        // candidates; if none are found the direction stays zero and the axe stays put.
        for (int i = 0; i < players.Length && i < maxTargets; i++)
        {
            possibleTargets.Add(players[i]);
        }

        if (possibleTargets.Count > 0)
        {
            target = possibleTargets[Random.Range(0, possibleTargets.Count)].transform;
            Vector3 dir = target.position - transform.position;
            dir.y = 0; // 水平方向に補正
            homingDirection = dir.normalized;
            currentSpeed = homingSpeed; // 追尾はhomingSpeedから加速

            // 出現時に水平方向に向かせる
            transform.rotation = Quaternion.LookRotation(homingDirection, Vector3.up);
        }
    }
}
