/*
 * Gives a child image an idle breathing loop in Update, scaling it up and lifting it slightly on a
 * smoothed ping-pong. When breathing is switched off, it eases the image back to the pose read in
 * Start. TriggerRotation separately starts a DOTween spin around the local Y axis and replaces any
 * spin still running.
 */
using DG.Tweening;
using UnityEngine;

public class Object2DBreathingAnim : MonoBehaviour
{
    /// <summary>
    /// 対象とするオブジェクト (キャラクターの内部に配置された画像)
    /// </summary>
    public GameObject targetObject;

    [Header("Breathing Settings")]
    public bool enableBreathing = false;
    public float breathingScale = 1.1f;
    public float breathingSpeed = 1f;
    public float positionOffsetY = 0.02f;
    public float returnSpeed = 1f;

    [Header("Rotation Settings")]
    public float rotationAmountY = 720f;
    public float duration = 1.5f;
    public Ease rotationEase = Ease.InOutSine;
    public LoopType loopType;
    public int loopCount;

    private Vector3 baseScale;
    private Vector3 basePosition;
    private float time;
    private Tween rotationTween;

    public void TriggerRotation()
    {
        if (targetObject == null) return;

        rotationTween?.Kill();
        // LocalAxisAdd adds rotationAmountY to the current rotation around the local axis, so 720
        // gives two full turns from wherever the image faces.
        rotationTween = targetObject.transform.DORotate(new Vector3(0, rotationAmountY, 0), duration, RotateMode.LocalAxisAdd)
                                    .SetEase(rotationEase)
                                    .SetLoops(loopCount, loopType);
    }

    void Start()
    {
        if (targetObject != null)
        {
            baseScale = targetObject.transform.localScale;
            basePosition = targetObject.transform.localPosition;
        }
    }

    void Update()
    {
        if (targetObject == null) return;

        Vector3 targetScale = baseScale;
        Vector3 targetPosition = basePosition;

        if (enableBreathing)
        {
            // 呼吸アニメーション
            time += Time.deltaTime * breathingSpeed;
            // PingPong makes t rise from 0 to 1 and fall back. At breathingSpeed 1 each half takes
            // one second, and SmoothStep eases both ends.
            float t = Mathf.PingPong(time, 1f);
            float smoothT = Mathf.SmoothStep(0f, 1f, t);

            // At the peak with the defaults, the image is 1.1 times its rest scale and 0.02 units
            // higher.
            float currentScaleMultiplier = Mathf.Lerp(1f, breathingScale, smoothT);
            float currentPositionMultiplier = Mathf.Lerp(0f, positionOffsetY, smoothT);

            targetScale = baseScale * currentScaleMultiplier;
            targetPosition = basePosition + new Vector3(0, currentPositionMultiplier, 0);
        }
        else
        {
            // 呼吸アニメーションが無効の場合は元の状態に戻る
            targetScale = Vector3.Lerp(targetObject.transform.localScale, baseScale, Time.deltaTime * returnSpeed);
            // Each frame covers a fraction deltaTime*returnSpeed of the remaining gap, about 1/60
            // at 60 fps, so the image slows as it nears the rest pose. time is kept, so
            // re-enabling continues from the same phase.
            targetPosition = Vector3.Lerp(targetObject.transform.localPosition, basePosition, Time.deltaTime * returnSpeed);
        }

        // 値が実際に変化するときのみセットして毎フレームの更新を削減する
        if ((targetObject.transform.localScale - targetScale).sqrMagnitude > 0.00001f)
        {
            // Changes under a squared distance of 0.00001, about 0.003 units, are not written, so
            // the easing branch stops touching the transform once it is close.
            targetObject.transform.localScale = targetScale;
        }
        if ((targetObject.transform.localPosition - targetPosition).sqrMagnitude > 0.00001f)
        {
            targetObject.transform.localPosition = targetPosition;
        }
    }
}
