/*
 * Exercises movement, orbit and spawning components in a simulated loop. Each test builds objects
 * with Scene.Make or Scene.Object and advances time with Host.Frame or Host.Run. It then asserts
 * positions, rotations, scales, log lines or event counts. Many checks depend on exact elapsed
 * time, so the durations passed to Host.Run land just past a step of the behaviour under test.
 * Unity defers Object.Destroy to the end of the frame, which is why several tests see an object
 * still present right after a destroy call and gone one frame later.
 */
using System.Collections.Generic;
using System.Linq;
using Gamekit2D;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class CoreJobsTests
{
    public CoreJobsTests() { Host.Reset(); }

    /// <summary>
    /// Gives a point on a horizontal circle: forward turned by angle about Y and scaled by radius,
    /// so Ring(90, 2) is (2, 0, 0) and Ring(0, 3) is (0, 0, 3).
    /// </summary>
    private static Vector3 Ring(float angle, float radius) => Quaternion.Euler(0, angle, 0) * Vector3.forward * radius;
    /// <summary>
    /// Gives the distance in the XZ plane, ignoring height.
    /// </summary>
    private static float Flat(Vector3 v) => new Vector2(v.x, v.z).magnitude;
    /// <summary>
    /// Enumerating a Transform yields only its direct children, in sibling order.
    /// </summary>
    private static Transform[] Children(Transform t) => t.Cast<Transform>().ToArray();
    private static GameObject[] Clones(string name) => Object.FindObjectsOfType<GameObject>().Where(g => g.name == name + "(Clone)").ToArray();

    [Fact]
    public void OrbitingObjects()
    {
        OrbitingObjects orbit = Scene.Make<OrbitingObjects>("Orbit", o => { o.orbitPrefab = Host.Prefab("Ball"); o.transform.position = Vector3.right; });
        orbit.GenerateOrbitingObjects();
        Transform[] balls = Children(orbit.transform);
        // Right after generation, ball 1 sits 120 degrees round at radius 3 from the centre at (1,
        // 0, 0), so the balls are spaced 120 degrees apart.
        Assert.Equal(Vector3.right + Ring(120, 3), balls[1].position);
        Host.Run(0.5f);
        // The last Update ran at t = 0.48: distance Lerp(2, 4, 0.48), turned 0.48 * 50 degrees.
        Assert.Equal(Vector3.right + Ring(240 + 24, 2.96f), balls[2].position);
        // The balls survive the destroy call until the frame ends; after that all are gone and the
        // centre has no children left.
        orbit.DestroyOrbitingObjects();
        Assert.True(balls[0] != null);
        Host.Frame();
        Assert.All(balls, b => Assert.True(b == null));
        Assert.Equal(0, orbit.transform.childCount);
    }

    [Fact]
    public void GenerateOrbitingObjectsV2()
    {
        Scene.Object("Enemy", new Vector3(20, 0, 0), "Enemy");
        GenerateOrbitingObjectsV2 gen = Scene.Make<GenerateOrbitingObjectsV2>("Gen", g => { g.orbitPrefab = Host.Prefab("Ball"); g.targetThrow = true; });
        // The ring's parent, "OrbitParent", is looked up by name only after the first frame has
        // run.
        Host.Frame();
        Transform parent = GameObject.Find("OrbitParent").transform;
        Transform[] balls = Children(parent);
        // The balls grow one after another: one second in, the first is at half scale and the
        // other two at zero, and by about 6.2 s all three are full size. Scales are rounded to one
        // decimal before comparison.
        Host.Run(1f);
        Assert.Equal(new[] { 0.5f, 0f, 0f }, balls.Select(b => Mathf.Round(b.localScale.x * 10f) / 10f));
        Host.Run(5.2f);
        Assert.All(balls, b => Assert.Equal(Vector3.one, b.localScale));
        // Every ball orbits between 2 and 4 units from the parent in the horizontal plane.
        Assert.All(balls, b => Assert.InRange(Flat(b.position - parent.position), 2f, 4f));
        // With targetThrow set, the ring later moves toward the enemy at x = 20, covering 5 units
        // of x in 0.5 s, which is 10 units a second.
        Host.Run(2.1f);
        float x = parent.position.x;
        Host.Run(0.5f);
        Assert.Equal(x + 5f, parent.position.x, 3);
        // The manual destroy first shrinks the balls to zero over about six seconds while the
        // parent remains, and removes the parent with its balls about two seconds after that.
        gen.ManualDestroyOrbitingObjects();
        Host.Run(6.1f);
        Assert.All(balls, b => Assert.Equal(Vector3.zero, b.localScale));
        Assert.True(parent != null);
        Host.Run(2.1f);
        Assert.True(parent == null);
        Assert.All(balls, b => Assert.True(b == null));
        // Built again 2 s later; called again while the first ball grows, the next ones stay small.
        gen.GenerateOrbitingObjects();
        Host.Run(3f);
        balls = Children(GameObject.Find("OrbitParent").transform);
        gen.GenerateOrbitingObjects();
        Host.Run(1.5f);
        Assert.Equal(Vector3.zero, balls[1].localScale);
    }

    [Fact]
    public void GenerateOrbitingObjectsV3()
    {
        GameObject enemy = Scene.Object("Enemy", new Vector3(10, 0, 0), "Enemy");
        GenerateOrbitingObjectsV3 gen = Scene.Make<GenerateOrbitingObjectsV3>("Gen", g => { g.orbitPrefab = Host.Prefab("Ball"); g.targetTrack = true; g.transform.position = Vector3.up; });
        // Track mode: the first frame finds the target, then the ring heads for it at flySpeed, at this object's height.
        Host.Run(0.04f);
        Transform parent = GameObject.Find("OrbitParent").transform;
        // After 0.04 s the parent is already 0.2 units along x toward the enemy at (10, 0, 0).
        Assert.Equal(new Vector3(0.2f, 1, 0), parent.position);
        // Moving the enemy up and away shows the ring follows the target only in x and z, ending
        // within 0.2 of (0, 1, 10).
        enemy.transform.position = new Vector3(0, 5, 10);
        Host.Run(2f);
        Assert.InRange(Vector3.Distance(new Vector3(0, 1, 10), parent.position), 0f, 0.2f);
        // Target gone: one search a second, each logging that none is found.
        Object.Destroy(enemy);
        Host.Run(2.5f);
        // The 2.5 s window holds exactly three of the once-a-second searches.
        Assert.Equal(3, Host.Logs.Count(l => l.StartsWith("Error:")));
        // Deactivating stops the search; once active again the next frame starts another.
        gen.gameObject.SetActive(false);
        gen.gameObject.SetActive(true);
        Host.Frame();
        Assert.Equal(4, Host.Logs.Count(l => l.StartsWith("Error:")));
    }

    [Fact]
    public void RegenerateStopsGrowingTheOldRing()
    {
        GenerateOrbitingObjectsV3 gen = Scene.Make<GenerateOrbitingObjectsV3>("Gen", g => g.orbitPrefab = Host.Prefab("Ball"));
        // One second in, the first ring already exists, and its balls are captured before the ring
        // is regenerated.
        Host.Run(1f);
        Transform oldParent = GameObject.Find("OrbitParent").transform;
        Transform[] old = Children(oldParent);
        // The build stops with the growing it started; the old ring only shrinks.
        gen.GenerateOrbitingObjects();
        Host.Run(1.5f);
        // The old ring's second ball never starts growing after the call, and eight seconds later
        // the old parent is gone.
        Assert.Equal(Vector3.zero, old[1].localScale);
        Host.Run(8f);
        Assert.True(oldParent == null);
        Host.Run(6.1f);
        // All of the new ring's balls reach full scale, so stopping the old ring's growth did not
        // stop the new one.
        Assert.All(Children(GameObject.Find("OrbitParent").transform), b => Assert.Equal(Vector3.one, b.localScale));
    }

    [Fact]
    public void QueueFollower()
    {
        GameObject leader = Scene.Object("Leader", new Vector3(10, 0, 0), "Leader");
        Transform a = Scene.Object("A", new Vector3(9, 0, 0)).transform;
        Transform b = Scene.Object("B", new Vector3(-3, 0, 0)).transform;
        Scene.Make<QueueFollower>("Queue", q => { Host.Set(q, "_leaderTag", "Leader"); Host.Set(q, "queueMembers", new List<Transform> { a, b }); });
        // A frame of 0.1 s runs five FixedUpdates, each moving speed * fixedDeltaTime.
        Host.Frame(0.1f);
        Host.Frame(0.1f);
        // Ten FixedUpdates moved B from -3 to -2.4, which is 0.06 a step; with 0.02 s steps that
        // is a speed of 3.
        Assert.Equal(new Vector3(-2.4f, 0, 0), b.position);
        // A, already closer than the spacing, stays; B trails A, not the leader.
        Host.Run(3f);
        Assert.Equal(new Vector3(9, 0, 0), a.position);
        // The spacing is 2: B settles at 7, two units behind A at 9, while A, already within two
        // units of the leader at 10, does not move.
        Assert.Equal(new Vector3(7, 0, 0), b.position);
        leader.SetActive(false);
        leader.transform.position = new Vector3(10, 0, 10);
        // An inactive leader is not followed, so A stays put even though the leader has moved.
        Host.Run(1f);
        Assert.Equal(new Vector3(9, 0, 0), a.position);
        leader.SetActive(true);
        Host.Run(3f);
        // After reactivation both gaps along the chain, leader to A and A to B, close to exactly
        // 2.
        Assert.Equal(2f, Vector3.Distance(a.position, leader.transform.position), 3);
        Assert.Equal(2f, Vector3.Distance(a.position, b.position), 3);
    }

    [Fact]
    public void OptimizedFollower()
    {
        GameObject player = Scene.Object("Player", new Vector3(10, 5, 0), "Player");
        OptimizedFollower follower = Scene.Make<OptimizedFollower>("Follower", f => Host.Set(f, "_tagName", "Player"));
        Host.Run(3f);
        // The follower stops about 2 units short of the player in x and stays at y = 0, although
        // the player is at y = 5.
        Assert.InRange(follower.transform.position.x, 8f, 8.1f);
        Assert.Equal(0f, follower.transform.position.y);
        player.SetActive(false);
        Host.Frame();
        // Losing the target makes the follower schedule FindTarget through Invoke; once the player
        // is active again, the retries stop and the follower moves toward the new position,
        // reaching z ≈ 5 within a second.
        Assert.True(follower.IsInvoking("FindTarget"));
        player.transform.position = new Vector3(8, 0, 10);
        player.SetActive(true);
        Host.Run(1f);
        Assert.False(follower.IsInvoking("FindTarget"));
        Assert.Equal(5f, follower.transform.position.z, 1);
    }

    [Fact]
    public void RandomMovement()
    {
        GameObject centre = Scene.Object("Centre", new Vector3(5, 0, 0));
        RandomMovement mover = Scene.Make<RandomMovement>("Mover", m => { m.centerObject = centre; m.rangeX = m.rangeY = m.rangeZ = 1f; });
        mover.transform.position = centre.transform.position;
        Host.Run(1f);
        // With every range set to 1, the mover leaves the centre at (5, 0, 0) but stays within one
        // unit of it on each axis.
        Vector3 p = mover.transform.position;
        Assert.NotEqual(centre.transform.position, p);
        Assert.All(new[] { p.x - 5, p.y, p.z }, d => Assert.InRange(d, -1f, 1f));
        Scene.Make<RandomMovement>("NoCentre");
        // Without a centerObject, an error is logged on the first frame.
        Host.Frame();
        Assert.Contains(Host.Logs, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void LocalRockingObject()
    {
        LocalRockingObject rock = Scene.Make<LocalRockingObject>("Rock", r =>
            { r.transform.localEulerAngles = new Vector3(10, 20, 0); r.rockingSpeed = 2f; r.rockingAmplitude = 30f; r.isRocking = true; });
        // z follows Sin(rockingSpeed · t) · rockingAmplitude, so after one second it is Sin(2) ·
        // 30 ≈ 27.3, while x and y keep 10 and 20.
        Host.Run(1f);
        Assert.Equal(new Vector3(10, 20, Mathf.Sin(2f) * 30f), rock.transform.localEulerAngles);
        Host.Run(1f);
        // At t = 2, Sin(4) · 30 ≈ -22.7, which localEulerAngles reports as 360 - 22.7 ≈ 337.3.
        Assert.Equal(360f + Mathf.Sin(4f) * 30f, rock.transform.localEulerAngles.z, 3);
        rock.StopRocking(); // at a negative tilt, about -22.7 degrees
        // Tilt folds the 0–360 reading into a distance from level, so a reading of 337.3 becomes
        // 22.7.
        float Tilt() { float z = rock.transform.localEulerAngles.z; return z > 180f ? 360f - z : z; }
        float stopped = Tilt();
        // Over 250 frames after stopping, the tilt never exceeds the value it stopped at and ends
        // at zero.
        for (int i = 0; i < 250; i++)
        {
            Host.Frame();
            Assert.InRange(Tilt(), 0f, stopped + 0.01f);
        }
        Assert.Equal(0f, Tilt(), 2);
        Vector3 e = rock.transform.localEulerAngles;
        // x and y are compared only after rounding, because angles read back from a rotation can
        // carry small float error.
        Assert.Equal(new[] { 10f, 20f }, new[] { e.x, e.y }.Select(v => Mathf.Round(v)));
    }

    [Fact]
    public void Roll_Wheels()
    {
        GameObject car = new GameObject("Car");
        // The car stays inactive while the wheels are added, so the component's Awake and OnEnable
        // first run once both wheels are children.
        car.SetActive(false);
        car.AddComponent<Roll_Wheels>().rotationSpeed = 250f;
        foreach (float height in new[] { 10f, 5f })
        {
            GameObject wheel = new GameObject("Wheel");
            wheel.AddComponent<MeshFilter>().mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(1, height, 1)) };
            wheel.transform.SetParent(car.transform);
        }
        car.SetActive(true);
        Host.Run(0.06f);
        // The turn is inversely proportional to wheel height: 250 · 0.06 = 15, giving 15 / 10 =
        // 1.5 degrees for the height-10 wheel and 15 / 5 = 3 for the height-5 one.
        Assert.Equal(Quaternion.Euler(1.5f, 0, 0), car.transform.GetChild(0).localRotation);
        Assert.Equal(Quaternion.Euler(3f, 0, 0), car.transform.GetChild(1).localRotation);
    }

    [Fact]
    public void ObjectMovementController()
    {
        GameObject a = Scene.Object("A", Vector3.zero), b = Scene.Object("B", Vector3.zero);
        Scene.Make<ObjectMovementController>("Controller", c => { c.selectedObjectA = a; c.selectedObjectB = b; });
        // One frame runs with A still at the origin before any movement.
        Host.Frame();
        // B's final tilt in degrees equals A's x offset, and its yaw follows the direction of A's
        // last move: 76 steps of 0.5 bring A to x = 38 and B to Euler(-38, 180, 0).
        Quaternion right = Quaternion.Euler(-38, 180, 0);
        for (int i = 0; i < 76; i++)
        {
            a.transform.position += Vector3.right * 0.5f;
            Host.Frame();
            // After the first 0.5 step, B is still about 177.6 degrees from Euler(-0.5, 180, 0),
            // so it turns toward the new rotation over several frames.
            if (i == 0) Assert.Equal(180f - 2.4f, Quaternion.Angle(b.transform.rotation, Quaternion.Euler(-0.5f, 180, 0)), 2);
        }
        Host.Run(0.1f);
        Assert.Equal(right, b.transform.rotation);
        a.transform.position += Vector3.left * 30;
        Host.Run(2f);
        // Moving left 30 to x = 8 flips both the yaw and the tilt sign, giving Euler(8, 0, 0).
        Assert.Equal(Quaternion.Euler(8, 0, 0), b.transform.rotation);
        a.transform.position += Vector3.right * 40;
        Host.Run(2f);
        // At x = 48 the tilt stops at 40 degrees.
        Assert.Equal(Quaternion.Euler(-40, 180, 0), b.transform.rotation);
    }

    [Fact]
    public void ObjectMovementControllerLocal()
    {
        Transform parent = new GameObject("Parent").transform;
        parent.rotation = Quaternion.Euler(0, 90, 0);
        GameObject a = Scene.Object("A", Vector3.zero), b = Scene.Object("B", Vector3.zero);
        a.transform.SetParent(parent, false);
        b.transform.SetParent(parent, false);
        Scene.Make<ObjectMovementControllerLocal>("Controller", c => { c.selectedObjectA = a; c.selectedObjectB = b; });
        Host.Frame();
        // Moving the parent leaves A's local position unchanged, so B's local rotation stays
        // identity.
        parent.position += Vector3.right;
        Host.Frame();
        Assert.Equal(Quaternion.identity, b.transform.localRotation);
        a.transform.localPosition += Vector3.right * 10;
        Host.Run(2f);
        // The world rule holds in local space: local x = 10 after a move right gives Euler(-10,
        // 180, 0), and x = 9 after a move left gives Euler(9, 0, 0).
        Assert.Equal(Quaternion.Euler(-10, 180, 0), b.transform.localRotation);
        a.transform.localPosition += Vector3.left;
        Host.Run(2f);
        Assert.Equal(Quaternion.Euler(9, 0, 0), b.transform.localRotation);
    }

    [Fact]
    public void BillboardMainCamera()
    {
        GameObject cam = Scene.Object("Camera", new Vector3(0, 0, -10), "MainCamera");
        cam.transform.rotation = Quaternion.Euler(0, 0, 30);
        BillboardMainCamera board = Scene.Make<BillboardMainCamera>("Board");
        Host.Frame();
        // The board copies the camera's orientation: its forward is the camera's (0, 0, 1),
        // pointing away from the camera at z = -10, and its up matches the camera's rolled up.
        Assert.Equal(Vector3.forward, board.transform.forward);
        Assert.Equal(cam.transform.up, board.transform.up);
        cam.SetActive(false);
        // With the only MainCamera-tagged object inactive, a new billboard finds no camera and
        // logs an error.
        Scene.Make<BillboardMainCamera>("Lost");
        Host.Frame();
        Assert.Contains(Host.Logs, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void DolphinMovementWithEvents()
    {
        Scene.Object("Target", new Vector3(20, 0, 0), "Target");
        List<float> apex = new List<float>();
        int bottoms = 0, completes = 0;
        DolphinMovementWithEvents dolphin = Scene.Make<DolphinMovementWithEvents>("Dolphin", d =>
        {
            d.onReachApex.AddListener(() => apex.Add(d.transform.position.y));
            d.onReachBottom.AddListener(() => bottoms++);
            d.onCompleteJump.AddListener(() => completes++);
        });
        while (bottoms < 1) Host.Frame();
        // The loop above steps single frames so time and position are read on the frame the
        // landing event fires. The first landing comes at about one second, 5 units along x toward
        // the target at x = 20.
        Assert.Equal(1f, Time.time, 1);
        Assert.Equal(new Vector3(5, 0, 0), dolphin.transform.position);
        // One apex event a jump, at the top of the arc, none at the landing.
        Assert.Equal(1f, Assert.Single(apex), 2);
        while (bottoms < 2) Host.Frame();
        Assert.Equal(new Vector3(10, 0, 0), dolphin.transform.position);
        // onCompleteJump has not fired by the second landing; by the fourth it has fired twice,
        // and four apexes have been recorded.
        Assert.Equal(0, completes);
        while (bottoms < 4) Host.Frame();
        Assert.Equal(2, completes);
        Assert.Equal(4, apex.Count);
    }

    [Fact]
    public void MonsterSplash()
    {
        int splashes = 0;
        MonsterSplash monster = Scene.Make<MonsterSplash>("Monster", m =>
            { m.splashPrefab = Host.Prefab("Splash"); m.transform.position = new Vector3(3, 1, 4); m.SplashEvent.AddListener(() => splashes++); });
        // The first frame runs with the monster above y = 0, and the move below it on the next
        // frame triggers one splash.
        Host.Frame();
        monster.transform.position = new Vector3(3, -1, 4);
        Host.Frame();
        Assert.Equal(1, splashes);
        // The splash is placed at the monster's x and z on y = 0, not at the monster's own
        // position.
        Assert.Equal(new Vector3(3, 0, 4), Assert.Single(Clones("Splash")).transform.position);
        monster.transform.position = new Vector3(3, 1, 4);
        Host.Frame();
        // Rising back above y = 0 fires nothing; a later move down through it fires again.
        Assert.Equal(1, splashes);
        Host.Run(5f);
        monster.transform.position = new Vector3(3, -1, 4);
        Host.Frame();
        Assert.Equal(2, splashes);
    }

    [Fact]
    public void PrefabSpawner()
    {
        PrefabSpawner spawner = Scene.Make<PrefabSpawner>("Spawner", s => { s.prefab = Host.Prefab("Rock"); s.spawnArea = new Vector3(4, 0, 4); });
        spawner.transform.position = new Vector3(10, 0, 0);
        spawner.transform.rotation = Quaternion.Euler(0, 30, 0);
        for (int i = 0; i < 10; i++) spawner.SpawnPrefab();
        GameObject[] rocks = Clones("Rock");
        Assert.Equal(10, rocks.Length);
        // Spawns stay within half of spawnArea on each side of the spawner, x in 10 ± 2 and z in 0
        // ± 2, and each copy takes the spawner's rotation.
        Assert.All(rocks, r => Assert.InRange(r.transform.position.x, 8f, 12f));
        Assert.All(rocks, r => Assert.InRange(r.transform.position.z, -2f, 2f));
        Assert.All(rocks, r => Assert.Equal(spawner.transform.rotation, r.transform.rotation));
    }

    [Fact]
    public void PrefabWorldRotateSpawner()
    {
        Transform parent = new GameObject("Parent").transform, player = new GameObject("Player").transform;
        player.SetParent(parent, false);
        parent.localScale = Vector3.one * 3f;
        player.localScale = Vector3.one * 2f;
        player.rotation = Quaternion.Euler(0, 90, 0);
        PrefabWorldRotateSpawner spawner = Scene.Make<PrefabWorldRotateSpawner>("Spawner", s =>
            { s.prefab = Host.Prefab("Shot"); s.player = player; s.useParentScale = s.selfDestroy = true; s.destroyAfterSeconds = 1f; });
        spawner.SpawnPrefab();
        Transform shot = Clones("Shot")[0].transform;
        // The shot appears at (1, 0, 0), the player's forward after its 90-degree yaw, with the
        // player's rotation and a scale of 6, the parent's 3 times the player's 2.
        Assert.Equal(new Vector3(1, 0, 0), shot.position);
        Assert.Equal(Quaternion.Euler(0, 90, 0), shot.rotation);
        Assert.Equal(Vector3.one * 6f, shot.localScale);
        Host.Run(1.1f);
        // With selfDestroy and one second, the shot has shrunk to zero by 1.1 s but still exists,
        // and it is gone 0.1 s later.
        Assert.Equal(Vector3.zero, shot.localScale);
        Host.Run(0.1f);
        Assert.True(shot == null);
        parent.rotation = Quaternion.Euler(0, 45, 0); // the player now faces 135 degrees
        spawner.useParentRotation = true;
        spawner.SpawnPrefab();
        // The new shot follows the player's combined world rotation; the earlier shot is
        // destroyed, so index 0 is the new one.
        Assert.Equal(Quaternion.Euler(0, 135, 0), Clones("Shot")[0].transform.rotation);
    }

    [Fact]
    public void Instansepearents()
    {
        GameObject prefab = Host.Prefab("Child");
        prefab.transform.position = new Vector3(3, 0, 0);
        GameObject parent = Scene.Object("Parent", new Vector3(1, 0, 0));
        Scene.Make<Instansepearents>("Spawner", s => { s.prefabObject = prefab; s.parentObject = parent; }).InstanseOnpearent();
        Transform child = parent.transform.GetChild(0);
        // The child keeps the prefab's world position (3, 0, 0), so its local position under the
        // parent at (1, 0, 0) is (2, 0, 0).
        Assert.Equal(new Vector3(3, 0, 0), child.position);
        Assert.Equal(new Vector3(2, 0, 0), child.localPosition);
    }

    [Fact]
    public void RandumParticleInstance()
    {
        GameObject prefab = Host.Prefab("Spark");
        prefab.SetActive(false);
        RandumParticleInstance spawner = Scene.Make<RandumParticleInstance>("Spawner", s =>
            { s.explosion = new[] { prefab }; s.transform.position = Vector3.one; s.centreOffset = new Vector2(0, 2); });
        spawner.InstanceRandumObject();
        GameObject spark = Assert.Single(Clones("Spark"));
        // The prefab is inactive, but its instance is made active.
        Assert.True(spark.activeSelf);
        // centreOffset (0, 2) is added on y: a spawner at (1, 1, 1) gives (1, 3, 1).
        Assert.Equal(new Vector3(1, 3, 1), spark.transform.position);
        spawner.RlangeX = 3;
        spawner.nInstance(5);
        float[] xs = Clones("Spark").Select(s => s.transform.position.x).ToArray();
        Assert.Equal(6, xs.Length);
        // With RlangeX at 3, the x values are whole numbers from -2 to 3, offsets of -3 to 2
        // around x = 1; the earlier spark plus five more makes six.
        Assert.All(xs, x => Assert.InRange(x, -2f, 3f));
        Assert.All(xs, x => Assert.Equal(Mathf.Round(x), x));
    }
}
