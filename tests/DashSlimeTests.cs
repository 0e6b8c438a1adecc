/*
 * Checks dash, patrol, bounce and slime-splitting components by running the shared host for set
 * times and comparing positions, rotations, event counts and scene contents. Each test places a
 * tagged target with Scene.Object, builds the component with Scene.Make, then alternates Host.Run
 * with assertions. Expected values are therefore tied to the total time since the scene began.
 * PeakY samples height every frame for bounce arcs, and Near compares vectors within a tolerance.
 * Several tests disable and re-enable a component to check that it holds still and then resumes.
 */
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class DashSlimeTests
{
    public DashSlimeTests() { Host.Reset(); }

    /// <summary>
    /// Strict less-than, so a distance exactly equal to tol fails. The default tolerance is 0.01.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tol = 0.01f)
        => Assert.True(Vector3.Distance(expected, actual) < tol, $"expected {expected}, got {actual}");

    /// <summary>Runs frames for that long and returns the highest y the transform reached.</summary>
    static float PeakY(Transform t, float seconds)
    {
        float peak = float.MinValue;
        // The count assumes 0.02 s per frame, so 1.5 s gives 75 frames and 0.5 s gives 25.
        for (int i = 0; i < Mathf.RoundToInt(seconds / 0.02f); i++) { Host.Frame(); peak = Mathf.Max(peak, t.position.y); }
        return peak;
    }

    [Fact]
    public void DashBetweenPoints()
    {
        Scene.Object("target", Vector3.zero, "Player");
        var d = Scene.Make<DashBetweenPoints>("dasher", c => Host.Set(c, "targetTag", "Player"));
        // At one unit per second along x, it is at 2.5 after 2.5 s, at 5 after 5 s, back at 0
        // after 10 s and at -2.5 after 12.5 s. The yaw turns from 90 to -90 with the direction.
        Host.Run(2.5f);
        Near(new Vector3(2.5f, 0f, 0f), d.transform.position);
        Assert.Equal(Quaternion.Euler(0f, 90f, 0f), d.transform.rotation);
        Host.Run(2.5f);
        Near(new Vector3(5f, 0f, 0f), d.transform.position);
        Host.Run(5f);
        Near(Vector3.zero, d.transform.position);
        Host.Run(2.5f);
        Near(new Vector3(-2.5f, 0f, 0f), d.transform.position);
        Assert.Equal(Quaternion.Euler(0f, -90f, 0f), d.transform.rotation);
    }

    [Fact]
    public void DashBetweenPointsV2()
    {
        // There are two Enemy-tagged objects, and the dashes centre on the one at the origin, not
        // the one at x = 30.
        Scene.Object("far", new Vector3(30f, 0f, 0f), "Enemy");
        Scene.Object("near", Vector3.zero, "Enemy");
        // Starting one unit up, the dasher keeps y = 1 on every leg.
        var d = Scene.Make<DashBetweenPointsV2>("dasher", c => { c.transform.position = Vector3.up; c.targetTag = "Enemy"; });
        Host.Run(2.5f);
        Assert.Equal(Quaternion.Euler(0f, 90f, 0f), d.transform.rotation);
        Host.Run(2.5f);
        Near(new Vector3(5f, 1f, 0f), d.transform.position);
        Host.Run(5f);
        Near(new Vector3(0f, 1f, 0f), d.transform.position);
        Host.Run(5f);
        Near(new Vector3(-5f, 1f, 0f), d.transform.position);
    }

    [Fact]
    public void DashBetweenPointsV3()
    {
        int reached = 0, counted = 0;
        GameObject target = Scene.Object("target", Vector3.zero, "Player");
        var d = Scene.Make<DashBetweenPointsV3>("patrol", c =>
        {
            c.targetTag = "Player";
            // With 0.75, a check counts while the dasher is within 0.75 of the target. Checks 0.5
            // apart at distances 0 and 0.5 count, but 1.0 does not.
            c.triggerDistance = 0.75f;
            c.onReachTarget.AddListener(() => reached++);
            c.onCountReached.AddListener(() => counted++);
        });
        // The run reaches +5 after 5 s, the end of the first outward leg.
        Host.Run(5f);
        Near(new Vector3(5f, 0f, 0f), d.transform.position);
        Assert.Equal(2, reached); // checked at 0 and 0.5 s on the way out
        Host.Run(10f);
        Near(new Vector3(-5f, 0f, 0f), d.transform.position);
        Assert.Equal((5, 0), (reached, counted)); // 9.5, 10 and 10.5 s passing the target
        // After another full leg back to +5 at 25 s, onCountReached has fired once.
        Host.Run(10f);
        Near(new Vector3(5f, 0f, 0f), d.transform.position);
        Assert.Equal(1, counted);
        // Disabled for 1 s, the dasher holds still at +5.
        d.enabled = false;
        Host.Run(1f);
        Near(new Vector3(5f, 0f, 0f), d.transform.position);
        d.enabled = true;
        Host.Run(6f);
        Assert.Equal(11, reached); // one proximity check again: 30.5, 31 and 31.5 s
        // Lowering maxCount to 1 while moving the target checks that the count still completes at
        // the end of the running leg.
        d.maxCount = 1;
        target.transform.position = Vector3.right; // the points move while the leg to -5 runs
        Host.Run(4.5f); // reaches -5 at 36 s
        Assert.Equal(2, counted);
    }

    [Fact]
    public void DashBetweenPointsV4()
    {
        int reached = 0, counted = 0;
        Scene.Object("target", Vector3.zero, "Player");
        var d = Scene.Make<DashBetweenPointsV4>("patrol", c =>
        {
            c.targetTag = "Player";
            c.onReachTarget.AddListener(() => reached++);
            c.onCountReached.AddListener(() => counted++);
        });
        // The starting point -5 is already set before any frame runs.
        Near(new Vector3(-5f, 0f, 0f), d.transform.position);
        Host.Run(5f);
        Near(Vector3.zero, d.transform.position);
        Assert.Equal(1, reached);
        Host.Run(7f);
        // The tolerance widens to 0.05 for this point.
        Near(new Vector3(5f, 0f, 0f), d.transform.position, 0.05f);
        // At 35.8 s the count has not fired; by 36 s it has.
        Host.Run(23.8f);
        Assert.Equal((3, 0), (reached, counted)); // target at 5, 17 and 29 s
        Host.Run(0.2f);
        Assert.Equal(1, counted);
        d.enabled = false;
        Vector3 at = d.transform.position;
        Host.Run(1f);
        Near(at, d.transform.position);
        d.enabled = true;
        Host.Run(6f);
        d.enabled = false; // in the pause at the target
        Host.Run(3f);
        // While disabled in the pause it stays at the target. After re-enabling it is still there
        // 5 s later, and reached has risen to 5.
        Near(Vector3.zero, d.transform.position);
        d.enabled = true;
        Host.Run(5f);
        Near(Vector3.zero, d.transform.position);
        Assert.Equal(5, reached);
    }

    [Fact]
    public void SlimeBounceV1Dossun()
    {
        Scene.Object("target", new Vector3(6f, 0f, 0f), "Target");
        var s = Scene.Make<SlimeBounceV1Dossun>("slime");
        // One 1.5 s hop peaks at 3 and lands on the target at x = 6. The next hop carries it 6
        // further to x = 12.
        Assert.InRange(PeakY(s.transform, 1.5f), 2.95f, 3.01f);
        Near(new Vector3(6f, 0f, 0f), s.transform.position);
        Host.Run(1.5f);
        Near(new Vector3(12f, 0f, 0f), s.transform.position);
    }

    [Fact]
    public void SlimeBounceV2()
    {
        Scene.Object("target", new Vector3(6f, 0f, 0f), "Target");
        var s = Scene.Make<SlimeBounceV2>("slime");
        // The first hop peaks at 5 and the second at 3, landing at x = 12 after the two.
        Assert.InRange(PeakY(s.transform, 1.5f), 4.95f, 5.01f);
        Assert.InRange(PeakY(s.transform, 1.5f), 2.95f, 3.01f);
        Near(new Vector3(12f, 0f, 0f), s.transform.position);
    }

    [Fact]
    public void SlimeController()
    {
        // The prefab carries its own SlimeController with bounceCount 3 and the Slime tag, so
        // spawned copies are found by tag.
        GameObject prefab = Host.Prefab("slime");
        prefab.tag = "Slime";
        prefab.AddComponent<SlimeController>().bounceCount = 3;
        var s = Scene.Make<SlimeController>("slime", c => c.slimePrefab = prefab);
        // Each 0.5 s window peaks at 7 for two hops. The third stays on the ground.
        Assert.InRange(PeakY(s.transform, 0.5f), 6.95f, 7.01f);
        Assert.InRange(PeakY(s.transform, 0.5f), 6.95f, 7.01f);
        Assert.InRange(PeakY(s.transform, 0.5f), -0.01f, 0.01f); // two hops only
        // Split makes two tagged copies at 0.75 scale, at y = 0.1 and within 2 of the origin
        // horizontally. The original is untagged, so it is not counted.
        s.Split();
        GameObject[] clones = GameObject.FindGameObjectsWithTag("Slime");
        Assert.Equal(2, clones.Length);
        Assert.All(clones, c =>
        {
            Near(Vector3.one * 0.75f, c.transform.localScale);
            Assert.Equal(0.1f, c.transform.position.y, 3);
            Assert.InRange(new Vector2(c.transform.position.x, c.transform.position.z).magnitude, 0f, 2f);
        });
        // A second Split adds no slimes and writes exactly one Log line.
        s.Split();
        Assert.Single(Host.Logs, l => l.StartsWith("Log:"));
        Assert.Equal(2, GameObject.FindGameObjectsWithTag("Slime").Length);
        // The clones start at y = 0.1, so each of their three hops peaks near 7.1 and they land
        // back at 0.1.
        for (int hop = 0; hop < 3; hop++) Assert.InRange(PeakY(clones[0].transform, 0.5f), 7.05f, 7.11f);
        Assert.InRange(PeakY(clones[0].transform, 0.5f), 0.09f, 0.11f); // bounceCount 3: three hops
    }

    [Fact]
    public void SlimeControllerV2()
    {
        GameObject prefab = Host.Prefab("slime");
        prefab.AddComponent<SlimeControllerV2>().maxSizeForSplit = 1f;
        // The manager spawns its one slime on the first frame.
        var m = Scene.Make<SlimeManager>("manager", c => { c.slimePrefab = prefab; c.initialSlimeCount = 1; });
        Host.Frame();
        var slime = m.GetComponentInChildren<SlimeControllerV2>();
        Vector3 at = slime.transform.position;
        slime.Split();
        // Filtering to objects with no parent keeps only the clones, which sit at the original x
        // minus 2 and plus 2.
        var clones = Object.FindObjectsOfType<SlimeControllerV2>().Where(c => c.transform.parent == null).ToArray();
        Assert.Equal(2, clones.Length);
        Assert.All(clones, c => Near(Vector3.one * 0.75f, c.transform.localScale));
        Assert.Equal(new[] { at.x - 2f, at.x + 2f }, clones.Select(c => c.transform.position.x).OrderBy(x => x).ToArray());
        Assert.Equal(3, m.transform.childCount);
        slime.Split(); // within the cooldown
        Assert.Equal(2, Object.FindObjectsOfType<SlimeControllerV2>().Count(c => c.transform.parent == null));
        Assert.Equal(3, m.transform.childCount);
    }

    [Fact]
    public void SlimeManager()
    {
        GameObject prefab = Host.Prefab("slime");
        prefab.AddComponent<SlimeControllerV2>();
        var m = Scene.Make<SlimeManager>("manager", c => { c.slimePrefab = prefab; c.transform.position = new Vector3(10f, 5f, -10f); });
        Host.Frame();
        // Without initialSlimeCount set, the first frame makes five children. Each lies within 2
        // of the manager on x and z, at a height of 0.5..2, regardless of the manager's y = 5.
        Assert.Equal(5, m.transform.childCount);
        var field = typeof(SlimeControllerV2).GetField("slimeManager", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
        foreach (Transform child in m.transform)
        {
            Vector3 p = child.position;
            Assert.InRange(p.x, 8f, 12f);
            Assert.InRange(p.z, -12f, -8f);
            Assert.InRange(p.y, 0.5f, 2f);
            // Reads the private slimeManager field to check that each spawned slime points back to
            // this manager.
            Assert.Same(m, field.GetValue(child.GetComponent<SlimeControllerV2>()));
        }
    }
}
