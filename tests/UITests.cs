/*
 * Checks UI components built with Scene.Make by calling their pointer handlers directly and
 * reading positions, colors, alpha, text and sprites after Host advances time. Hover replays one
 * enter, press, leave and re-enter sequence shared by the stage-select and scroll tests. Rect's
 * 100 by 100 size is what the slideshow's 120 height scales from.
 */
using System.Collections.Generic;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

[Collection("Host")]
public class UITests
{
    /// <summary>
    /// Runs before every test and clears Host state left by the previous one.
    /// </summary>
    public UITests() { Host.Reset(); }

    private static RectTransform Rect(string name)
    {
        RectTransform r = new GameObject(name).AddComponent<RectTransform>();
        r.sizeDelta = new Vector2(100f, 100f);
        return r;
    }

    private static CanvasGroup Group() => new GameObject("Panel").AddComponent<CanvasGroup>();

    /// <summary>Delivers pointer events as the EventSystem does: hover 2 frames, press 2 frames, leave, then hover 1 s.</summary>
    private static void Hover(MonoBehaviour ui, GameObject over, RectTransform moved, float y)
    {
        // pointerEnter is set to the object the component is meant to react to, which for
        // StageSelect is its targetArea.
        PointerEventData data = new PointerEventData(EventSystem.current) { pointerEnter = over };
        ((IPointerEnterHandler)ui).OnPointerEnter(data);
        Host.Run(0.04f);
        // Two frames of hover move x from 0 to 0.2 and leave y alone.
        Assert.Equal(new Vector2(0.2f, y), moved.anchoredPosition);
        ((IPointerDownHandler)ui).OnPointerDown(data);
        Host.Run(0.04f);
        // While pressed, the same two frames carry x on to 0.5, a faster step.
        Assert.Equal(new Vector2(0.5f, y), moved.anchoredPosition);
        ((IPointerUpHandler)ui).OnPointerUp(data);
        ((IPointerExitHandler)ui).OnPointerExit(data);
        Host.Run(0.1f);
        Assert.Equal(new Vector2(0.5f, y), moved.anchoredPosition);
        ((IPointerEnterHandler)ui).OnPointerEnter(data);
        Host.Run(1f);
        // Hovering again for 1 s lands exactly on the target x of 1: the movement stops there and
        // does not pass it.
        Assert.Equal(new Vector2(1f, y), moved.anchoredPosition);
    }

    [Fact]
    public void StageSelect()
    {
        GameObject area = new GameObject("Area");
        RectTransform panel = Rect("Panel");
        // The component's targetArea is the object Hover later passes as pointerEnter.
        StageSelect select = Scene.Make<StageSelect>("Select", s => { s.rectTransform = panel; s.targetArea = area; s.targetPosition = new Vector2(1f, 0f); });
        Hover(select, area, panel, 0f);
    }

    [Fact]
    public void ScrollControllerButtonType()
    {
        RectTransform content = Rect("Content");
        content.anchoredPosition = new Vector2(0f, 3f);
        ScrollControllerButtonType scroll = null;
        // The scroll component is added in the Button's setup, so it is configured before the
        // object activates.
        Button button = Scene.Make<Button>("Arrow", b =>
        {
            scroll = b.gameObject.AddComponent<ScrollControllerButtonType>();
            scroll.rectTransform = content;
            scroll.targetPosition = new Vector2(1f, 3f);
        });
        Hover(scroll, button.gameObject, content, 3f);

        // At 20 fps and pressed, a step is 0.375: it still stops on the target.
        content.anchoredPosition = new Vector2(0f, 3f);
        scroll.OnPointerEnter(null);
        scroll.OnPointerDown(null);
        Host.Run(1f, 0.05f);
        // The check is exact equality: steps of 0.375 from 0 would pass 1 after three steps, so
        // the value must be held at the target.
        Assert.Equal(new Vector2(1f, 3f), content.anchoredPosition);
    }

