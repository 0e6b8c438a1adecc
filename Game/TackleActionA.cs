using UnityEngine;
using DG.Tweening;

/// <summary>
/// Moves between randomly chosen objects with the target tag, pausing after each arrival.
/// </summary>
public class TackleActionA : MonoBehaviour
{
    public string targetTag = "YourTargetTag"; // ターゲットのタグを指定

    public float moveSpeed = 5f; // 移動速度
    public float stopTime = 2f; // 停止時間

    public Ease moveEase = Ease.Linear; // 移動のイージング設定

    private Vector3 targetPosition; // ターゲットの位置
    private bool isMoving = true; // 移動中のフラグ

    void Start()
    {
        // 最初のターゲットを見つけて移動を開始
        FindNextTargetPosition();
    }

    void Update()
    {
        // One DOMove a leg: isMoving is cleared as the leg starts and set again for the next one.
        if (isMoving)
        {
            isMoving = false;
            // ターゲットに向かって移動
            transform.DOMove(targetPosition, moveSpeed).SetEase(moveEase).OnComplete(() =>
            {
                // 到達後、停止時間を置いて停止し、さらに停止時間後に次の目標を探して再び移動を開始
                DOVirtual.DelayedCall(stopTime, () =>
                {
                    isMoving = false; // 移動を停止
                    DOVirtual.DelayedCall(stopTime, () =>
                    {
                        isMoving = true; // 再移動を許可
                        FindNextTargetPosition(); // 次のターゲットを探す
                    });
                });
            });

            //方向転換
            Vector3 direction = (targetPosition - transform.position).normalized; // 方向ベクトルを計算
            // A zero direction, when already at the target, gives a LookRotation warning and keeps
            // the identity rotation.
            transform.rotation = Quaternion.LookRotation(direction); // ターゲットの方向を向く

        }
    }

    // ターゲットを探すメソッド
    void FindNextTargetPosition()
    {
        // タグに基づいて複数のオブジェクトを探し、ランダムに選択
        GameObject[] targetObjects = GameObject.FindGameObjectsWithTag(targetTag);

        if (targetObjects.Length > 0)
        {
            // ランダムにターゲットを選択
            int randomIndex = Random.Range(0, targetObjects.Length);
            // The position is taken once, so moving targets are not followed.
            targetPosition = targetObjects[randomIndex].transform.position;
        }
        else
        {
            // With no tagged objects the previous target position is kept, which is the origin if
            // none was ever found.
            Debug.LogWarning("ターゲットが見つかりませんでした。");
        }
    }
}
