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
    public UITests() { Host.Reset(); }

    private static RectTransform Rect(string name, float height = 100f)
    {
        RectTransform r = new GameObject(name).AddComponent<RectTransform>();
        r.sizeDelta = new Vector2(100f, height);
        return r;
    }

    private static PointerEventData Pointer(GameObject over)
    {
        return new PointerEventData(EventSystem.current) { pointerEnter = over };
    }

    [Fact]
    public void StageSelect()
    {
        GameObject area = new GameObject("Area");
        RectTransform panel = Rect("Panel");
        StageSelect select = Scene.Make<StageSelect>("Select", s =>
        {
            s.rectTransform = panel;
            s.targetArea = area;
            s.targetPosition = new Vector2(1f, 0f);
        });

        select.OnPointerEnter(Pointer(new GameObject("Child of area")));
        Host.Run(0.1f);
        Assert.Equal(Vector2.zero, panel.anchoredPosition);

        select.OnPointerEnter(Pointer(area));
        Host.Run(0.04f);
        Assert.Equal(new Vector2(0.2f, 0f), panel.anchoredPosition);
        select.OnPointerDown(Pointer(area));
        Host.Run(0.04f);
        Assert.Equal(new Vector2(0.5f, 0f), panel.anchoredPosition);
        select.OnPointerUp(Pointer(area));
        select.OnPointerExit(Pointer(null));
        Host.Run(0.1f);
        Assert.Equal(new Vector2(0.5f, 0f), panel.anchoredPosition);

        select.OnPointerEnter(Pointer(area));
        Host.Run(1f);
        Assert.Equal(new Vector2(1f, 0f), panel.anchoredPosition);
    }

    [Fact]
    public void ScrollControllerButtonType()
    {
        RectTransform content = Rect("Content");
        content.anchoredPosition = new Vector2(0f, 3f);
        ScrollControllerButtonType scroll = null;
        Button button = Scene.Make<Button>("Arrow", b =>
        {
            scroll = b.gameObject.AddComponent<ScrollControllerButtonType>();
            scroll.rectTransform = content;
            scroll.targetPosition = new Vector2(1f, 3f);
        });

        scroll.OnPointerEnter(Pointer(button.gameObject));
        Host.Run(0.04f);
        Assert.Equal(new Vector2(0.2f, 3f), content.anchoredPosition);
        scroll.OnPointerDown(Pointer(button.gameObject));
        Host.Run(0.04f);
        Assert.Equal(new Vector2(0.5f, 3f), content.anchoredPosition);
        scroll.OnPointerUp(Pointer(button.gameObject));
        scroll.OnPointerExit(Pointer(null));
        Host.Run(0.1f);
        Assert.Equal(new Vector2(0.5f, 3f), content.anchoredPosition);

        scroll.OnPointerEnter(Pointer(button.gameObject));
        Host.Run(1f);
        Assert.Equal(new Vector2(1f, 3f), content.anchoredPosition);

        Scene.Make<ScrollControllerButtonType>("No button");
        Assert.Contains(Host.Logs, l => l.StartsWith("Error: Buttonコンポーネント"));
    }

    [Fact]
    public void VerticalSlotReal()
    {
        List<RectTransform> symbols = new List<RectTransform>();
        for (int i = 0; i < 6; i++) symbols.Add(Rect("Symbol" + i));
        VerticalSlotReal reel = Scene.Make<VerticalSlotReal>("Reel", r => r.symbols = symbols);
        Host.Frame();
        Assert.Equal(new[] { 0f, -200f, -400f, -600f, -800f, -1000f }, symbols.ConvertAll(s => s.anchoredPosition.y));

        // One frame: the first moves down 2, every other one is below -100 and wraps above the top.
        reel.StartSpinning();
        Host.Frame();
        Assert.Equal(new[] { -2f, 198f, 398f, 598f, 798f, 998f }, symbols.ConvertAll(s => s.anchoredPosition.y), new Near());

        reel.StopSpinning();
        Assert.Same(symbols[3], reel.thirdSymbolFromTop);
        Assert.Equal(new[] { -400f, -200f, 0f, 200f, 400f, 600f }, symbols.ConvertAll(s => s.anchoredPosition.y), new Near());
    }

    private class Near : IEqualityComparer<float>
    {
        public bool Equals(float a, float b) => Mathf.Abs(a - b) < 1e-3f;
        public int GetHashCode(float f) => 0;
    }

    [Fact]
    public void FadeController()
    {
        FadeController fade = Scene.Make<FadeController>("Fade", f =>
        {
            f.gameObject.AddComponent<Image>().color = new Color(1f, 0f, 0f, 1f);
            f.isFadeIn = true;
        });
        Image image = fade.GetComponent<Image>();
        Host.Run(0.5f);
        Assert.Equal(0.5f, image.color.a, 3);
        Host.Run(0.6f);
        Assert.True(image.color.a <= 0f);
        Assert.False(image.enabled);
        Assert.False(fade.isFadeIn);
        Assert.Equal(1f, image.color.r);

        // OneFlash: up to opaque, then it hands over to the fade-in.
        fade.OneFlash();
        Assert.True(image.enabled);
        Host.Run(0.9f);
        Assert.InRange(image.color.a, 0.9f, 0.95f);
        Assert.False(fade.isFadeIn);
        Host.Run(0.2f);
        Assert.True(fade.isFadeIn);
        Assert.InRange(image.color.a, 0.85f, 0.99f);
        Host.Run(1.1f);
        Assert.True(image.color.a <= 0f);
        Assert.False(image.enabled);

        // OneFlash2: fades out, and the fade-in starts `time` seconds later.
        fade.OneFlash2();
        Host.Run(0.9f);
        Assert.False(fade.isFadeIn);
        Assert.True(image.enabled);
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
            e.fitMode = global::EndingSlideshow.FitMode.Cover;
        });
        Host.Frame();
        Assert.Same(s0, a.sprite);
        Assert.Equal(new Color(1, 1, 1, 1), a.color);
        Assert.Equal(0f, b.color.a);
        Assert.True(a.preserveAspect);
        Assert.Equal(120f, a.GetComponent<RectTransform>().sizeDelta.y, 3);

        // Hold 2 s, cross-fade 1.5 s.
        Host.Run(1.9f);
        Assert.Null(b.sprite);
        Host.Run(0.8f);
        Assert.Same(s1, b.sprite);
        Assert.InRange(b.color.a, 0.3f, 0.7f);
        Assert.Equal(1f, a.color.a + b.color.a, 3);
        Host.Run(0.9f);
        Assert.Equal(new Color(1, 1, 1, 1), b.color);
        Assert.Equal(0f, a.color.a);
        Assert.Equal(120f, b.GetComponent<RectTransform>().sizeDelta.y, 3);

        // Fast forward: hold 0.7 s, fade 0.5 s, back to the first sprite on A.
        show.isFastForward = true;
        Host.Run(1.3f);
        Assert.Same(s0, a.sprite);
        Assert.Equal(1f, a.color.a);
        Assert.Equal(0f, b.color.a);
        Assert.Equal(144f, a.GetComponent<RectTransform>().sizeDelta.y, 3);
    }

    [Fact]
    public void TimeManagerRouge()
    {
        TMP_Text label = new GameObject("Label").AddComponent<TMP_Text>();
        TimeManagerRouge timer = Scene.Make<TimeManagerRouge>("Timer", t => t.TimeText = label);
        timer.TimeWatch(true);
        Host.Frame(75.456f);
        Assert.Equal("01:15.45", label.text);

        timer.TimeWatch(false);
        Host.Run(1f);
        Assert.Equal("01:15.45", label.text);

        timer.Resettime();
        timer.TimerAppear();
        Assert.Equal("00:00.00", label.text);
    }
}