    [Fact]
    public void VerticalSlotReal()
    {
        List<RectTransform> symbols = new List<RectTransform>();
        for (int i = 0; i < 6; i++) symbols.Add(Rect("Symbol" + i));
        VerticalSlotReal reel = Scene.Make<VerticalSlotReal>("Reel", r => r.symbols = symbols);
        // The first frame lays the six symbols out 200 apart, downward from 0.
        Host.Frame();
        Assert.Equal(new[] { 0f, -200f, -400f, -600f, -800f, -1000f }, symbols.ConvertAll(s => s.anchoredPosition.y));

        // One frame: the first moves down 2, every other one is below -100 and wraps above the top.
        reel.StartSpinning();
        Host.Frame();
        Assert.Equal(new[] { -2f, 198f, 398f, 598f, 798f, 998f }, symbols.ConvertAll(s => Mathf.Round(s.anchoredPosition.y)));

        reel.StopSpinning();
        // After the snap, symbols[3] sits at 200, which is third from the top after 600 and 400.
        Assert.Same(symbols[3], reel.thirdSymbolFromTop);
        Assert.Equal(new[] { -400f, -200f, 0f, 200f, 400f, 600f }, symbols.ConvertAll(s => Mathf.Round(s.anchoredPosition.y)));
    }

    [Fact]
    public void FadeController()
    {
        FadeController fade = Scene.Make<FadeController>("Fade", f =>
        {
            // The Image is added in setup, before activation, so the component can use it from the
            // start.
            f.gameObject.AddComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
            f.isFadeIn = true;
        });
        Image image = fade.GetComponent<Image>();
        Host.Run(0.5f);
        // Alpha is 0.5 at 0.5 s starting from opaque, which means a one-second fade, and the color
        // stays red.
        Assert.Equal(new Color(1f, 0f, 0f, 0.5f), image.color);
        Host.Run(0.6f);
        Assert.True(image.color.a <= 0f && !image.enabled && !fade.isFadeIn);

        // OneFlash: up to opaque, then it hands over to the fade-in.
        fade.OneFlash();
        Host.Run(0.9f);
        Assert.True(image.enabled && !fade.isFadeIn);
        // 0.9 s after OneFlash, the image is back on and nearly opaque.
        Assert.InRange(image.color.a, 0.9f, 0.95f);
        Host.Run(0.2f);
        Assert.True(fade.isFadeIn);
        // By 1.1 s the fade-in has taken over from just below opaque.
        Assert.InRange(image.color.a, 0.85f, 0.99f);
        Host.Run(1.1f);
        Assert.True(image.color.a <= 0f && !image.enabled);

        // OneFlash2: fades out, and the fade-in starts `time` seconds later.
        fade.OneFlash2();
        Host.Run(0.9f);
        // 0.9 s into OneFlash2 the fade-in has not yet begun, and by 1.1 s it has.
        Assert.True(image.enabled && !fade.isFadeIn);
        Host.Run(0.2f);
        Assert.True(fade.isFadeIn);
    }

