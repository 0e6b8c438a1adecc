/*
 * Hops toward the object tagged targetTag without end. Start finds the target and begins the first
 * leg. Each leg is a DOTween sequence of bounceCount hops whose final callback picks a point the
 * same distance farther on and starts the next leg. In tracking mode, each leg aims at the
 * target's current position instead.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

public class SlimeBounceV1Dossun : MonoBehaviour
{
    [SerializeField] private string targetTag = "Target";
    [SerializeField] private bool isTrackingMode = false;
    [SerializeField] private float bounceHeight = 3f;
    [SerializeField] private float duration = 1.5f;
    [SerializeField] private int bounceCount = 3;
    [SerializeField] private Ease easeType = Ease.OutQuad;

    private Transform target;
    private Vector3 targetPosition;

    private void Start()
    {
        // タグを使ってゲームシーンのターゲットを検索
        GameObject targetObject = GameObject.FindWithTag(targetTag);
        if (targetObject != null)
        {
            target = targetObject.transform;
            targetPosition = target.position;
            StartBouncing();
        }
        else
        {
            Debug.LogWarning("ターゲットオブジェクトが見つかりません。タグ名を確認してください。");
        }
    }

    private void StartBouncing()
    {
        MoveTowardsTarget();
    }

    private void MoveTowardsTarget()
    {
        // ターゲットを追尾または固定して動かす
        if (isTrackingMode && target != null)
        {
            targetPosition = target.position;
        }

        // 移動経路を生成
        Vector3 startPosition = transform.position;
        Vector3 direction = (targetPosition - startPosition).normalized;
        Vector3 endPosition = targetPosition;

        Sequence sequence = DOTween.Sequence();

        for (int i = 1; i <= bounceCount; i++)
        {
            // Hops land at evenly spaced fractions of the leg: 1/3, 2/3 and 1 with the default of
            // 3.
            Vector3 midPoint = Vector3.Lerp(startPosition, endPosition, (float)i / bounceCount);
            midPoint.y += bounceHeight;

            // Each half hop takes duration / bounceCount / 2, 0.25 seconds with the defaults; the
            // body rises diagonally to a point above the landing spot, then drops straight to the
            // leg's starting height.
            sequence.Append(transform.DOMove(midPoint, duration / bounceCount / 2).SetEase(easeType));
            sequence.Append(transform.DOMove(new Vector3(midPoint.x, startPosition.y, midPoint.z), duration / bounceCount / 2).SetEase(easeType));
        }

        sequence.AppendCallback(() =>
        {
            // 次の跳ねる目標を再計算
            targetPosition = targetPosition + direction * Vector3.Distance(startPosition, targetPosition);
            MoveTowardsTarget();
        });
    }
}
