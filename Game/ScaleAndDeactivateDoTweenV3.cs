/*
 * Pops a target object in by tweening its scale up, and later shrinks it to zero before
 * deactivating or destroying it, raising UnityEvents at the start and end of each tween. Awake
 * settles the target, defaulting to this object, before OnEnable runs, so the automatic scale-up
 * has a target. Every play method first kills tweens on the target's transform, so a scale-down
 * started mid scale-up takes over from the current scale.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.Events;

public class ScaleAndDeactivateDoTweenV3 : MonoBehaviour
{
    [Header("対象設定")]
    [Tooltip("スケールアニメを行う対象（nullなら自身）")]
    public GameObject targetObject;

    [Header("スケール設定")]
    [Tooltip("ターゲットスケール（最終的に拡大するサイズ）")]
    public Vector3 targetScale = Vector3.one;
    [Tooltip("拡大アニメーション時間（秒）")]
    public float scaleUpDuration = 0.3f;
    [Tooltip("縮小アニメーション時間（秒）")]
    public float scaleDownDuration = 0.3f;
    [Tooltip("拡大時のEase")]
    public Ease scaleUpEase = Ease.OutBack;
    [Tooltip("縮小時のEase")]
    public Ease scaleDownEase = Ease.InBack;
    [Tooltip("Awake時にスケールを0にするか（デフォルトON）")]
    public bool setScaleZeroOnAwake = true;

    [Header("モード設定")]
    [Tooltip("拡大アニメをどのように開始するか")]
    public PlayMode playMode = PlayMode.AutoOnEnable;

    [Header("イベント")]
    public UnityEvent onScaleUpStart;
    public UnityEvent onScaleUpComplete;
    public UnityEvent onScaleDownStart;
    public UnityEvent onScaleDownComplete;

    private void Awake()
    {
        // An empty target means this object; because Awake runs before OnEnable, the automatic
        // scale-up sees the filled value.
        if (targetObject == null)
            targetObject = gameObject;

        if (setScaleZeroOnAwake)
        {
            targetObject.transform.localScale = Vector3.zero;
        }
    }

    private void OnEnable()
    {
        // This runs on every enable, not just the first, so a self-targeted object shrunk and
        // deactivated by PlayScaleDownAndDeactivate pops in again when it is re-enabled.
        if (playMode == PlayMode.AutoOnEnable)
        {
            PlayScaleUp();
        }
    }

    /// <summary>
    /// 拡大（スケールアップ）アニメーションを再生
    /// </summary>
    public void PlayScaleUp()
    {
        if (targetObject == null) return;

        // Stops any running tween on this transform so it cannot keep writing localScale against
        // the new one.
        targetObject.transform.DOKill();
        onScaleUpStart.Invoke();

        // 毎回ゼロにしてからアニメーション（OptionalでAwakeのみにしても良い）
        if (setScaleZeroOnAwake)
            targetObject.transform.localScale = Vector3.zero;

        // With setScaleZeroOnAwake off, growth starts from the target's current scale, for example
        // midway through an interrupted scale-down.
        targetObject.transform.DOScale(targetScale, scaleUpDuration)
            .SetEase(scaleUpEase)
            .OnComplete(() =>
            {
                onScaleUpComplete.Invoke();
            });
    }

    /// <summary>
    /// スケールダウンしてから gameObject を SetActive(false) する
    /// </summary>
    public void PlayScaleDownAndDeactivate()
    {
        if (targetObject == null) return;

        targetObject.transform.DOKill();
        onScaleDownStart.Invoke();

        targetObject.transform.DOScale(Vector3.zero, scaleDownDuration)
            .SetEase(scaleDownEase)
            .OnComplete(() =>
            {
                // The finally still hides the object when a listener throws. The exception is
                // logged.
                try
                {
                    onScaleDownComplete.Invoke();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError($"onScaleDownComplete 内で例外発生: {ex}");
                }
                finally
                {
                    targetObject.SetActive(false);
                }
            });
    }

    /// <summary>
    /// スケールダウンしてから Destroy
    /// </summary>
    public void PlayScaleDownAndDestroy()
    {
        if (targetObject == null) return;

        targetObject.transform.DOKill();
        onScaleDownStart.Invoke();

        targetObject.transform.DOScale(Vector3.zero, scaleDownDuration)
            .SetEase(scaleDownEase)
            .OnComplete(() =>
            {
                try
                {
                    onScaleDownComplete.Invoke();
                }
                catch (System.Exception ex)
                {
                    Debug.LogError($"onScaleDownComplete 内で例外発生: {ex}");
                }
                finally
                {
                    // Destroys the whole target; when the target is this object, the component and
                    // its events go with it.
                    Destroy(targetObject);
                }
            });
    }

    /// <summary>
    /// Manual leaves the scale-up to an explicit PlayScaleUp call, and OnEnable then does nothing.
    /// </summary>
    public enum PlayMode
    {
        AutoOnEnable,
        Manual
    }
}
