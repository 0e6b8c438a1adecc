/*
 * Moves the listed queue members in a line behind the object tagged _leaderTag, each member
 * following the one before it at queueSpacing and moving in all three axes. While the leader is
 * missing or inactive, FixedUpdate only polls FindLeader once a second until it succeeds.
 */
using System.Collections.Generic;
using UnityEngine;

public class QueueFollower : MonoBehaviour
{
    [Header("隊列の共通設定")]
    [SerializeField]
    [Tag]
    private string _leaderTag = "Untagged"; // リーダーのタグ

    [SerializeField] private float speed = 5f; // 各メンバーの移動速度を統一
    [SerializeField] private float queueSpacing = 2f; // 各メンバー間の間隔
    [SerializeField] private bool ignoreParentTransform = false; // 親の影響を無視
    [SerializeField] private bool allowOverlap = false; // 重なり許可

    [Header("隊列メンバーの設定")]
    [SerializeField] private List<Transform> queueMembers; // 隊列の順番に並べたリスト

    private Transform leader; // リーダー（ターゲット）

    private void Start()
    {
        FindLeader();
    }

    private void FixedUpdate()
    {
        if (leader == null || !leader.gameObject.activeInHierarchy)
        {
            if (!IsInvoking(nameof(FindLeader)))
            {
                InvokeRepeating(nameof(FindLeader), 1f, 1f);
            }
            return;
        }

        CancelInvoke(nameof(FindLeader));

        if (ignoreParentTransform)
        {
            transform.parent = null;
        }

        HandleQueueFollow();
    }

    private void FindLeader()
    {
        GameObject leaderObject = GameObject.FindGameObjectWithTag(_leaderTag);
        if (leaderObject)
        {
            leader = leaderObject.transform;
        }
    }

    private void HandleQueueFollow()
    {
        if (queueMembers.Count == 0) return;

        Vector3 previousPosition = leader.position;

        for (int i = 0; i < queueMembers.Count; i++)
        {
            Transform currentMember = queueMembers[i];
            if (currentMember == null) continue;

            float distanceToPrevious = Vector3.Distance(currentMember.position, previousPosition);

            // A member closer than queueSpacing stays still.
            if (allowOverlap || distanceToPrevious >= queueSpacing)
            {
                Vector3 directionFromPrevious = (previousPosition - currentMember.position).normalized;
                // The goal is the point on the line toward the previous position that stops
                // queueSpacing short of it: with the previous position at the origin, the member
                // at (5, 0, 0) and a spacing of 2, the goal is (2, 0, 0). With allowOverlap set, a
                // member at (1, 0, 0) gets the same goal and is moved outward.
                Vector3 targetPosition = previousPosition - directionFromPrevious * queueSpacing;

                currentMember.position = Vector3.MoveTowards(
                    currentMember.position,
                    targetPosition,
                    speed * Time.deltaTime
                );
            }

            // The member's position after its step becomes the reference for the next member; a
            // null entry leaves the reference unchanged, so the next member follows the last valid
            // one.
            previousPosition = currentMember.position;
        }
    }

    /// <summary>
    /// Moves this component's own object one frame's step toward the tagged object and does not
    /// affect the queue members.
    /// </summary>
    public void MoveToTargetPosition(string tag, float stopDist)
    {
        GameObject targetObject = GameObject.FindGameObjectWithTag(tag);
        if (targetObject)
        {
            Vector3 targetPosition = targetObject.transform.position;
            transform.position = Vector3.MoveTowards(
                transform.position,
                targetPosition,
                speed * Time.deltaTime
            );
        }
    }
}