    [Fact]
    public void EndingSlideshow()
    {
        Sprite s0 = new Sprite(), s1 = new Sprite();
        Image a = Rect("A").gameObject.AddComponent<Image>();
        Image b = Rect("B").gameObject.AddComponent<Image>();
        EndingSlideshow show = Scene.Make<EndingSlideshow>("Slides", e =>
        {
            e.sprites = new List<Sprite> { s0, s1 };
            e.imageA = a;
            e.imageB = b;
            // global:: is needed because the test method named EndingSlideshow hides the type of
            // that name in expressions inside this class.
            e.fitMode = global::EndingSlideshow.FitMode.Cover;
        });
        Host.Frame();
        Assert.Same(s0, a.sprite);
        Assert.Equal(0f, b.color.a);
        Assert.True(a.preserveAspect);
        // Cover fit gives 1.2 times the 100 height set by Rect.
        Assert.Equal(120f, a.GetComponent<RectTransform>().sizeDelta.y, 3);

        // Hold 2 s, cross-fade 1.5 s.
        Host.Run(1.9f);
        // At 1.9 s the 2 s hold has not ended, so B has no sprite yet.
        Assert.Null(b.sprite);
        Host.Run(0.8f);
        Assert.Same(s1, b.sprite);
        // At 2.7 s the fade is 0.7 s into its 1.5 s, close to half, so B's alpha lies mid-range.
        Assert.InRange(b.color.a, 0.3f, 0.7f);
        Host.Run(0.9f);
        // At 3.6 s the 3.5 s of hold and fade are done: B is opaque white and A is clear.
        Assert.Equal(Color.white, b.color);
        Assert.Equal(0f, a.color.a);
        Assert.Equal(120f, b.GetComponent<RectTransform>().sizeDelta.y, 3);

        // Fast forward: hold 0.7 s, fade 0.5 s, back to the first sprite on A, still 1.2 times its own size.
        show.isFastForward = true;
        // 1.3 s covers one fast 0.7 s hold and 0.5 s fade, which wraps from the last sprite back
        // to s0 on A.
        Host.Run(1.3f);
        Assert.Same(s0, a.sprite);
        Assert.Equal(Color.white, a.color);
        Assert.Equal(0f, b.color.a);
        Assert.Equal(120f, a.GetComponent<RectTransform>().sizeDelta.y, 3);
    }

    [Fact]
    public void TimeManagerRouge()
    {
        TMP_Text label = new GameObject("Label").AddComponent<TMP_Text>();
        TimeManagerRouge timer = Scene.Make<TimeManagerRouge>("Timer", t => t.TimeText = label);
        timer.TimeWatch(true);
        // One frame of 75.456 s: 75 s shows as 01:15, and .456 shows as .45, cut rather than
        // rounded.
        Host.Frame(75.456f);
        Assert.Equal("01:15.45", label.text);
        timer.TimeWatch(false);
        Host.Run(1f);
        Assert.Equal("01:15.45", label.text);
        timer.Resettime();
        timer.TimerAppear();
        Assert.Equal("00:00.00", label.text);
    }

    [Fact]
    public void BlinkEffect()
    {
        CanvasGroup group = Group();
        BlinkEffect blink = Scene.Make<BlinkEffect>("Blink", b => b.canvasGroup = group);
        // Delay 0.5 s, then 0.5 s down (InOutSine) and back, forever.
        Host.Run(0.5f);
        Assert.Equal(1f, group.alpha, 3);
        Host.Run(0.5f);
        Assert.Equal(0f, group.alpha, 3);
        Host.Run(0.5f);
        Assert.Equal(1f, group.alpha, 3);
        Host.Run(0.3f);
        // 0.3 s into the 0.5 s InOutSine fall, t = 0.6, so alpha = (1 + cos 0.6π) / 2 ≈ 0.345.
        Assert.InRange(group.alpha, 0.34f, 0.35f);

        blink.TriggerBlink();
        Assert.Equal(1f, group.alpha);
        Host.Run(0.3f);
        // 0.3 s later it is still 1, because the restarted blink is still inside its 0.5 s delay.
        Assert.Equal(1f, group.alpha);
        blink.TriggerBlink();
        Host.Run(0.3f);
        blink.TriggerBlink(); // in its start delay, the blink is playing: this stops it
        Host.Run(1f);
        Assert.Equal(1f, group.alpha);
    }

