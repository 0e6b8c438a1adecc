/*
 * Scales a chosen target object with DOTween in one of three ways: a pop up and down to zero
 * followed by Destroy, a plain shrink to zero, or a grow from zero to targetScale. Start fills the
 * target with this object when it is left empty. onStart fires at the beginning of each trigger
 * and onBeforeDestroy at the end of each, including the two that destroy nothing.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ScaleAndDestroyDoTweenV2 : MonoBehaviour
{
    [Tooltip("スケールおよび破壊を行う対象のオブジェクト。")]
    public GameObject targetObject;  // スケールおよび破壊を行う対象のゲームオブジェクト
    [Tooltip("最初のスケールアニメーションの倍率。")]
    public float scaleMultiplier = 1.1f;   // 最初のスケールアニメーションの倍率
    [Tooltip("最初のスケールアニメーションの継続時間（秒）。")]
    public float scaleUpDuration = 0.1f;   // 最初のスケールアニメーションの継続時間
    [Tooltip("スケールをゼロにするアニメーションの継続時間（秒）。")]
    public float scaleDownDuration = 0.1f; // スケールをゼロにするアニメーションの継続時間
    [Tooltip("最初のスケールアニメーションのイージングタイプ。")]
    public Ease scaleUpEase = Ease.Linear;  // 最初のスケールアニメーションのイージングタイプ
    [Tooltip("スケールをゼロにするアニメーションのイージングタイプ。")]
    public Ease scaleDownEase = Ease.Linear; // スケールをゼロにするアニメーションのイージングタイプ
    [Tooltip("ターゲットスケール。")]
    public float targetScale = 1.1f;
    [Tooltip("TriggerScaleAndDestroyが呼ばれた直後に発生するイベント。")]
    public UnityEvent onStart;             // TriggerScaleAndDestroyが呼ばれた直後に発生するイベント
    [Tooltip("オブジェクトが破壊される直前に発生するイベント。")]
    public UnityEvent onBeforeDestroy;     // オブジェクトが破壊される直前に発生するイベント
    [Tooltip("スタート時にスケールを0にするかどうか。")]
    public bool scaleToZeroOnStart = false; // スタート時にスケールを0にするかどうか

    /// <summary>
    /// Start runs before the first frame, so a trigger called earlier finds targetObject still
    /// unset when the Inspector left it empty.
    /// </summary>
    private void Start()
    {
        if (targetObject == null)
        {
            targetObject = gameObject;  // デフォルトで自身のゲームオブジェクトをターゲットにする
        }

        // スタート時にスケールを0にする
        if (scaleToZeroOnStart)
        {
            targetObject.transform.localScale = Vector3.zero;
        }
    }

    public void TriggerScaleAndDestroy()
    {
        // 最初のスケールアニメーションの開始時に onStart イベントを発生させる
        onStart.Invoke();

        // 最初のスケールアニメーションを開始
        targetObject.transform.DOScale(scaleMultiplier, scaleUpDuration)
            .SetEase(scaleUpEase)
            .OnComplete(() =>
            {
                // 最初のスケールアニメーション終了後にスケールをゼロにアニメーション
                targetObject.transform.DOScale(Vector3.zero, scaleDownDuration)
                    .SetEase(scaleDownEase)
                    .OnComplete(() =>
                    {
                        try
                        {
                            onBeforeDestroy.Invoke();
                        }
                        catch (System.Exception ex)
                        {
                            Debug.LogError($"onBeforeDestroy 内で例外発生: {ex}");
                        }
                        finally
                        {
                            // Unity's overloaded null check is true for a target that is already
                            // destroyed, for example by an onBeforeDestroy listener, so Destroy is
                            // skipped in that case.
                            if (targetObject != null)
                            {
                                Destroy(targetObject);
                            }
                        }
                    });
            });
    }

    /// <summary>
    /// Shrinks the target to zero and leaves it in place; a throwing onBeforeDestroy listener is
    /// not caught here.
    /// </summary>
    public void TriggerScaleToZero()
    {
        onStart.Invoke();  // 開始イベントの呼び出し
        targetObject.transform.DOScale(Vector3.zero, scaleDownDuration)
            .SetEase(scaleDownEase)
            .OnComplete(() =>
            {
                onBeforeDestroy.Invoke();  // スケール終了後のイベントの呼び出し
                // Destroyしない
            });
    }

    // ゼロから設定時間規定の大きさにスケーリングする
    public void TriggerScaleFromZero()
    {
        onStart.Invoke();  // 開始イベントの呼び出し
        // Snapping to zero first makes every call grow from zero. For example, a target at 1.1
        // jumps to 0 and then grows to targetScale over scaleUpDuration.
        targetObject.transform.localScale = Vector3.zero;
        targetObject.transform.DOScale(targetScale, scaleUpDuration)
            .SetEase(scaleUpEase)
            .OnComplete(() =>
            {
                onBeforeDestroy.Invoke();  // スケール終了後のイベントの呼び出し
                // Destroyしない
            });
    }
}
