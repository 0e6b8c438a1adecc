using System.Collections.Generic;
using StandIn;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests in the same xUnit collection run one after another, which these need because Host keeps
/// static scene state.
/// </summary>
[Collection("Host")]
public class TweenJobsTests
{
    /// <summary>
    /// xUnit builds a new instance for every test, so each test starts from a freshly reset host
    /// and its first scene.
    /// </summary>
    public TweenJobsTests() { Host.Reset(); }

    /// <summary>
    /// The tolerance bounds the straight-line distance, not each axis: an error of 0.03 on two axes
    /// is about 0.042 and still passes.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tol = 0.05f)
        => Assert.True(Vector3.Distance(expected, actual) < tol, $"expected {expected}, got {actual}");

    /// <summary>Asserts the recorded path passes each point, in this order.</summary>
    static void Visits(List<Vector3> path, params Vector3[] points)
    {
        // at only moves forward, so each point must match at or after the sample that matched the
        // one before it. The same sample can serve two equal consecutive points, so a path [A, B]
        // passes for points A, A.
        int at = 0;
        foreach (Vector3 p in points)
        {
            while (at < path.Count && Vector3.Distance(path[at], p) > 0.05f) at++;
            // Fails as soon as no remaining sample lies within 0.05 of the point; an empty points
            // list asserts nothing.
            Assert.True(at < path.Count, $"path does not reach {p} in order");
        }
    }

    /// <summary>
    /// The tests later find the spawned objects by this tag, with FindWithTag and
    /// FindGameObjectsWithTag.
    /// </summary>
    static GameObject Prefab(string name, string tag)
    {
        GameObject prefab = Host.Prefab(name);
        prefab.tag = tag;
        return prefab;
    }

    [Fact]
    public void OrbitingObjectsV3()
    {
        GameObject enemy = Scene.Object("Enemy", new Vector3(10, 0, 0), "Enemy");
        int throws = 0, tracks = 0;
        var orbit = Scene.Make<OrbitingObjectsV3>("Orbit", o =>
        {
            o.orbitPrefab = Host.Prefab("Orb");
            o.scaleUpTime = 0.5f;
            o.delayBeforeThrow = 0.5f;
            o.targetThrow = true;
            o.onThrowStart.AddListener(() => throws++);
            o.onTrackStart.AddListener(() => tracks++);
        });
        orbit.GenerateOrbitingObjects();
        Transform ring = GameObject.Find("OrbitParent").transform;
        // The ring starts with three children at zero scale; 0.6 s is past scaleUpTime 0.5, so the
        // last child is expected at full size.
        Assert.Equal(3, ring.childCount);
        Assert.Equal(Vector3.zero, ring.GetChild(0).localScale);
        Host.Run(0.6f);
        Assert.Equal(Vector3.one, ring.GetChild(2).localScale);
        Assert.Equal(0, throws);
        // 1.1 s in all covers the 0.5 s scale-up plus the 0.5 s throw delay, so exactly one throw
        // has started.
        Host.Run(0.5f);
        Assert.Equal(1, throws);
        float x = ring.position.x;
        Host.Frame();
        // After the throw, one frame is expected to move the ring 0.2 units (10 × 0.02) along x
        // toward the enemy at x = 10.
        Assert.Equal(x + 10f * 0.02f, ring.position.x, 3);

        // Shrink and destroy: the children 0.1 s apart, the parent last.
        var parts = new List<GameObject> { ring.GetChild(0).gameObject, ring.GetChild(1).gameObject, ring.GetChild(2).gameObject, ring.gameObject };
        var died = new float[4];
        orbit.ManualDestroyTargetObjectAnim(0.1f);
        for (int f = 0; f < 30; f++)
        {
            Host.Frame();
            // Records the time of the first frame in which each part compares equal to null,
            // meaning destroyed.
            for (int i = 0; i < 4; i++) if (died[i] == 0f && parts[i] == null) died[i] = Time.time;
        }
        // Consecutive gaps must lie near the 0.1 s interval passed in, in the order child 0, 1, 2,
        // then the parent.
        for (int i = 1; i < 4; i++) Assert.InRange(died[i] - died[i - 1], 0.09f, 0.13f);

        // Track: the new ring follows the target where it goes.
        orbit.targetThrow = false;
        orbit.targetTrack = true;
        orbit.GenerateOrbitingObjects();
        Host.Run(1.2f);
        Assert.Equal(1, tracks);
        enemy.transform.position = new Vector3(0, 0, 10);
        ring = GameObject.Find("OrbitParent").transform;
        Vector3 from = ring.position;
        Host.Frame();
        // After the enemy jumps to (0, 0, 10), the ring's one-frame step must be 0.2 units
        // pointing from its old position at the new spot.
        Near((enemy.transform.position - from).normalized * 0.2f, ring.position - from, 0.001f);

        // Destroyed during the throw delay: the throw never comes.
        orbit.targetTrack = false;
        orbit.targetThrow = true;
        orbit.GenerateOrbitingObjects();
        // 0.7 s is still inside the 1 s before a throw, so destroying now must keep throws at 1.
        Host.Run(0.7f);
        orbit.ManualDestroyOrbitingObjects();
        Host.Run(0.6f);
        Assert.Equal(1, throws);

        // Generated again while the shrink-destroy runs: the new ring stays.
        orbit.GenerateOrbitingObjects();
        Host.Run(0.1f);
        orbit.ManualDestroyTargetObjectAnim(0.1f);
        Host.Frame();
        // The new ring is generated one frame after the shrink-destroy starts, and the test
        // expects it still to have three children 0.5 s later.
        orbit.GenerateOrbitingObjects();
        Host.Run(0.5f);
        Assert.Equal(3, GameObject.Find("OrbitParent").transform.childCount);
    }