    [Fact]
    public void TutorialFadeControllerCanvasGroup()
    {
        CanvasGroup group = Group();
        TutorialFadeControllerCanvasGroup tutorial = Scene.Make<TutorialFadeControllerCanvasGroup>("Tutorial", t => t.tutorialCanvasGroup = group);
        tutorial.StartTutorial();
        Assert.Equal(0f, group.alpha);
        Host.Run(0.5f);
        tutorial.StartTutorial();
        // The second call mid-fade does not restart the fade: alpha keeps rising and reaches 1 at
        // 1 s.
        Assert.Equal(0.75f, group.alpha, 3);
        Host.Run(0.5f);
        Assert.Equal(1f, group.alpha, 3);

        // Then loops: 3 s shown, 1 s to 0, 1 s back, 3 s shown.
        Host.Run(3f);
        Assert.Equal(1f, group.alpha, 3);
        Host.Run(1f);
        Assert.Equal(0f, group.alpha, 2);
        Host.Run(1f);
        Assert.Equal(1f, group.alpha, 2);
        Host.Run(6.5f);
        Assert.InRange(group.alpha, 0.2f, 0.3f);

        tutorial.EndTutorial();
        Host.Run(1f);
        // EndTutorial fades to 0 in 1 s and stays there, and the loop does not resume.
        Assert.Equal(0f, group.alpha, 3);
        Host.Run(3f);
        Assert.Equal(0f, group.alpha, 3);

        tutorial.StartTutorial();
        Host.Run(0.5f);
        tutorial.EndTutorial(); // during the fade-in: no blink loop follows
        Host.Run(5.5f);
        Assert.Equal(0f, group.alpha, 3);
    }

    [Fact]
    public void FadeOutInBlinkCanvasGroupTween()
    {
        CanvasGroup group = Group();
        FadeOutInBlinkCanvasGroupTween fader = Scene.Make<FadeOutInBlinkCanvasGroupTween>("Fader", f => f.canvasGroup = group);
        // One frame lets the component set alpha to 0 before any fade.
        Host.Frame();
        Assert.Equal(0f, group.alpha);

        fader.FadeIn();
        Host.Run(0.48f);
        Assert.InRange(group.alpha, 0.99f, 1f);
        // At 0.48 s the fade is nearly done, but its completion log has not been written yet.
        Assert.DoesNotContain("Log: FadeIn Complete", Host.Logs);
        // One more frame completes the 0.5 s fade and writes the log.
        Host.Frame();
        Assert.Equal(1f, group.alpha, 3);
        Assert.Contains("Log: FadeIn Complete", Host.Logs);

        fader.StartBlinking(0.5f, 0.5f);
        Host.Run(1f);
        Assert.Equal(0f, group.alpha, 3);
        Host.Run(0.3f);
        Assert.InRange(group.alpha, 0.6f, 0.7f);
        fader.StopBlinking();
        Assert.Equal(1f, group.alpha);

        fader.FadeOut();
        Host.Run(0.5f);
        Assert.Equal(0f, group.alpha, 3);
        // FadeOut mirrors FadeIn over 0.5 s and logs its completion.
        Assert.Contains("Log: FadeOut Complete", Host.Logs);
    }

    [Fact]
    public void FadeOutInBlinkImageTween()
    {
        Image image = new GameObject("Icon").AddComponent<Image>();
        image.color = Color.red;
        FadeOutInBlinkImageTween fader = Scene.Make<FadeOutInBlinkImageTween>("Fader", f => f.image = image);
        Host.Frame();
        Assert.Equal(new Color(1f, 0f, 0f, 0f), image.color);

        fader.FadeIn();
        Host.Run(0.5f);
        Assert.Equal(Color.red, image.color);
        fader.StartBlinking(0.5f, 0.5f);
        Host.Run(1f);
        Assert.Equal(0f, image.color.a, 3);
        Host.Run(0.3f);
        Assert.InRange(image.color.a, 0.6f, 0.7f);
        fader.StopBlinking();
        Assert.Equal(Color.red, image.color);

        // With no Image, the SpriteRenderer's alpha is faded.
        SpriteRenderer sprite = new GameObject("Sprite").AddComponent<SpriteRenderer>();
        FadeOutInBlinkImageTween spriteFader = Scene.Make<FadeOutInBlinkImageTween>("Fader2", f => f.spriteRenderer = sprite);
        Host.Frame();
        Assert.Equal(0f, sprite.color.a);
        spriteFader.FadeIn();
        Host.Run(0.5f);
        Assert.Equal(1f, sprite.color.a, 3);
    }
}
