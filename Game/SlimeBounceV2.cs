/*
 * Moves the object toward a tagged target in an endless chain of DOTween hops. Each round is a
 * Sequence that ends by pushing the goal farther along the same line and building the next round.
 * In tracking mode each round re-reads the target's current position; otherwise the slime keeps
 * hopping the same distance in the same direction. bounceCount advances at the end of each round
 * and decides whether that round uses the taller height.
 */
using UnityEngine;
using DG.Tweening;

public class SlimeBounceV2 : MonoBehaviour
{
    [SerializeField] private bool isTrackingMode;
    [SerializeField] private bool marioJumpMode;
    [SerializeField] private string targetTag = "Target";
    [SerializeField] private float bounceHeight = 3f;
    [SerializeField] private float bounceHeight2 = 5f;
    [SerializeField] private int bounceInterval = 2;
    [SerializeField] private float duration = 1.5f;
    [SerializeField] private Ease easeType = Ease.OutQuad;

    private Transform target;
    private Vector3 targetPosition;
    private int bounceCount;

    void Start()
    {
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

    void StartBouncing()
    {
        MoveTowardsTarget();
    }

    void MoveTowardsTarget()
    {
        if (isTrackingMode && target != null)
        {
            targetPosition = target.position;
        }

        Vector3 startPosition = transform.position;
        // The callback adds this round's full distance along this direction to the goal, so the
        // next round covers the same span again from where this one lands.
        Vector3 direction = (targetPosition - startPosition).normalized;
        Vector3 adjustedTarget = targetPosition;

        Sequence bounceSequence = DOTween.Sequence();

        // One height per round, shared by every hop in it.
        float currentBounceHeight = DetermineBounceHeight();

        for (int i = 1; i <= bounceInterval; i++)
        {
            // Each hop covers an equal fraction of the way: with bounceInterval 2, the peaks sit
            // above the halfway point and above the goal.
            Vector3 midPoint = Vector3.Lerp(startPosition, adjustedTarget, i / (float)bounceInterval);
            midPoint.y += currentBounceHeight;

            bounceSequence.Append(
                transform.DOMove(midPoint, duration / bounceInterval / 2).SetEase(easeType)
            );

            bounceSequence.Append(
                transform.DOMove(new Vector3(midPoint.x, startPosition.y, midPoint.z), duration / bounceInterval / 2).SetEase(easeType)
            );
        }

        bounceSequence.AppendCallback(() =>
        {
            bounceCount++;
            targetPosition += direction * Vector3.Distance(startPosition, targetPosition);
            MoveTowardsTarget();
        });
    }

    float DetermineBounceHeight()
    {
        if (marioJumpMode)
        {
            return bounceHeight2;
        }

        // Rounds whose count is a multiple of bounceInterval use the taller height: with 2, rounds
        // 0, 2 and 4 use bounceHeight2, and rounds 1 and 3 use bounceHeight.
        if (bounceCount % bounceInterval == 0)
        {
            return bounceHeight2;
        }
        else
        {
            return bounceHeight;
        }
    }
}
