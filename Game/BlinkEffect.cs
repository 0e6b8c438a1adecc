/*
 * Fades a CanvasGroup's alpha to zero and back in an endless yoyo tween, started from Start when
 * autoStart is set. StopBlinking kills the tween and restores full opacity, and TriggerBlink
 * toggles between starting and stopping.
 */
using UnityEngine;
using DG.Tweening;

public class BlinkEffect : MonoBehaviour
{
    [Header("設定")]
    public CanvasGroup canvasGroup;
    public float blinkDuration = 0.5f;
    public Ease easeType = Ease.InOutSine;
    public float delayBetweenBlinks = 0.5f;
    public bool autoStart = true;

    private Tweener blinkTween;

    void Start()
    {
        if (autoStart)
        {
            StartBlinking();
        }
    }

    public void StartBlinking()
    {
        // SetDelay holds back only the tween's first start, so delayBetweenBlinks is waited once
        // and not between loops.
        blinkTween = canvasGroup.DOFade(0f, blinkDuration)
            .SetEase(easeType)
            .SetLoops(-1, LoopType.Yoyo)
            .SetDelay(delayBetweenBlinks);
    }

    public void StopBlinking()
    {
        if (blinkTween != null)
        {
            blinkTween.Kill();
            canvasGroup.alpha = 1f; // 完全に不透明な状態に戻す
        }
    }

    public void TriggerBlink()
    {
        // A killed tween is not playing, so the call after StopBlinking builds a new loop.
        if (blinkTween == null || !blinkTween.IsPlaying())
        {
            StartBlinking();
        }
        else
        {
            StopBlinking();
        }
    }
}
