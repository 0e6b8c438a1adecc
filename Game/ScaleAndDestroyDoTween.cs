/*
 * Plays a two-stage pop on this object, tweening its scale up and then down to zero, and destroys
 * it once the second tween ends. onStart fires immediately; onBeforeDestroy fires just before
 * Destroy, and a throwing listener is logged without stopping the destroy.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ScaleAndDestroyDoTween : MonoBehaviour
{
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

    [Tooltip("TriggerScaleAndDestroyが呼ばれた直後に発生するイベント。")]
    public UnityEvent onStart;             // TriggerScaleAndDestroyが呼ばれた直後に発生するイベント
    [Tooltip("オブジェクトが破壊される直前に発生するイベント。")]
    public UnityEvent onBeforeDestroy;     // オブジェクトが破壊される直前に発生するイベント

    private void Start()
    {

    }

    /// <summary>
    /// DOScale with a float sets all three axes to that absolute value, so a multiplier of 1.1
    /// yields scale (1.1, 1.1, 1.1) whatever the starting scale. Earlier tweens are not killed
    /// here.
    /// </summary>
    public void TriggerScaleAndDestroy()
    {
        // 最初のスケールアニメーションの開始時に onStart イベントを発生させる
        onStart.Invoke();

        // 最初のスケールアニメーションを開始
        transform.DOScale(scaleMultiplier, scaleUpDuration)
            .SetEase(scaleUpEase)
            .OnComplete(() =>
            {
                // 最初のスケールアニメーション終了後にスケールをゼロにアニメーション
                transform.DOScale(Vector3.zero, scaleDownDuration)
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
                            // Runs in finally so the object is removed even when a listener
                            // throws.
                            Destroy(gameObject);
                        }
                    });
            });
    }
}
