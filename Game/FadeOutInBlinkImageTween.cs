/*
 * Drives the alpha of the attached Image or, if there is none, the SpriteRenderer through DOTween,
 * so the graphic fades in, fades out or blinks. Each public method kills the tween in currentTween
 * first, so only one tween writes alpha at a time, and then starts a new one from the alpha read
 * through GetAlpha. The graphic starts invisible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class FadeOutInBlinkImageTween : MonoBehaviour
{
    [Header("設定")]
    public Image image;
    public SpriteRenderer spriteRenderer;
    public float fadeDuration = 0.5f;
    public Ease easeType = Ease.InOutSine;

    /// <summary>
    /// Holds the last started tween. Every public method kills it before it does anything else.
    /// </summary>
    private Tweener currentTween;

    void Start()
    {
        // 初回のセットアップ（透明に設定）
        SetAlpha(0);
    }

    public void FadeIn()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        currentTween = DOTween.To(() => GetAlpha(), x => SetAlpha(x), 1, fadeDuration)
            .SetEase(easeType)
            .OnComplete(() => Debug.Log("FadeIn Complete"));
    }

    public void FadeOut()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        currentTween = DOTween.To(() => GetAlpha(), x => SetAlpha(x), 0, fadeDuration)
            .SetEase(easeType)
            .OnComplete(() => Debug.Log("FadeOut Complete"));
    }

    public void StartBlinking(float blinkDuration, float delayBetweenBlinks)
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }

        // Runs from the alpha at start down to 0 and back, forever. Started at alpha 1 it goes
        // 1→0→1, but started at alpha 0 it shows no visible change.
        currentTween = DOTween.To(() => GetAlpha(), x => SetAlpha(x), 0, blinkDuration)
    .SetEase(easeType)
    .SetLoops(-1, LoopType.Yoyo)
    .SetDelay(delayBetweenBlinks);
    }

    public void StopBlinking()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Kill();
        }
        // Alpha is forced to 1, whatever it was when the blink stopped.
        SetAlpha(1);
    }

    private float GetAlpha()
    {
        // Image wins when both are assigned. With neither assigned, this reads 0 and SetAlpha
        // changes nothing.
        if (image != null)
        {
            return image.color.a;  // InspectorにアタッチされたImageコンポーネントから現在のアルファ値を取得
        }
        else if (spriteRenderer != null)
        {
            return spriteRenderer.color.a;  // SpriteRendererコンポーネントから現在のアルファ値を取得
        }
        return 0;
    }

    private void SetAlpha(float alpha)
    {
        if (image != null)
        {
            Color color = image.color;
            color.a = alpha;  // Imageのアルファ値を更新
            image.color = color;
        }
        else if (spriteRenderer != null)
        {
            Color color = spriteRenderer.color;
            color.a = alpha;  // SpriteRendererのアルファ値を更新
            spriteRenderer.color = color;
        }
    }
}
