/*
 * Shows a tutorial CanvasGroup by fading it in, then loops a pattern of hold, fade out, fade in
 * and hold until EndTutorial kills the loop and fades the group out. isTutorialActive makes
 * repeated start or end calls do nothing.
 */
using UnityEngine;
using DG.Tweening;

public class TutorialFadeControllerCanvasGroup : MonoBehaviour
{
    [Header("Main UI")]
    public CanvasGroup tutorialCanvasGroup;

    [Header("Timings")]
    public float fadeInDuration = 1f;
    public float visibleDuration = 3f;
    public float blinkDuration = 1f;

    private Sequence blinkSequence;
    private bool isTutorialActive = false;

    public void StartTutorial()
    {
        if (isTutorialActive) return;

        isTutorialActive = true;
        // Alpha is forced to 0 so the fade-in starts from hidden each time.
        tutorialCanvasGroup.alpha = 0f;

        // The blink loop starts only once the fade-in ends; EndTutorial during the fade-in kills
        // that tween, so no loop starts.
        tutorialCanvasGroup.DOFade(1f, fadeInDuration)
            .OnComplete(() => StartBlinkLoop());
    }

    private void StartBlinkLoop()
    {
        // One loop lasts 2×visibleDuration + 2×blinkDuration. With the defaults that is 3+1+1+3 =
        // 8 seconds, so the group stays fully visible for 6 seconds between blinks.
        blinkSequence = DOTween.Sequence();
        blinkSequence.AppendInterval(visibleDuration);
        blinkSequence.Append(tutorialCanvasGroup.DOFade(0f, blinkDuration));
        blinkSequence.Append(tutorialCanvasGroup.DOFade(1f, blinkDuration));
        blinkSequence.AppendInterval(visibleDuration);
        blinkSequence.SetLoops(-1); // 無限ループ
    }

    public void EndTutorial()
    {
        if (!isTutorialActive) return;

        isTutorialActive = false;

        // シーケンスを停止
        if (blinkSequence != null)
        {
            // DOKill then stops any tween on the group, including a fade-in still running, and the
            // fade-out reuses fadeInDuration.
            blinkSequence.Kill();
        }

        // フェードイン中ならそれも停止
        tutorialCanvasGroup.DOKill();

        // フェードアウト
        tutorialCanvasGroup.DOFade(0f, fadeInDuration);
    }
}