    [Fact]
    public void TargetWarningCurve()
    {
        Scene.Object("Player", new Vector3(10, 3, 0), "Player");
        var warning = Scene.Make<TargetWarningCurve>("Curve", w =>
        {
            w.warningPrefab = Prefab("Warning", "Warning");
            w.bulletPrefab = Prefab("Bullet", "Bullet");
        });
        warning.StartWarning();
        Host.Run(1f);
        GameObject[] markers = GameObject.FindGameObjectsWithTag("Warning");
        Assert.Equal(5, markers.Length);
        // Spaced 2 apart along the line to the target, flattened to this object's height.
        Vector3 step = new Vector3(10, 3, 0).normalized * 2f;
        // Worked numbers: |(10, 3, 0)| ≈ 10.44, so step ≈ (1.916, 0.575, 0). Dropping y leaves
        // markers at x ≈ 0, 1.92, 3.83, 5.75, 7.66.
        for (int i = 0; i < 5; i++) Near(new Vector3(step.x * i, 0, 0), markers[i].transform.position, 0.001f);
        Near(Vector3.right, warning.transform.forward, 0.001f);
        Vector3 last = markers[4].transform.position;
        Host.Run(6f);
        // Six seconds on, the bullet has stopped on the last marker and every marker is destroyed.
        Near(last, GameObject.FindWithTag("Bullet").transform.position, 0.001f);
        Assert.All(markers, m => Assert.True(m == null));

        warning.StartWarning();
        Host.Run(5.5f); // the bullet is on its last leg: a new run's markers outlive the old run's end
        warning.StartWarning();
        Host.Run(1.4f);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Warning").Length);
    }

