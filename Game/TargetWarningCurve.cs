/*
 * Lays a trail of warning markers from this object toward a tagged target, turns toward the
 * target, then fires a bullet that tweens through each marker in order and clears the markers when
 * done. StartWarning finds the target and clears the previous trail before starting the coroutine.
 * warningRun numbers each run so that an older sequence finishing late leaves a newer trail alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.Events;

public class TargetWarningCurve : MonoBehaviour
{
    [SerializeField] [Tag] private string targetTag = "Player"; // 追尾をするタグのデフォルト値を"Player"に設定
    public GameObject warningPrefab; // Warningのプレハブを指定
    public GameObject bulletPrefab; // Bulletのプレハブを指定
    public float warningInterval = 0.1f; // WarningのInstance間隔
    public int numberOfWarnings = 5; // 生成するWarningの数
    public float warningDistance = 10f; // Warningの位置を決めるための距離
    public float moveDuration = 1f; // Bulletが移動する時間
    public Ease easeType = Ease.Linear; // DOTweenのイージングタイプ
    public float bulletDelay = 1f; // 最終弾を発射するまでの時間
    public float warningHeightOffset = 0f; // Warningの高さオフセット

    private List<GameObject> warnings = new List<GameObject>();
    private Transform target;
    private bool isRotating;
    private int warningRun; // StartWarningの実行回数

    void Start()
    {
        // Startメソッドでは特に何も行わない
    }

    public void StartWarning()
    {
        // タグを使用してプレイヤーオブジェクトを検索し、Transformを取得
        GameObject targetObject = GameObject.FindWithTag(targetTag);
        if (targetObject != null)
        {
            target = targetObject.transform;
        }
        else
        {
            Debug.LogError("ターゲットが見つかりません。タグが正しいか確認してください。");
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
        isRotating = true; // 回転を許可
        for (int i = 0; i < numberOfWarnings; i++)
        {
            // Warningの位置を計算
            Vector3 direction = (target.position - transform.position).normalized;
            // Markers sit at fractions i/numberOfWarnings of warningDistance. With 5 markers and
            // 10 units they land at 0, 2, 4, 6 and 8, so the first is on this object and none is
            // at the full distance.
            Vector3 warningPosition = transform.position + direction * (warningDistance * ((float)i / numberOfWarnings));
            warningPosition.y = transform.position.y + warningHeightOffset; // Warningの高さを調整

            GameObject warning = Instantiate(warningPrefab, warningPosition, Quaternion.identity);
            warnings.Add(warning);
            yield return new WaitForSeconds(warningInterval);
        }
        isRotating = false; // 回転を停止し、発射後はこの方向を維持

        // 最終Warningの方角を向く
        Vector3 finalDirection = (target.position - transform.position).normalized;
        finalDirection.y = 0; // 不要なx, z方向の傾きをリセットするため、y成分を0に設定
        Quaternion targetRotation = Quaternion.LookRotation(finalDirection);
        // Aims at where the target is after the last marker, which can differ from the direction
        // of the trail.
        transform.rotation = targetRotation;

        yield return new WaitForSeconds(bulletDelay); // 最終弾を発射するまで待機

        // Bulletを生成
        GameObject bullet = Instantiate(bulletPrefab, transform.position, Quaternion.identity);

        // 最終Warningの位置からBulletを移動させるアニメーション
        Sequence bulletSequence = DOTween.Sequence();
        // Each marker adds one moveDuration leg in list order, so 5 markers at 1 s take 5 s, and
        // the first leg goes to the marker on this object.
        foreach (var warning in warnings)
        {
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
            Destroy(warning);
        }
        warnings.Clear();
    }
}
