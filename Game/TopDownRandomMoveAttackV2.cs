/*
 * Moves this object with DOTween toward the first object found with targetTag, on the horizontal
 * plane at its starting height. FindNewTargetAndMove picks one mode in priority order: looping
 * chaotic, then chaotic, then zigzag, then straight. Every mode except the looping one calls it
 * again on completion, so the object keeps heading for the current target. Path modes pause at
 * inner waypoints and resume after pauseDuration. OnEnable and OnDisable resume and pause the
 * shared tween, and OnDestroy kills it.
 */
using UnityEngine;
using DG.Tweening;

public class TopDownRandomMoveAttackV2 : MonoBehaviour
{
    [SerializeField] [Tag] private string targetTag = "Enemy"; // ターゲットにするオブジェクトのタグ
    /// <summary>
    /// Passed to DOMove and DOPath as the tween duration in seconds, so a larger value makes each
    /// move slower.
    /// </summary>
    public float speed = 5f; // 移動速度
    public float zigzagFrequency = 1f; // ジグザグ波の周期
    public float zigzagAmplitude = 1f; // ジグザグ波の振幅
    public float chaoticMagnitudeX = 5f;
    public float chaoticMagnitudeZ = 5f;
    public int zigzagPointsCount = 5; // ジグザグポイントの数
    public int chaoticPointsCount = 10; // カオスポイントの数
    public Ease easeType = Ease.Linear; // 移動のイージング
    public bool isZigzag; // ジグザグ移動を使用するか
    public bool isChaotic; // カオス移動を使用するか
    public bool isChaoticMode2;
    public float pauseDuration = 0.2f; // ポイント間のポーズ時間

    private Vector3 targetPosition;
    private Tweener moveTweener;
    /// <summary>
    /// Captured once in Start; every generated point and destination uses it, so paths stay at that
    /// height.
    /// </summary>
    private float fixedY; // 固定するY軸の座標

    void Start()
    {
        // 開始時のY座標を保持
        fixedY = transform.position.y;
        FindNewTargetAndMove();
    }

    private void OnEnable()
    {
        if (moveTweener != null && !moveTweener.IsPlaying())
        {
            moveTweener.Play();
        }
    }

    private void OnDisable()
    {
        if (moveTweener != null && moveTweener.IsPlaying())
        {
            moveTweener.Pause();
        }
    }

