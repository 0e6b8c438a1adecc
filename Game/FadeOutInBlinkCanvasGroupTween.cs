/*
 * Drives one CanvasGroup's alpha through a single tracked tween. Start hides the group, FadeIn and
 * FadeOut tween it to 1 or 0, and StartBlinking runs an endless yoyo fade. Each method first kills
 * the running tween, so two tweens from this class do not compete for the alpha.
 */
using UnityEngine;
using DG.Tweening;

public class FadeOutInBlinkCanvasGroupTween : MonoBehaviour
{
    [Header("設定")]
    public CanvasGroup canvasGroup;
    public float fadeDuration = 0.5f;
    public Ease easeType = Ease.InOutSine;
    private Tweener currentTween;

    void Start()
    {
        canvasGroup.alpha = 0;
    }

    public void FadeIn()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        currentTween = canvasGroup.DOFade(1, fadeDuration)
            .SetEase(easeType)
            .OnComplete(() => Debug.Log("FadeIn Complete"));
    }

    public void FadeOut()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        currentTween = canvasGroup.DOFade(0, fadeDuration)
            .SetEase(easeType)
            .OnComplete(() => Debug.Log("FadeOut Complete"));
    }

    public void StartBlinking(float blinkDuration, float delayBetweenBlinks)
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        // blinkDuration is one half cycle; for example, 0.5 gives 0.5 s fading down and 0.5 s
        // fading up. The delay runs once before the first fade.
        currentTween = canvasGroup.DOFade(0, blinkDuration)
            .SetEase(easeType)
            .SetLoops(-1, LoopType.Yoyo)
            .SetDelay(delayBetweenBlinks);
    }

    public void StopBlinking()
    {
        // This also stops a FadeIn or FadeOut in progress and snaps the alpha to 1.
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
            canvasGroup.alpha = 1f; // 完全に不透明な状態に戻す
        }
    }

}
