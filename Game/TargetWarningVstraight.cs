/*
 * Lays a straight line of warning markers from this object along the horizontal direction to a
 * tagged target, fixed when StartWarning is called. After a delay it fires a bullet that tweens
 * through the markers in order. Each marker also destroys itself after warningDuration, and the
 * bullet sequence's completion clears the list for the latest run only, tracked by warningRun.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class TargetWarningVstraight : MonoBehaviour
{
    [SerializeField] [Tag] private string targetTag = "Player"; // 追尾をするタグのデフォルト値を"Player"に設定
    public GameObject warningPrefab; // Warningのプレハブを指定
    public GameObject bulletPrefab; // Bulletのプレハブを指定
    public float warningInterval = 0.1f; // WarningのInstance間隔
    public int numberOfWarnings = 5; // 生成するWarningの数
    public float warningDistance = 10f; // Warningの位置を決めるための距離
    public float moveDuration = 1f; // Bulletが移動する時間
    public Ease easeType = Ease.Linear; // DOTweenのイージングタイプ
    public float bulletDelay = 1f; // 弾の発射までの遅延時間
    public float warningHeightOffset = 0f; // Warningの高さオフセット
    /// <summary>
    /// The sequence reads marker positions when it is built. With the defaults that happens about 5
    /// × 0.1 + 1 = 1.5 s after the first marker spawns, so the first marker must still exist then;
    /// the 2 s default leaves room.
    /// </summary>
    public float warningDuration = 2f; //警告オブジェクトの有効時間

    private List<GameObject> warnings = new List<GameObject>(); // 警告オブジェクトを格納するリスト
    private Vector3 initialDirection; // 弾の発射方向を格納する
    private int warningRun; // StartWarningの実行回数

    void Start()
    {
    }

    public void StartWarning()
    {
        // タグを使用してプレイヤーオブジェクトを検索し、Transformを取得
        GameObject targetObject = GameObject.FindWithTag(targetTag);
        if (targetObject != null)
        {
            Vector3 direction = (targetObject.transform.position - transform.position).normalized;
            // The direction is normalized before y is cleared, but transform.forward below is unit
            // length again, so marker spacing is measured on the horizontal plane.
            direction.y = 0; // y成分を0に設定
            transform.rotation = Quaternion.LookRotation(direction);
            // Stored once, so the line keeps this aim even if the target moves during the run.
            initialDirection = transform.forward;
        }
        else
        {
            Debug.LogError("ターゲットが見つかりません。タグが正しいか確認してください。"); // ターゲットが見つからない場合のエラーログ
            return;
        }

        // 前回生成したWarningをクリア
        if (warnings.Count > 0)
        {
            ClearWarnings();
        }

        StartCoroutine(ShowWarnings());
    }

    private IEnumerator ShowWarnings()
    {
        int run = ++warningRun;
        for (int i = 0; i < numberOfWarnings; i++)
        {
            // Warningの位置を計算
            Vector3 warningPosition = transform.position + initialDirection * (warningDistance * ((float)i / numberOfWarnings));
            warningPosition.y = transform.position.y + warningHeightOffset; // Warningの高さを調整

            // Warningを生成
            GameObject warning = Instantiate(warningPrefab, warningPosition, Quaternion.identity);
            warnings.Add(warning);

            // warningDuration秒後にWarningを破棄する
            Destroy(warning, warningDuration);

            yield return new WaitForSeconds(warningInterval);
        }

        // 弾を発射する前に一定の遅延を追加
        yield return new WaitForSeconds(bulletDelay);

        // Bulletを生成
        GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);

        // 最終Warningの位置からBulletを移動させるアニメーション
        Sequence bulletSequence = DOTween.Sequence();
        foreach (var warning in warnings)
        {
            // Each leg takes moveDuration, and the first leg goes to the marker at this object's
            // own position.
            bulletSequence.Append(bullet.transform.DOMove(warning.transform.position, moveDuration)
                .SetEase(easeType));
        }

        // Warningをクリア
        bulletSequence.OnComplete(() =>
        {
            // A StartWarning call during the sequence has already cleared this run's markers and
            // refilled the list with its own, so only the latest run clears it.
            if (run == warningRun)
            {
                ClearWarnings();
            }
        });
    }

    private void ClearWarnings()
    {
        foreach (var warning in warnings)
        {
            // Markers already removed by the timed Destroy compare equal to null through Unity's
            // overloaded check and are skipped.
            if (warning != null)
            {
                Destroy(warning);
            }
        }
        warnings.Clear();
    }
}
