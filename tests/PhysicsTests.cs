/*
 * Checks the motion of the missile, ball, puck, axe, bomb and teleporter components by stepping
 * Host frames and comparing rigidbody velocities, positions, parents and event counts with values
 * worked out from speeds and timings. The constructor calls Host.Reset before each test.
 * Missile<T> builds either missile variant aimed at an Enemy-tagged target, with gravity off and a
 * 10 units/s start along +Z, so any turn comes from guidance. Host.Collide drives collision
 * handling directly, with a chosen contact normal.
 */
using StandIn;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class PhysicsTests
{
    public PhysicsTests() { Host.Reset(); }

    /// <summary>
    /// Zeroing y makes angles and distances compare in the XZ plane only.
    /// </summary>
    private static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

    private static T Missile<T>(GameObject target) where T : SmartMissile3D
    {
        // The target gets its collider before the missile is built.
        target.AddComponent<SphereCollider>();
        return Scene.Make<T>("Missile", m =>
        {
            // Host.Set writes private fields by name. The tag goes to m_targetTag on
            // SmartMissile2_5D and to pi otherwise, and the guidance intensity 5 goes to
            // m_guidanceIntensity.
            Host.Set(m, typeof(T) == typeof(SmartMissile2_5D) ? "m_targetTag" : "pi", "Enemy");
            Host.Set(m, "m_guidanceIntensity", 5f);
            Rigidbody rb = m.GetComponent<Rigidbody>();
            rb.useGravity = false;
            rb.linearVelocity = new Vector3(0, 0, 10);
        });
    }

    [Fact]
    public void SmartMissile3D()
    {
        GameObject target = Scene.Object("Target", new Vector3(5, 5, 15), "Enemy");
        SmartMissile3D missile = Missile<SmartMissile3D>(target);
        Rigidbody rb = missile.GetComponent<Rigidbody>();

        // After 0.3 s the velocity must point within 1 degree of the target and keep speed 10 to
        // three places, and the missile must face along it.
        Host.Run(0.3f);
        Vector3 toTarget = target.transform.position - missile.transform.position;
        Assert.True(Vector3.Angle(rb.linearVelocity, toTarget) < 1f);
        Assert.Equal(10f, rb.linearVelocity.magnitude, 3);
        Assert.Equal(rb.linearVelocity.normalized, missile.transform.forward);
    }

    [Fact]
    public void SmartMissile2_5D()
    {
        // The target is 3 above the plane, yet the 2.5D missile must turn only in XZ, so the angle
        // is measured against the flattened direction and y stays 0.
        GameObject target = Scene.Object("Target", new Vector3(5, 3, 15), "Enemy");
        SmartMissile2_5D missile = Missile<SmartMissile2_5D>(target);
        Rigidbody rb = missile.GetComponent<Rigidbody>();

        Host.Run(0.3f);
        Assert.True(Vector3.Angle(rb.linearVelocity, Flat(target.transform.position - missile.transform.position)) < 1f);
        Assert.Equal(10f, rb.linearVelocity.magnitude, 3);
        Assert.Equal(0f, rb.linearVelocity.y);
        Assert.Equal(0f, missile.transform.position.y);
    }

    [Fact]
    public void IronBallController()
    {
        // The kinematic body on the Player-tagged object is what the ball's SpringJoint must
        // connect to after the first frame.
        GameObject player = Scene.Object("Player", Vector3.zero, "Player");
        Rigidbody playerBody = player.AddComponent<Rigidbody>();
        playerBody.isKinematic = true;
        int high = 0, low = 0;
        IronBallController ball = Scene.Make<IronBallController>("Ball", b =>
        {
            // The ball starts 12 units out along X, and gravity is off so only the joint moves it.
            b.transform.position = new Vector3(12, 0, 0);
            b.GetComponent<Rigidbody>().useGravity = false;
            b.OnHighSpeedEvent.AddListener(() => high++);
            b.OnLowSpeedEvent.AddListener(() => low++);
        });
        Rigidbody rb = ball.GetComponent<Rigidbody>();

        Host.Frame();
        Assert.Same(playerBody, ball.GetComponent<SpringJoint>().connectedBody);
        // After 1.1 s the ball must be at rest exactly at (0, 0, -2), an offset of 2 on -Z from
        // the player at the origin.
        Host.Run(1.1f);
        Assert.Equal(new Vector3(0, 0, -2), ball.transform.position);

        // One frame at speed 6 and then one at zero fires each speed event exactly once, and the
        // ball has meanwhile moved out along X.
        rb.linearVelocity = new Vector3(6, 0, 0);
        Host.Frame();
        rb.linearVelocity = Vector3.zero;
        Host.Frame();
        Assert.Equal((1, 1), (high, low));
        Assert.True(ball.transform.position.x > 0.1f);

        // Another 2.1 s brings it back to the same rest point.
        Host.Run(2.1f);
        Assert.Equal(new Vector3(0, 0, -2), ball.transform.position);
    }

    [Fact]
    public void AirHockeyMovementV2()
    {
        GameObject wall = Scene.Object("Wall", new Vector3(10, 0, 0), "Wall");
        wall.AddComponent<BoxCollider>();
        int a = 0, b = 0;
        AirHockeyMovementV2 puck = Scene.Make<AirHockeyMovementV2>("Puck", p =>
        {
            p.gameObject.AddComponent<SphereCollider>();
            p.targetTags.Add("Wall");
            p.UnityEventA.AddListener(() => a++);
            p.UnityEventB.AddListener(() => b++);
        });
        Rigidbody rb = puck.GetComponent<Rigidbody>();

        // The first frame turns gravity off, freezes Y and launches the puck at speed 5.
        Host.Frame();
        Assert.False(rb.useGravity);
        Assert.Equal(RigidbodyConstraints.FreezePositionY, rb.constraints);
        Assert.Equal(5f, rb.linearVelocity.magnitude, 3);
        Vector3 start = rb.linearVelocity;
        // Over 2 s the heading turns by about 40 degrees, an average of 20 degrees per second,
        // while y stays 0.
        Host.Run(2f);
        Assert.Equal(40f, Vector3.Angle(start, rb.linearVelocity), 1);
        Assert.Equal(0f, puck.transform.position.y);
        Host.Run(1f);
        Vector3 at = puck.transform.position;
        Host.Frame(); // mid-interval, where the curve is strongest
        // The lower bound, 0.1, equals speed 5 over one 0.02 s frame.
        Assert.InRange(Vector3.Distance(at, puck.transform.position), 0.1f, 0.25f);

        Vector3 before = rb.linearVelocity;
        // A hit with normal (-1, 0, 0) reflects the velocity: the x component flips sign and z is
        // kept.
        Host.Collide(puck.gameObject, wall, new Vector3(-1, 0, 0));
        Assert.Equal(new Vector3(-before.x, 0, before.z), rb.linearVelocity);
        Host.Collide(puck.gameObject, wall, new Vector3(-1, 0, 0));
        // UnityEventA fires on every hit. UnityEventB has not fired after two hits and fires first
        // on the third.
        Assert.Equal((2, 0), (a, b));
        Host.Collide(puck.gameObject, wall, new Vector3(-1, 0, 0));
        Assert.Equal((3, 1), (a, b));
    }

    [Fact]
    public void HomingAxeMissile()
    {
        GameObject ground = Scene.Object("Ground", new Vector3(0, -0.5f, 0));
        ground.layer = 8;
        ground.AddComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        GameObject player = Scene.Object("Player", new Vector3(30, 0, 60), "Player");
        int ignites = 0;
        HomingAxeMissile axe = Scene.Make<HomingAxeMissile>("Axe", m =>
        {
            m.transform.position = new Vector3(0, 5, 0);
            m.gameObject.AddComponent<Rigidbody>();
            // 1 << 8 is the mask bit for layer 8, the ground's layer.
            m.groundLayer = 1 << 8;
            m.homingSpeed = 3f;
            m.onIgnite.AddListener(() => ignites++);
        });

        // Falling freely from y 5 for 0.8 s covers about 0.5 × 9.81 × 0.64 ≈ 3.1, so the axe is
        // below 3 and has not yet ignited. By 1.5 s it has ignited once and rests between 0 and 1.
        Host.Run(0.8f);
        Assert.Equal(0, ignites);
        Assert.True(axe.transform.position.y < 3f);
        Host.Run(0.7f);
        Assert.Equal(1, ignites);
        float y = axe.transform.position.y;
        Assert.InRange(y, 0f, 1f);

        Vector3 at = axe.transform.position;
        // The loop waits at most 150 frames for the axe to start sliding. The first step must be
        // homingSpeed 3 × 0.02 = 0.06.
        for (int i = 0; i < 150 && axe.transform.position == at; i++) Host.Frame();
        Assert.Equal(3f * 0.02f, Flat(axe.transform.position - at).magnitude, 2); // the first slide step, at homingSpeed
        Host.Run(0.5f);
        float d1 = Flat(player.transform.position - axe.transform.position).magnitude;
        Host.Run(0.5f);
        float d2 = Flat(player.transform.position - axe.transform.position).magnitude;
        Host.Run(0.5f);
        float d3 = Flat(player.transform.position - axe.transform.position).magnitude;
        // The gaps, sampled every 0.5 s, shrink by more each time, so the slide speeds up toward
        // the player while the height stays fixed and the axe faces the player in XZ.
        Assert.True(d1 - d2 > 0f && d2 - d3 > d1 - d2);
        Assert.Equal(y, axe.transform.position.y, 4);
        Assert.Equal(Flat(player.transform.position - axe.transform.position).normalized, axe.transform.forward);
        Assert.Equal(1, ignites);
    }

    [Fact]
    public void BombThrow()
    {
        GameObject prefab = Host.Prefab("Bomb");
        // Gravity is off on the prefab, so a released bomb keeps its launch velocity.
        prefab.AddComponent<Rigidbody>().useGravity = false;
        Scene.Object("Target", new Vector3(10, 0, 0), "Target");
        int explosions = 0;
        BombThrow thrower = Scene.Make<BombThrow>("Thrower", t =>
        {
            t.bombPrefab = prefab;
            t.onExplode.AddListener(() => explosions++);
        });
        Host.Frame();

        // The new bomb is parented under the thrower. It stays held at the origin through 1.9 s
        // and by 2.1 s is released with velocity (10, 0, 0).
        thrower.StartThrowing();
        GameObject bomb = thrower.transform.GetChild(0).gameObject;
        Host.Run(1.9f);
        Assert.Same(thrower.transform, bomb.transform.parent);
        Assert.Equal(Vector3.zero, bomb.transform.position);

        Host.Run(0.2f);
        Assert.Null(bomb.transform.parent);
        Assert.Equal(new Vector3(10, 0, 0), bomb.GetComponent<Rigidbody>().linearVelocity);
        Assert.True(bomb.transform.position.x > 0.5f);

        // Unity's == null is true for a destroyed object, so this checks that the bomb was removed
        // after exploding.
        Host.Run(3f);
        Assert.Equal(1, explosions);
        Assert.True(bomb == null);

        thrower.StartThrowing(); // a second throw while the first bomb is held: each bomb goes its own way
        Host.Run(1f);
        // With throws at 0 s and 1 s, at 2.1 s the first bomb is released and the second is still
        // held. Each bomb is gone between 4.1 s and 5.1 s after its own throw, which makes three
        // explosions in all.
        thrower.StartThrowing();
        GameObject first = thrower.transform.GetChild(0).gameObject, second = thrower.transform.GetChild(1).gameObject;
        Host.Run(1.1f);
        Assert.Null(first.transform.parent);
        Assert.Same(thrower.transform, second.transform.parent);
        Host.Run(3f);
        Assert.True(first == null && second != null);
        Host.Run(1f);
        Assert.Equal(3, explosions);
        Assert.True(second == null);
    }

    [Fact]
    public void Teleporter()
    {
        GameObject destination = Scene.Object("Destination", new Vector3(0, 10, 0));
        Teleporter pad = Scene.Make<Teleporter>("Pad", t =>
        {
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.targetPosition = destination.transform;
        });
        GameObject player = Scene.Object("Player", new Vector3(1, 0, 0), "Player");
        GameObject crate = Scene.Object("Crate", new Vector3(2, 0, 0));
        foreach (GameObject go in new[] { player, crate })
        {
            go.AddComponent<SphereCollider>();
            go.AddComponent<Rigidbody>().isKinematic = true;
        }

        // Only the Player-tagged object is moved to the destination, and the untagged crate keeps
        // its place.
        Host.Collide(player, pad.gameObject, Vector3.left);
        Host.Collide(crate, pad.gameObject, Vector3.left);
        Assert.Equal(new Vector3(0, 10, 0), player.transform.position);
        Assert.Equal(new Vector3(2, 0, 0), crate.transform.position);
    }
}
