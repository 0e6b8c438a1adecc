/*
 * Loops through the sprites forever by cross-fading between two stacked Images. One Image sits
 * opaque in front while the other is loaded with the next sprite and faded in. SlideshowRoutine
 * waits out the hold time, then runs CrossFadeNext to completion, which advances currentIndex,
 * fades, and flips showingA so the two Images swap roles. isFastForward is read live, so toggling
 * it changes the next hold or fade.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EndingSlideshow : MonoBehaviour
{
    [Header("Sprites")]
    public List<Sprite> sprites = new List<Sprite>();

    [Header("UI References")]
    public Image imageA;
    public Image imageB;

    [Header("Normal Mode Settings")]
    public float fadeDuration = 1.5f;   // 通常のフェード時間
    public float holdDuration = 2f;     // 通常の保持時間

    [Header("Fast Forward Settings")]
    public float fastFadeDuration = 0.5f; // 高速モード時のフェード時間
    public float fastHoldDuration = 0.7f; // 高速モード時の保持時間

    [Header("Image Fit Mode")]
    public FitMode fitMode = FitMode.Fit; // 初期値は Fit

    [Header("Control Flag (外部から切替)")]
    public bool isFastForward = false; // ← 高速モードはここで切替

    /// <summary>
    /// Index of the sprite on the front Image; Start shows index 0.
    /// </summary>
    private int currentIndex = 0;
    /// <summary>
    /// True while imageA is the front Image.
    /// </summary>
    private bool showingA = true;
    private readonly Dictionary<Image, Vector2> fitSizes = new Dictionary<Image, Vector2>(); // each image's own size

    public enum FitMode
    {
        Fit,     // 画面に収める（Gridに合わせる）
        Cover,   // 画面を覆う（外側トリム）
        Stretch  // 強制フィット（要注意：比率崩れる）
    }

    void Start()
    {
        // With an empty list nothing starts, which also keeps the modulo in CrossFadeNext from
        // dividing by zero.
        if (sprites.Count > 0)
        {
            imageA.sprite = sprites[0];
            ApplyFit(imageA);
            imageA.color = Color.white;
            imageB.color = new Color(1, 1, 1, 0);
            StartCoroutine(SlideshowRoutine());
        }
    }

    IEnumerator SlideshowRoutine()
    {
        while (true)
        {
            float timer = 0f;
            while (true)
            {
                // 保持時間：通常 or 高速モード
                float hold = isFastForward ? fastHoldDuration : holdDuration;
                timer += Time.deltaTime;
                if (timer >= hold)
                {
                    break;
                }
                yield return null;
            }

            yield return StartCoroutine(CrossFadeNext());
        }
    }

    IEnumerator CrossFadeNext()
    {
        // 次の画像を取得
        currentIndex = (currentIndex + 1) % sprites.Count;

        Image front = showingA ? imageA : imageB;
        Image back = showingA ? imageB : imageA;

        back.sprite = sprites[currentIndex];
        ApplyFit(back);

        // フェード時間：通常 or 高速
        float fade = isFastForward ? fastFadeDuration : fadeDuration;

        float t = 0f;
        while (t < fade)
        {
            t += Time.deltaTime;
            // On the last frame t can overshoot fade and push a slightly above 1; the lines after
            // the loop set the exact end colors.
            float a = t / fade;

            back.color = new Color(1, 1, 1, a);
            front.color = new Color(1, 1, 1, 1 - a);

            yield return null;
        }

        back.color = Color.white;
        front.color = new Color(1, 1, 1, 0);

        showingA = !showingA;
    }

    /// <summary>
    /// 画像セット・フェード時にも fitMode を適用する重要処理
    /// </summary>
    void ApplyFit(Image img)
    {
        if (img.sprite == null) return;

        RectTransform rect = img.GetComponent<RectTransform>();
        // Taken the first time an image is fitted, so refitting it never compounds.
        if (!fitSizes.TryGetValue(img, out Vector2 targetSize)) fitSizes[img] = targetSize = rect.rect.size;

        switch (fitMode)
        {
            case FitMode.Fit:
                img.preserveAspect = true;
                // With a first-seen size of 800×600, Fit and Stretch keep 800×600 and Cover uses
                // 960×720.
                rect.sizeDelta = targetSize;
                break;

            case FitMode.Cover:
                img.preserveAspect = true;
                // Cover makes the rect 20% larger than the image's own size.
                rect.sizeDelta = targetSize * 1.2f;
                break;

            case FitMode.Stretch:
                img.preserveAspect = false;
                rect.sizeDelta = targetSize;
                break;
        }
    }
}
