/*
 * Moves an object in hops from one tagged target to the nearest next one, pausing after each hop
 * and raising a UnityEvent every few hops. Update begins a hop only when there is a target and
 * isMoving is clear. The flag stays set through the DOTween move and the wait coroutine after it,
 * which clears it and searches again. By default hops follow the target's height. With no tagged
 * objects, one empty object set at a random nearby point acts as the target.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.Events; // UnityEventをインポート

public class ChainLightningAttackV2 : MonoBehaviour
{
    [SerializeField]
    [Tag]
    private string targetTag = "Enemy"; // ターゲットタグを外部から変更可能
    public float moveSpeed = 5f; // 移動速度
    public float attackRange = 2f; // 攻撃範囲
    public float attackDelay = 0.5f; // 攻撃の間隔
    public int movesBeforeEvent = 3; // イベント発生までの移動回数
    public Ease moveEase = Ease.Linear; // 移動時のイーズ
    public float overshootDistance = 1f; // 攻撃後の加速距離
    public float randomRange = 10f; // ランダムな移動範囲
    public UnityEvent onMoveEvent; // 指定回数の移動後に発生するイベント
    public bool moveInXZPlane = false; // XZ平面のみで移動するかどうか

    private Transform currentTarget;
    private Transform randomTarget;
    private int moveCount = 0; // 移動回数をカウント
    private bool isMoving = false; // 移動中フラグ

    void Start()
    {
        FindNextTarget();
    }

    void Update()
    {
        if (currentTarget != null && !isMoving)
        {
            MoveTowardsTarget();
        }
    }

    private void MoveTowardsTarget()
    {
        isMoving = true;

        Vector3 moveTarget;
        if (currentTarget != null)
        {
            Vector3 directionToTarget = (currentTarget.position - transform.position).normalized;
            // The end point lies overshootDistance beyond the target on the line from here. A
            // target 6 units away with overshoot 1 makes a 7 unit move, which takes 7 / 5 = 1.4 s
            // at moveSpeed 5.
            moveTarget = currentTarget.position + directionToTarget * overshootDistance;

            // Off by default, so the object climbs or drops to follow targets at other heights.
            // When on, the final distance to such a target exceeds overshootDistance.
            if (moveInXZPlane)
            {
                moveTarget.y = transform.position.y; // XZ平面で移動
            }
        }
        else
        {
            moveTarget = GetRandomPosition();
        }

        // 移動時間を計算
        float moveTime = Vector3.Distance(transform.position, moveTarget) / moveSpeed;

        // 回転処理を先に行う（急激な回転防止）
        transform.DOLookAt(moveTarget, 0.1f, AxisConstraint.None); // 短い時間で回転

        // 移動処理
        transform.DOMove(moveTarget, moveTime)
            .SetEase(moveEase)
            .OnComplete(() =>
            {
                // The range check runs from where the move ended: an unmoved target ends
                // overshootDistance away and is hit when that is within attackRange. Either branch
                // waits, counts the hop and searches again.
                if (currentTarget != null && IsTargetInRange())
                {
                    StartCoroutine(AttackAndFindNextTarget());
                }
                else
                {
                    StartCoroutine(HandleMoveWithoutTarget());
                }
            });
    }

    private bool IsTargetInRange()
    {
        if (currentTarget == null) return false;

        float distance = Vector3.Distance(transform.position, currentTarget.position);
        return distance <= attackRange;
    }

    private IEnumerator AttackAndFindNextTarget()
    {
        Debug.Log("Attacking " + currentTarget.name);
        // Update starts nothing during this wait because isMoving is still true.
        yield return new WaitForSeconds(attackDelay);

        moveCount++;
        // The counter resets on firing, so with 3 the event comes on every third hop, hit or miss
        // alike.
        if (moveCount >= movesBeforeEvent)
        {
            moveCount = 0;
            onMoveEvent.Invoke();
        }

        isMoving = false;
        FindNextTarget();
    }

    private IEnumerator HandleMoveWithoutTarget()
    {
        Debug.Log("Moved to random position");
        yield return new WaitForSeconds(attackDelay);

        moveCount++;
        if (moveCount >= movesBeforeEvent)
        {
            moveCount = 0;
            onMoveEvent.Invoke();
        }

        isMoving = false;
        FindNextTarget();
    }

    private void FindNextTarget()
    {
        GameObject[] targets = GameObject.FindGameObjectsWithTag(targetTag);
        float closestDistance = Mathf.Infinity;
        Transform closestTarget = null;

        // Straight-line distance decides; a tie keeps the object found first, since only a
        // strictly smaller distance replaces it.
        foreach (var target in targets)
        {
            float distance = Vector3.Distance(transform.position, target.transform.position);

            if (distance < closestDistance)
            {
                closestDistance = distance;
                closestTarget = target.transform;
            }
        }

        currentTarget = closestTarget;

        if (currentTarget == null)
        {
            // With no tagged objects one empty object, made the first time, is moved to a new
            // random point each time this runs.
            if (randomTarget == null) randomTarget = new GameObject("RandomTarget").transform;
            currentTarget = randomTarget;
            currentTarget.position = GetRandomPosition();
        }
    }

    private Vector3 GetRandomPosition()
    {
        // Stays within randomRange horizontally and at the current height, even though tracked
        // targets may be higher or lower.
        Vector3 randomPosition = Random.insideUnitSphere * randomRange;
        randomPosition += transform.position;
        randomPosition.y = transform.position.y; // XZ平面のみで移動
        return randomPosition;
    }
}
