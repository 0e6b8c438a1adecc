/*
 * Moves this object between its starting local position and targetPosition with DOTween, driven by
 * the shouldMove flag. While the component is enabled, a coroutine polls the flag every 0.1
 * seconds and compares it to lastShouldMove. On a change, it kills any running tween and starts
 * one toward the matching end. The Instant methods jump straight to an end and sync both flags, so
 * the poll sees no change.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;

public class MoveObjectTweenSimple : MonoBehaviour
{
    public Vector3 targetPosition; // X, Y, Zの移動先
    public float moveDuration = 1f; // 移動にかかる時間
    public Ease easeType = Ease.Linear; // イージングタイプ
    public bool shouldMove; // 移動するかどうかを制御する変数

    private Vector3 originalPosition; // 初期位置
    private Tween moveTween; // Tween処理を管理する

    /// <summary>
    /// Holds the last value acted on. A change to shouldMove made from outside is noticed within
    /// 0.1 seconds by comparing against this.
    /// </summary>
    private bool lastShouldMove; // shouldMoveの最後の状態を保持

    private Coroutine checkCoroutine; // 実行中のチェック用コルーチン

    // Start is called before the first frame update
    void Start()
    {
        // オブジェクトの初期位置を記録
        originalPosition = transform.localPosition;
        // If shouldMove is already true, the object starts at targetPosition without animating,
        // while originalPosition still records its position in the scene.
        transform.localPosition = shouldMove ? targetPosition : originalPosition;
        lastShouldMove = shouldMove; // 初期状態を保持
    }

    private void OnEnable()
    {
        // shouldMoveの状態を定期的にチェック
        checkCoroutine = StartCoroutine(CheckShouldMove());
    }

    private void OnDisable()
    {
        // コルーチンを停止
        if (checkCoroutine != null)
        {
            // Flag changes made while the component is disabled are not lost. lastShouldMove keeps
            // its old value, so the poll restarted by the next OnEnable sees the difference.
            StopCoroutine(checkCoroutine);
            checkCoroutine = null;
        }
    }

    // shouldMoveの変更を検知してTweenを開始
    private IEnumerator CheckShouldMove()
    {
        while (true) // 無限ループでチェック
        {
            if (shouldMove != lastShouldMove)
            {
                if (shouldMove)
                {
                    MoveToTarget(); // 移動開始
                }
                else
                {
                    MoveBack(); // 移動戻し
                }

                lastShouldMove = shouldMove; // 状態を更新
            }

            yield return new WaitForSeconds(0.1f); // 0.1秒ごとにチェック
        }
    }

    // ターゲット位置に移動
    private void MoveToTarget()
    {
        // 既存のTweenがあればキル
        if (moveTween != null && moveTween.IsActive())
        {
            moveTween.Kill();
        }

        // 新しいTweenを作成
        moveTween = transform.DOLocalMove(targetPosition, moveDuration)
            .SetEase(easeType)
            .OnComplete(() =>
            {
                moveTween = null; // 完了後にTweenきれいに削除
            });
    }

    // 初期位置に戻る
    private void MoveBack()
    {
        // 既存のTweenがあればキル
        if (moveTween != null && moveTween.IsActive())
        {
            moveTween.Kill();
        }

        // 新しいTweenを作成
        moveTween = transform.DOLocalMove(originalPosition, moveDuration)
            .SetEase(easeType)
            .OnComplete(() =>
            {
                moveTween = null; // 完了後にTweenまたはきれいに削除
            });
    }

    // 即座に移動（アニメーションなし）
    public void InstantMoveToTarget()
    {
        if (moveTween != null && moveTween.IsActive())
        {
            moveTween.Kill();
        }
        transform.localPosition = targetPosition;
        shouldMove = true; // 状態反映
        lastShouldMove = shouldMove; // 状態を保持
    }

    public void InstantMoveBack()
    {
        if (moveTween != null && moveTween.IsActive())
        {
            moveTween.Kill();
        }
        transform.localPosition = originalPosition;
        shouldMove = false; // 状態反映
        lastShouldMove = shouldMove; // 状態を保持
    }
}