    void FindNewTargetAndMove()
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag(targetTag);
        // With no tagged object, nothing is tweened and no retry is scheduled, so the object stays
        // still.
        if (targetObject != null)
        {
            targetPosition = new Vector3(targetObject.transform.position.x, fixedY, targetObject.transform.position.z);

            if (isChaoticMode2)
            {
                MoveAlongChaoticPathLoop(targetPosition);
            }
            else if (isChaotic)
            {
                MoveAlongChaoticPath(targetPosition);
            }
            else if (isZigzag)
            {
                MoveInZigzag(targetPosition);
            }
            else
            {
                MoveDirectlyToTarget(targetPosition);
            }
        }
    }

    void MoveDirectlyToTarget(Vector3 targetPosition)
    {
        // 指定座標に直接向かって移動
        Vector3 destination = new Vector3(targetPosition.x, fixedY, targetPosition.z);
        moveTweener = transform.DOMove(destination, speed)
            .SetEase(easeType)
            .OnComplete(() => FindNewTargetAndMove());
    }

    void MoveInZigzag(Vector3 targetPosition)
    {
        Vector3[] zigzagPoints = GenerateZigzagPoints(targetPosition);

        moveTweener = transform.DOPath(zigzagPoints, speed, PathType.CatmullRom)
            .SetEase(easeType)
            .OnWaypointChange(index =>
            {
                // ワイプポイントに到達したらポーズ
                if (index < zigzagPoints.Length - 1)
                {
                    // Pausing inside the waypoint callback and resuming from a delayed call gives
                    // a stop at each waypoint except the last. The check skips resuming if this
                    // component was destroyed or disabled, and OnEnable resumes the tween later.
                    moveTweener.Pause();
                    DOVirtual.DelayedCall(pauseDuration, () =>
                    {
                        if (this != null && this.isActiveAndEnabled) // オブジェクトがアクティブかチェック
                        {
                            moveTweener.Play(); // 再スタートする際もアクティブ状態確認
                        }
                    });
                }
            })
            .OnComplete(() => FindNewTargetAndMove());
    }

    Vector3[] GenerateZigzagPoints(Vector3 targetPosition)
    {
        // Room for the start, zigzagPointsCount inner points and the target: a count of 5 gives 7
        // points.
        Vector3[] points = new Vector3[zigzagPointsCount + 2];
        points[0] = transform.position; // 現在地をスタートポイントに

        Vector3 direction = (targetPosition - transform.position).normalized;
        //Y軸方向の動きを削除する
        direction.y = 0;
        // This is the side direction in the XZ plane; if the target sits at the current position,
        // the direction is zero and every point lies on the straight line.
        Vector3 perpendicular = Vector3.Cross(direction, Vector3.up).normalized;

        for (int i = 1; i <= zigzagPointsCount; i++)
        {
            // Inner points are spaced evenly without touching either end: with 5 points, t runs
            // from 1/6 to 5/6.
            float t = (float)i / (zigzagPointsCount + 1);
            Vector3 pointOnLine = Vector3.Lerp(transform.position, targetPosition, t);
            // The side offset is sin(t·π·frequency)·amplitude. With frequency 1 and amplitude 1, t
            // = 0.5 gives the full 1 unit to one side and the ends lean back toward the line,
            // making one arch. With frequency 2, t = 0.25 and t = 0.75 give one swing to each
            // side.
            pointOnLine += perpendicular * Mathf.Sin(t * Mathf.PI * zigzagFrequency) * zigzagAmplitude;
            points[i] = new Vector3(pointOnLine.x, fixedY, pointOnLine.z); // 固定したY座標を使用
        }

        points[zigzagPointsCount + 1] = new Vector3(targetPosition.x, fixedY, targetPosition.z); // ターゲット位置はそのまま
        return points;
    }

    void MoveAlongChaoticPath(Vector3 targetPosition)
    {
        Vector3[] chaoticPoints = GenerateChaoticPoints(targetPosition);

        moveTweener = transform.DOPath(chaoticPoints, speed, PathType.CatmullRom)
            .SetEase(easeType)
            .OnWaypointChange(index =>
            {
                if (index < chaoticPoints.Length - 1)
                {
                    moveTweener.Pause();
                    DOVirtual.DelayedCall(pauseDuration, () =>
                    {
                        if (this != null && this.isActiveAndEnabled)
                        {
                            moveTweener.Play();
                        }
                    });
                }
            })
            .OnComplete(() => FindNewTargetAndMove());
    }

    void MoveAlongChaoticPathLoop(Vector3 targetPosition)
    {
        Vector3[] chaoticPoints = GenerateChaoticPoints(targetPosition);

        // Yoyo with -1 plays the path back and forth forever and never completes, so this mode
        // keeps its first target and never searches again.
        moveTweener = transform.DOPath(chaoticPoints, speed, PathType.CatmullRom)
            .SetEase(easeType)
            .SetLoops(-1, LoopType.Yoyo) // 無限にループを指定
            .OnWaypointChange(index =>
            {
                if (index < chaoticPoints.Length - 1)
                {
                    moveTweener.Pause();
                    DOVirtual.DelayedCall(pauseDuration, () =>
                    {
                        if (this != null && this.isActiveAndEnabled)
                        {
                            moveTweener.Play();
                        }
                    });
                }
            });
    }

    Vector3[] GenerateChaoticPoints(Vector3 targetPosition)
    {
        Vector3[] points = new Vector3[chaoticPointsCount + 2];
        points[0] = transform.position; // 現在地をスタートポイントに

        for (int i = 1; i <= chaoticPointsCount; i++)
        {
            // Each inner point is random within ±chaoticMagnitudeX and ±chaoticMagnitudeZ of where
            // the object is now, not of the target; only the last point is the target.
            points[i] = new Vector3(
                Random.Range(transform.position.x - chaoticMagnitudeX, transform.position.x + chaoticMagnitudeX),
                fixedY,
                Random.Range(transform.position.z - chaoticMagnitudeZ, transform.position.z + chaoticMagnitudeZ)
            );
        }

        points[chaoticPointsCount + 1] = new Vector3(targetPosition.x, fixedY, targetPosition.z); // ターゲット位置
        return points;
    }

    void OnDestroy()
    {
        if (moveTweener != null)
        {
            // Killing the tween stops later waypoint and completion callbacks from acting on this
            // destroyed object.
            moveTweener.Kill();
        }
    }
}
