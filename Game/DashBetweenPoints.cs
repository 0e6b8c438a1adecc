/*
 * Makes the object shuttle between two fixed points on either side of a tagged target and dash
 * into the target after each one, as an endless DOTween chain. Start records the points once.
 * MoveToNextPoint and DashToTarget then start each other from their OnComplete callbacks, with
 * movingRight flipped after each dash.
 */
using UnityEngine;
using DG.Tweening; // DOTween名前空間

public class DashBetweenPoints : MonoBehaviour
{
    [SerializeField, Tag] private string targetTag = "untagged";
    public float distance = 5f; // ターゲットから左右に移動する距離
    public float speed = 1f; // 移動速度
    public Ease easeType = Ease.Linear; // イージングタイプ
    private Transform target; // ターゲット
    private Vector3 leftPoint; // 左の固定点
    private Vector3 rightPoint; // 右の固定点
    private bool movingRight = true; // 移動方向フラグ

    void Start()
    {
        // 指定したタグのオブジェクトを探して、その位置を取得
        GameObject targetObject = GameObject.FindGameObjectWithTag(targetTag);

        // If no tagged object exists, the chain never starts and the object stays still.
        if (targetObject == null)
        {
            Debug.LogError("指定されたタグを持つオブジェクトが見つかりません。");
            return;
        }

        target = targetObject.transform;

        // 左右の固定点をターゲットの位置に基づいて設定
        leftPoint = new Vector3(target.position.x - distance, transform.position.y, target.position.z);
        // The points keep this object's height and are fixed here, so later target movement does
        // not shift them.
        rightPoint = new Vector3(target.position.x + distance, transform.position.y, target.position.z);

        MoveToNextPoint();
    }

    void MoveToNextPoint()
    {
        Vector3 destination = movingRight ? rightPoint : leftPoint;
        // The duration is distance over speed, so speed is in units per second averaged over the
        // ease; for example, 5 units at speed 1 takes 5 seconds.
        float journeyTime = Vector3.Distance(transform.position, destination) / speed;

        // 左右に向きを変える
        if (movingRight)
        {
            transform.rotation = Quaternion.Euler(0f, 90f, 0f); // 右に回転
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, -90f, 0f); // 左に回転
        }

        transform.DOMove(destination, journeyTime)
            .SetEase(easeType)
            .OnComplete(() => DashToTarget());
    }

    void DashToTarget()
    {
        // Timing uses the full 3D distance, while the move below keeps this object's height and
        // aims at where the target is when the dash starts.
        float journeyTime = Vector3.Distance(transform.position, target.position) / speed;

        // ターゲットへのダッシュ方向に応じて向きを変える
        if (transform.position.x < target.position.x)
        {
            transform.rotation = Quaternion.Euler(0f, 90f, 0f); // 右に回転
        }
        else
        {
            transform.rotation = Quaternion.Euler(0f, -90f, 0f); // 左に回転
        }

        transform.DOMove(new Vector3(target.position.x, transform.position.y, target.position.z), journeyTime)
            .SetEase(easeType)
            .OnComplete(() =>
            {
                movingRight = !movingRight; // 方向を交互に変える
                MoveToNextPoint();
            });
    }
}