    [Fact]
    public void TargetWarningVstraight()
    {
        Scene.Object("Player", new Vector3(6, 5, 8), "Player");
        var warning = Scene.Make<TargetWarningVstraight>("Straight", w =>
        {
            w.warningPrefab = Prefab("Warning", "Warning");
            w.bulletPrefab = Prefab("Bullet", "Bullet");
        });
        warning.StartWarning();
        // The target is flattened to (6, 0, 8), length 10, giving a facing of (0.6, 0, 0.8) as
        // soon as StartWarning returns.
        Near(new Vector3(0.6f, 0, 0.8f), warning.transform.forward, 0.001f);
        Host.Run(1.9f);
        GameObject[] markers = GameObject.FindGameObjectsWithTag("Warning");
        Assert.Equal(5, markers.Length);
        var spots = new Vector3[5];
        for (int i = 0; i < 5; i++)
        {
            spots[i] = markers[i].transform.position;
            Near(new Vector3(0.6f, 0, 0.8f) * (2f * i), spots[i], 0.001f);
        }
        Transform bullet = GameObject.FindWithTag("Bullet").transform;
        var path = new List<Vector3>();
        for (int f = 0; f < 250; f++)
        {
            Host.Frame();
            path.Add(bullet.position);
            if (f == 40) Assert.All(markers, m => Assert.True(m == null)); // 2 s after each was made
        }
        // The bullet's 250 recorded positions must pass the five marker spots in the order they
        // were made.
        Visits(path, spots);

        warning.StartWarning();
        Host.Run(5.5f); // the bullet is on its last leg: a new run's markers outlive the old run's end
        warning.StartWarning();
        Host.Run(1.4f);
        Assert.Equal(5, GameObject.FindGameObjectsWithTag("Warning").Length);
    }

    [Fact]
    public void StakeSummoner()
    {
        GameObject player = Scene.Object("Player", Vector3.zero, "Player");
        int stakes = 0, sparks = 0, loops = 0;
        var summoner = Scene.Make<StakeSummoner>("Summoner", s =>
        {
            s.stakePrefab = Prefab("Stake", "Stake");
            s.electricityPrefab = Prefab("Spark", "Spark");
            // Equal minimum and maximum fix the round at exactly three stakes.
            s.minStakes = s.maxStakes = 3;
            s.loopCount = 1;
            s.onStakeSummoned.AddListener(() => stakes++);
            s.onElectricitySummoned.AddListener(() => sparks++);
            s.onLoopsCompleted.AddListener(() => loops++);
        });
        // The player moves on, so each stake lands somewhere else.
        Vector3[] at = { Vector3.zero, new Vector3(5, 0, 0), new Vector3(5, 0, 5) };
        player.transform.position = at[1];
        Host.Run(1.5f);
        player.transform.position = at[2];
        Host.Run(1.7f);
        // Stakes land where the player stood at each summon, at 0, 1.5 and 3.2 s, and the single
        // spark appears after the third.
        Assert.Equal((3, 1), (stakes, sparks));
        Transform spark = GameObject.FindWithTag("Spark").transform;
        var path = new List<Vector3> { spark.position };
        // The 10 s guard ends the loop if onLoopsCompleted never fires, so the next assert fails
        // instead of the test hanging.
        while (loops == 0 && Time.time < 10f)
        {
            Host.Frame();
            path.Add(spark.position);
        }
        Assert.Equal(1, loops);
        // The spark runs out along the stakes and back: (5,0,0), (5,0,5), (5,0,0), then the
        // origin.
        Visits(path, at[1], at[2], at[1], at[0]);
        Host.Run(0.4f);
        Assert.Null(GameObject.FindWithTag("Stake"));
        Assert.Null(GameObject.FindWithTag("Spark"));

        // A new round starts on enable; disabling clears its stakes.
        summoner.enabled = false;
        summoner.enabled = true;
        // The fourth stake is counted inside the enable call itself, before any frame runs.
        Assert.Equal(4, stakes);
        summoner.enabled = false;
        Host.Run(0.4f);
        Assert.Null(GameObject.FindWithTag("Stake"));
    }

