/*
 * Checks tween-driven components by building each with Scene.Make, advancing simulated time with
 * Host.Run and Host.Frame, and asserting transforms, events and destruction at set moments. All
 * tests share the Host clock and scene, so each one starts from Host.Reset, and the Host
 * collection keeps them from overlapping.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class TweenTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this reset runs before every test.
    /// </summary>
    public TweenTests() { Host.Reset(); }

    static void Near(Vector3 expected, Vector3 actual, float tol = 0.01f)
        => Assert.True(Vector3.Distance(expected, actual) < tol, $"expected {expected}, got {actual}");

    static void Near(float expected, float actual, float tol = 0.01f) => Assert.InRange(actual, expected - tol, expected + tol);

    [Fact]
    public void RotateWithDOTween()
    {
        int starts = 0, ends = 0;
        var r = Scene.Make<RotateWithDOTween>("rotor", c => c.duration = 1f);
        r.onRotationStart.AddListener(() => starts++);
        r.onRotationEnd.AddListener(() => ends++);
        r.StartRotation();
        Host.Run(0.5f);
        r.StartRotation(); // kills the first (no end event) and adds 90 more from 45
        Host.Run(1f);
        Assert.Equal((2, 1), (starts, ends));
        // 45 plus 90 degrees about x gives 135. Quaternion.Angle compares orientations, so Euler
        // wrap-around in the reading cannot fail the check.
        Near(0f, Quaternion.Angle(Quaternion.Euler(135f, 0f, 0f), r.transform.rotation), 0.5f);
    }

    [Fact]
    public void ScaleAndDestroyDoTween()
    {
        int before = 0;
        var s = Scene.Make<ScaleAndDestroyDoTween>("pop");
        s.onBeforeDestroy.AddListener(() => before++);
        s.TriggerScaleAndDestroy();
        Host.Run(0.1f);
        // After 0.1 s the pop has grown to 1.1 times its size, before any destruction.
        Near(Vector3.one * 1.1f, s.transform.localScale);
        Host.Run(0.1f);
        Assert.Equal(1, before);
        // Unity's overloaded == reports a destroyed component as null even though the C# reference
        // remains.
        Assert.True(s == null);
    }

    [Fact]
    public void ScaleAndDestroyDoTweenV2()
    {
        var s = Scene.Make<ScaleAndDestroyDoTweenV2>("pop2");
        Host.Frame(); // Start falls back to its own object
        s.TriggerScaleFromZero();
        Host.Run(0.1f);
        Near(Vector3.one * 1.1f, s.transform.localScale);
        s.TriggerScaleToZero();
        Host.Run(0.1f);
        Near(Vector3.zero, s.transform.localScale);
        // Shrinking to zero leaves the object alive. Only the destroy trigger removes it.
        Assert.False(s == null);
        s.TriggerScaleAndDestroy();
        Host.Run(0.2f);
        Assert.True(s == null);
    }

    [Fact]
    public void ScaleAndDeactivateDoTweenV3()
    {
        int upDone = 0;
        // The listener is attached in setup, before activation, so it is in place when the
        // scale-up starts on its own.
        var v = Scene.Make<ScaleAndDeactivateDoTweenV3>("popup", c => c.onScaleUpComplete.AddListener(() => upDone++));
        // A new object starts at scale one, so zero here means activation itself zeroed the scale.
        Near(Vector3.zero, v.transform.localScale);
        Host.Run(0.3f);
        Near(Vector3.one, v.transform.localScale);
        Assert.Equal(1, upDone);
        v.PlayScaleDownAndDeactivate();
        Host.Run(0.3f);
        Near(Vector3.zero, v.transform.localScale);
        Assert.False(v.gameObject.activeSelf);
    }

    [Fact]
    public void MoveObjectTweenSimple()
    {
        var target = new Vector3(2f, 0f, 0f);
        var m = Scene.Make<MoveObjectTweenSimple>("slider", c => { c.targetPosition = target; c.moveDuration = 0.5f; });
        // One frame passes before shouldMove is set, so the component has had its first frame.
        Host.Frame();
        m.shouldMove = true;
        Host.Run(0.4f);
        // At 0.4 s of the 0.5 s move, the object is part way, neither at the origin nor at x = 2.
        Assert.InRange(m.transform.localPosition.x, 0.1f, 1.9f);
        Host.Run(0.25f);
        Near(target, m.transform.localPosition);
        m.shouldMove = false;
        Host.Run(0.65f);
        Near(Vector3.zero, m.transform.localPosition);
    }

    [Fact]
    public void Object2DBreathingAnim()
    {
        var sprite = new GameObject("sprite");
        var b = Scene.Make<Object2DBreathingAnim>("breather", c =>
        {
            c.targetObject = sprite;
            c.enableBreathing = true;
            c.rotationAmountY = 90f;
            c.duration = 1f;
        });
        Host.Frame();
        b.TriggerRotation();
        Host.Run(0.5f);
        Near(45f, sprite.transform.localEulerAngles.y, 0.1f); // InOutSine is half way at half time
        Host.Run(0.5f);
        Near(90f, sprite.transform.localEulerAngles.y, 0.1f);
        Near(1.1f, sprite.transform.localScale.x); // top of the breath after 1 s
        Near(0.02f, sprite.transform.localPosition.y, 0.0035f); // set only once off by more than ~0.003
    }

    [Fact]
    public void Object2DAttackAnim()
    {
        var sword = new GameObject("sword");
        var a = Scene.Make<Object2DAttackAnim>("attacker", c => c.targetObject = sword);
        Host.Frame();
        a.TriggerAttack(0);
        Host.Run(0.22f);
        // 0.22 s into attack 0, the sword holds its guard pose.
        Near(new Vector3(-0.08f, 0.4f, 0f), sword.transform.localPosition);
        Near(330f, sword.transform.localEulerAngles.z, 0.1f);
        Host.Run(0.3f);
        // By 0.52 s the sword is back at rest in both position and rotation.
        Near(Vector3.zero, sword.transform.localPosition);
        Near(0f, Quaternion.Angle(Quaternion.identity, sword.transform.localRotation), 0.1f);
        // Index 9 is checked only for leaving the sword at the origin after 0.3 s.
        a.TriggerAttack(9);
        Host.Run(0.3f);
        Near(Vector3.zero, sword.transform.localPosition);
        a.speedMultiplier = 1.1f; // 1.1 times as fast: the guard pose at 0.2 s
        a.TriggerAttack(0);
        // 0.2 s at 1.1 times speed covers 0.22 s of the attack, which is the same pose as the
        // first check.
        Host.Run(0.2f);
        Near(new Vector3(-0.08f, 0.4f, 0f), sword.transform.localPosition);
    }

    [Fact]
    public void RotatingBlades()
    {
        int down = 0, up = 0;
        var r = Scene.Make<RotatingBlades>("blades", c =>
        {
            c.bladePrefab = Host.Prefab("blade");
            c.bladeCount = 3;
            c.waitTime = 1f;
            c.rotationDuration = 1f;
            c.rotationAngle = 90f;
        });
        r.onSwingDown.AddListener(() => down++);
        r.onSwingUp.AddListener(() => up++);
        r.InitializeBlades();
        var blades = r.transform.Cast<Transform>().ToList();
        // Three blades become children spaced 1.5 apart along local x: 0, 1.5 and 3.
        Assert.Equal(new[] { 0f, 1.5f, 3f }, blades.Select(b => b.localPosition.x));
        // Just past the 1 s wait, the swing down has started: one down event and no up event yet.
        Host.Run(1.05f);
        Assert.Equal((1, 0), (down, up));
        // 2.15 s in all covers the 1 s wait and the 1 s swing, so the up event has fired and the
        // parent sits at 90 degrees about y.
        Host.Run(1.1f);
        Assert.Equal(1, up);
        Near(90f, r.transform.eulerAngles.y, 0.1f);
        r.gameObject.SetActive(false);
        // Deactivation destroys the blades, and a frame passes because Unity finishes destroying
        // objects at the end of the frame.
        Host.Frame();
        Assert.All(blades, b => Assert.True(b == null));
        Assert.True(r.transform.rotation == Quaternion.identity);
    }

    [Fact]
    public void EmoteController()
    {
        var emotes = new[] { new GameObject("e1"), new GameObject("e2"), new GameObject("e3") };
        foreach (var e in emotes) e.SetActive(false);
        var ec = Scene.Make<EmoteController>("emotes", c => { c.emote1 = emotes[0]; c.emote2 = emotes[1]; c.emote3 = emotes[2]; });
        ec.ShowEmote1();
        Host.Run(0.5f);
        Near(Vector3.one, emotes[0].transform.localScale);
        Host.Run(3.6f);
        Assert.False(emotes[0].activeSelf);
        ec.ShowEmote1();
        Host.Run(1f);
        ec.ShowEmote2(); // higher priority: emote 1 pops out, then emote 2 pops in
        ec.ShowEmote1(); // lower: ignored
        Host.Run(1.1f);
        // After 1.1 s the higher-priority emote 2 has replaced emote 1 and reached full scale.
        Assert.False(emotes[0].activeSelf);
        Assert.True(emotes[1].activeSelf);
        Near(Vector3.one, emotes[1].transform.localScale);
        Host.Run(4f);
        ec.ShowEmote1();
        Host.Run(1f);
        ec.ShowEmote3();
        Host.Run(0.2f);
        ec.ShowEmote2(); // while emote 1 still hides for emote 3: emote 2 takes over the switch
        Host.Run(0.1f);
        ec.ShowEmote3(); // lower than emote 2: ignored
        Host.Run(4.25f);
        ec.ShowEmote1(); // emote 2 still plays
        Host.Run(0.1f);
        // 0.1 s after the ignored request, emote 2 is still the only one shown.
        Assert.False(emotes[0].activeSelf);
        Assert.True(emotes[1].activeSelf);
    }

    [Fact]
    public void TackleActionA()
    {
        GameObject[] targets = { Scene.Object("a", new Vector3(4f, 0f, 0f), "Enemy"), Scene.Object("b", new Vector3(0f, 0f, 4f), "Enemy") };
        var t = Scene.Make<TackleActionA>("tackler", c => { c.targetTag = "Enemy"; c.moveSpeed = 1f; c.stopTime = 0.5f; });
        Host.Run(1.02f);
        // Which target comes first is not fixed, so Single finds whichever one the tackler reached
        // and fails if it reached none or both.
        GameObject reached = targets.Single(g => Vector3.Distance(g.transform.position, t.transform.position) < 0.01f);
        // Starting at the origin, the tackler faces its target, so its forward equals the target's
        // normalized position.
        Near(reached.transform.position.normalized, t.transform.forward);
        reached.transform.position = new Vector3(-4f, 0f, 0f); // the next leg goes to either, both away from here
        Host.Run(2f); // stopTime, stopTime, then the next leg
        Assert.Single(targets, g => Vector3.Distance(g.transform.position, t.transform.position) < 0.01f);
    }

    [Fact]
    public void AtackSkillBoomerang()
    {
        var owner = new GameObject("owner");
        // The owner is set in setup, before activation starts the throw.
        var b = Scene.Make<AtackSkillBoomerang>("boomerang", c => c.SetOwner(owner.transform));
        Host.Run(0.5f);
        Near(new Vector3(0f, 0f, 5f), b.transform.position);
        float peak = 0f;
        // Steps frame by frame until the boomerang is destroyed, capped at 100 frames, and records
        // the largest scale seen.
        for (int i = 0; i < 100 && b != null; i++)
        {
            Host.Frame();
            if (b != null) peak = Mathf.Max(peak, b.transform.localScale.x);
        }
        Near(2f, peak);
        Assert.True(b == null);
    }

    [Fact]
    public void BoomerangLauncher()
    {
        var prefab = Host.Prefab("boomerang");
        // The clone must carry the boomerang component for the lookup below to find it.
        prefab.AddComponent<AtackSkillBoomerang>();
        var l = Scene.Make<BoomerangLauncher>("launcher", c => { c.boomerangPrefab = prefab; c.launchPoint = c.transform; c.speed = 20f; c.maxDistance = 4f; });
        l.LaunchBoomerang();
        var clone = Object.FindObjectOfType<AtackSkillBoomerang>();
        Assert.Equal(20f, clone.speed);
        Host.Run(0.2f);
        // 0.2 s at speed 20 covers 4 units, which is the maxDistance.
        Near(4f, clone.transform.position.magnitude);
        Assert.InRange(Vector3.Angle(Vector3.forward, clone.transform.position), 0f, 15.01f);
        Host.Run(2f);
        Assert.True(clone == null);
    }
}