    [Fact]
    public void ChainLightningAttack()
    {
        GameObject enemy = Scene.Object("Enemy", new Vector3(4, 2, 0), "Enemy");
        int events = 0;
        var chain = Scene.Make<ChainLightningAttack>("Chain", c =>
        {
            c.transform.position = new Vector3(0, 2, 0);
            c.onMoveEvent.AddListener(() => events++);
        });
        Host.Run(1.04f);
        // Starting at (0, 2, 0) with the enemy at (4, 2, 0), the first move is expected to stop
        // one unit past it.
        Near(new Vector3(5, 2, 0), chain.transform.position, 0.001f);
        Assert.Contains("Log: Attacking Enemy", Host.Logs);
        // Back past it to (3,2,0) and on to (5,2,0): 0.4 s each, 0.5 s pauses; the third move raises the event.
        Host.Run(2.5f);
        Assert.Equal(1, events);
        Object.Destroy(enemy);
        Host.Run(1.5f);
        Assert.Contains("Log: Moved to random position", Host.Logs);
        // With no enemy left, the fallback target is placed at the attacker's height, y = 2.
        Assert.Equal(2f, GameObject.Find("RandomTarget").transform.position.y);
        // Move after move without a target, one fallback object is kept.
        Host.Run(5f);
        // Only one object named RandomTarget may exist after several fallback moves.
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "RandomTarget");
    }

    [Fact]
    public void ChainLightningAttackV2()
    {
        GameObject enemy = Scene.Object("Enemy", new Vector3(3, 4, 0), "Enemy");
        var chain = Scene.Make<ChainLightningAttackV2>("Chain");
        Host.Run(1.24f);
        // Past the target along the line to it, height included: 6 units at speed 5.
        Near(new Vector3(3.6f, 4.8f, 0), chain.transform.position, 0.001f);
        Near(new Vector3(0.6f, 0.8f, 0), chain.transform.forward, 0.001f);
        Assert.Contains("Log: Attacking Enemy", Host.Logs);
        Object.Destroy(enemy);
        Host.Run(6f);
        Assert.Single(Object.FindObjectsOfType<GameObject>(), g => g.name == "RandomTarget");
    }

    [Fact]
    public void TopDownRandomMoveAttackV2()
    {
        GameObject enemy = Scene.Object("Enemy", new Vector3(10, 5, 0), "Enemy");
        var direct = Scene.Make<TopDownRandomMoveAttackV2>("Direct");
        var zigzag = Scene.Make<TopDownRandomMoveAttackV2>("Zigzag", z => z.isZigzag = true);
        int frames = 0, still = 0;
        bool aside = false;
        // The loop stops when the zigzag reaches (10, 0, 0) exactly, or after 400 frames if it
        // never does.
        while (zigzag.transform.position != new Vector3(10, 0, 0) && frames < 400)
        {
            Vector3 before = zigzag.transform.position;
            Host.Frame();
            frames++;
            // The enemy moves at frame 100, yet the direct mover is expected at the old spot at
            // frame 250, since its running tween keeps its original end.
            if (frames == 100) enemy.transform.position = new Vector3(10, 5, 10);
            // Direct: there after `speed` seconds, at its own height.
            if (frames == 250) Near(new Vector3(10, 0, 0), direct.transform.position);
            // Frames without movement count the waypoint pauses: six 0.2 s stops should give about
            // 60 still frames.
            if (zigzag.transform.position == before) still++;
            aside |= zigzag.transform.position.z > 0.5f;
        }
        // Zigzag: 5 s of path off to one side, standing 0.2 s at each of the 6 waypoints before the last.
        Assert.InRange(Time.time, 6f, 6.5f);
        Assert.InRange(still, 55, 70);
        Assert.True(aside);
        // Direct's next tween heads for where the target is now.
        Assert.True(direct.transform.position.z > 1f);
        // Disabled: the tween holds; enabled again: it goes on.
        zigzag.enabled = false;
        Vector3 held = zigzag.transform.position;
        Host.Run(1f);
        Assert.Equal(held, zigzag.transform.position);
        zigzag.enabled = true;
        Host.Run(1f);
        Assert.NotEqual(held, zigzag.transform.position);
    }
}
