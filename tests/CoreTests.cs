/*
 * Tests a tag-based object pool, its pooled objects and a spawner that draws from it, plus small
 * components for activation, rotation, hit points and floor phases. The Pool helper registers a
 * "Bullet" prefab with the pool and runs one frame before returning it. Pooled objects turn
 * inactive after the pool's delay, and later requests reuse inactive objects before instantiating
 * new copies. The remaining tests call one public method or run a frame, then check the resulting
 * state or log line.
 */
using System.Collections.Generic;
using System.Linq;
using DungeonArchitect;
using StandIn;
using UnityEngine;
using Xunit;

[Collection("Host")]
public class CoreTests
{
    public CoreTests() { Host.Reset(); }

    /// <summary>
    /// Builds a pool with a single "Bullet" entry, the given return delay and a size of two unless
    /// told otherwise.
    /// </summary>
    private static PoolManagerv2024 Pool(float delay, int size = 2)
    {
        GameObject prefab = Host.Prefab("Bullet");
        PoolManagerv2024 pool = Scene.Make<PoolManagerv2024>("Pool", p => p.pools.Add(
            new PoolManagerv2024.Pool { tag = "Bullet", prefab = prefab, size = size, returnToPoolDelay = delay }));
        Host.Frame();
        return pool;
    }

    [Fact]
    public void PoolManagerv2024()
    {
        // The two requests return different objects, each active and placed at the requested
        // position and rotation.
        PoolManagerv2024 pool = Pool(0.5f);
        GameObject a = pool.GetObjectFromPool("Bullet", new Vector3(1, 2, 3), Quaternion.Euler(0, 90, 0));
        GameObject b = pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity);
        Assert.NotSame(a, b);
        Assert.True(a.activeSelf);
        Assert.Equal(new Vector3(1, 2, 3), a.transform.position);
        Assert.Equal(90f, a.transform.eulerAngles.y, 3);

        // 0.52 s is just past the 0.5 s delay, so both objects have gone inactive.
        Host.Run(0.52f);
        Assert.False(a.activeSelf);
        Assert.False(b.activeSelf);

        GameObject c = pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity);
        GameObject d = pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity);
        GameObject e = pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity);
        // c and d are a and b, in that order, and with both taken the third request instantiates a
        // new Bullet.
        Assert.Equal(new[] { a, b }, new[] { c, d });
        Assert.DoesNotContain(e, new[] { a, b });
        Assert.Equal("Bullet(Clone)", e.name);
        Host.Run(0.2f);
        // c's first timer would disable it 0.5 s after its spawn, yet 0.6 s later (0.2 + 0.4) it
        // is still active, so respawning drops the earlier timer.
        c.SetActive(false); // back early, then spawned again: its first timer is gone
        Assert.Same(c, pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity));
        Host.Run(0.4f);
        Assert.True(c.activeSelf);

        // An unknown tag returns null and logs the warning.
        Assert.Null(pool.GetObjectFromPool("Missing", Vector3.zero, Quaternion.identity));
        Assert.Contains("Warning: Pool with tag Missing doesn't exist.", Host.Logs);
    }

    [Fact]
    public void PoolObjectv2024()
    {
        // The 10 s delay keeps the timer out of the way; turning the object off by hand is enough
        // for the single-slot pool to hand it out again, active.
        PoolManagerv2024 pool = Pool(10f, 1);
        GameObject a = pool.GetObjectFromPool("Bullet", Vector3.zero, Quaternion.identity);
        a.SetActive(false);
        Assert.Same(a, pool.GetObjectFromPool("Bullet", Vector3.one, Quaternion.identity));
        Assert.True(a.activeSelf);
    }

    [Fact]
    public void ObjectSpawnerv2024v2Inspector()
    {
        Pool(0.5f);
        int spawned = 0;
        ObjectSpawnerv2024v2Inspector spawner = Scene.Make<ObjectSpawnerv2024v2Inspector>("Spawner", s =>
        {
            s.transform.position = new Vector3(1, 0, 0);
            s.objectTag = "Bullet";
            s.spawnOffset = new Vector3(0, 1, 0);
            s.spawnEulerAngles = new Vector3(0, 90, 0);
            s.spawnScale = Vector3.one * 2f;
            s.SpawnEvent.AddListener(() => spawned++);
        });

        // The bullet lands at the spawner's (1, 0, 0) plus spawnOffset (0, 1, 0), with yaw 90 and
        // scale 2, and SpawnEvent fires once.
        spawner.SpawnObject();
        // FindObjectOfType skips inactive objects by default, so it returns the bullet just
        // spawned.
        GameObject bullet = Object.FindObjectOfType<PoolObjectv2024>().gameObject;
        Assert.Equal(new Vector3(1, 1, 0), bullet.transform.position);
        Assert.Equal(90f, bullet.transform.eulerAngles.y, 3);
        Assert.Equal(Vector3.one * 2f, bullet.transform.localScale);
        Assert.Equal(1, spawned);

        Host.Run(0.52f);
        Assert.False(bullet.activeSelf);

        Transform parent = new GameObject("Parent").transform;
        parent.rotation = Quaternion.Euler(0, 45, 0);
        spawner.transform.SetParent(parent, false);
        // Under a parent yawed 45 degrees, the spawn adds the parent's rotation to
        // spawnEulerAngles: 45 + 90 = 135.
        spawner.SpawnObjectWithParentRotation();
        Assert.Equal(135f, Object.FindObjectOfType<PoolObjectv2024>().transform.eulerAngles.y, 3);
        Assert.Equal(2, spawned);

        spawner.objectTag = "None";
        // A tag the pool lacks gives no spawn event and logs a warning naming the tag.
        spawner.SpawnObjectWithParentRotation();
        Assert.Equal(2, spawned);
        Assert.Contains("Warning: Failed to spawn object from pool with tag: None", Host.Logs);
    }

    [Fact]
    public void DebugText3D()
    {
        DebugText3D text = Scene.Make<DebugText3D>("Debug", d => d.items = new DebugTextItem[2]);
        // The two-slot array assigned during Make is still in place afterwards.
        Assert.Equal(2, text.items.Length);
    }

    [Fact]
    public void ActivateRandomObjects()
    {
        List<GameObject> objects = Enumerable.Range(0, 5).Select(i => new GameObject("o" + i)).ToList();
        objects[2].SetActive(false);
        objects[3].SetActive(false);
        objects[4].SetActive(false);
        ActivateRandomObjects activator = Scene.Make<ActivateRandomObjects>("Activator", a =>
        {
            a.objects = objects;
            a.numberOfObjectsToActivate = 2;
        });

        // Two of the three inactive objects are switched on, raising the active count from two to
        // four, so already active objects are not picked.
        activator.ActivateRandomObjectsFromList();
        Assert.Equal(4, objects.Count(o => o.activeSelf));

        activator.numberOfObjectsToActivate = 5;
        // Asking for five when only one object is inactive just activates that one, and every
        // object ends up active.
        activator.ActivateRandomObjectsFromList();
        Assert.All(objects, o => Assert.True(o.activeSelf));
    }

    [Fact]
    public void DeactivateObjects()
    {
        GameObject listed = new GameObject("listed");
        GameObject parent = new GameObject("parent");
        GameObject child = new GameObject("child");
        GameObject grandchild = new GameObject("grandchild");
        child.transform.SetParent(parent.transform);
        grandchild.transform.SetParent(child.transform);
        DeactivateObjects deactivator = Scene.Make<DeactivateObjects>("Deactivator", d =>
        {
            d.objectsToDeactivate = new List<GameObject> { null, listed };
            d.parentObjectsToDeactivateChildren = new List<GameObject> { null, parent };
        });

        // Null entries in both lists are skipped without error.
        deactivator.DeactivateAllObjects();
        deactivator.DeactivateAllChildren();

        Assert.False(listed.activeSelf);
        Assert.True(parent.activeSelf);
        Assert.False(child.activeSelf);
        Assert.True(grandchild.activeSelf);
        // Only direct children of each listed parent are switched off; the grandchild keeps its
        // own active flag but is inactive in the hierarchy through its parent.
        Assert.False(grandchild.activeInHierarchy);
    }

    [Fact]
    public void YAxisRotation()
    {
        YAxisRotation spinner = Scene.Make<YAxisRotation>("Spinner");
        Host.Run(1f);
        // The default spin is 50 degrees a second about y.
        Assert.Equal(50f, spinner.transform.eulerAngles.y, 1);
    }

    [Fact]
    public void KeepWorldRotationZero()
    {
        GameObject parent = new GameObject("parent");
        parent.transform.rotation = Quaternion.Euler(30, 45, 10);
        KeepWorldRotationZero keeper = Scene.Make<KeepWorldRotationZero>("Keeper", k => k.transform.SetParent(parent.transform, false));
        Host.Frame();
        Assert.Equal(Quaternion.identity, keeper.transform.rotation);
        // After a frame, the local rotation cancels the parent's, leaving the world rotation at
        // identity.
        Assert.Equal(Quaternion.Inverse(parent.transform.rotation), keeper.transform.localRotation);
    }

    [Fact]
    public void MaintainSpecifiedYAngle()
    {
        GameObject target = new GameObject("target");
        target.transform.rotation = Quaternion.Euler(10, 50, 20);
        MaintainSpecifiedYAngle keeper = Scene.Make<MaintainSpecifiedYAngle>("Keeper", k =>
        {
            k.targetObject = target.transform;
            k.specifiedYAngle = 90f;
        });
        Host.Frame();
        // The target's x and z angles are kept while y is replaced by specifiedYAngle, so
        // Euler(10, 50, 20) becomes Euler(0, 90, 0) * Euler(10, 0, 20).
        Assert.Equal(Quaternion.Euler(0, 90, 0) * Quaternion.Euler(10, 0, 20), keeper.transform.rotation);

        keeper.targetObject = null;
        Host.Frame();
        // With no target, an error is logged on the next frame.
        Assert.Contains(Host.Logs, l => l.StartsWith("Error:"));
    }

    [Fact]
    public void HPManagerRatio()
    {
        HPManagerRatio hp = Scene.Make<HPManagerRatio>("HP", h => h.currentHP = 50);
        // ChangeMaxHP returns the new current HP, 101 here, and sets maxHP to the requested value.
        Assert.Equal(101, hp.ChangeMaxHP(200));
        Assert.Equal(200, hp.maxHP);

        hp.maxHP = 0;
        // When the previous maxHP is zero, current HP is set to the new maximum, 80.
        Assert.Equal(80, hp.ChangeMaxHP(80));
        Assert.Equal(80, hp.currentHP);
    }

    [Fact]
    public void FloorPhaseCalculator()
    {
        FloorPhaseCalculator calc = Scene.Make<FloorPhaseCalculator>("Floors", f =>
        {
            f.CurrentFloor = 5;
            f.MaxFloor = 10;
            f.NumPhases = 3;
        });
        Host.Frame();
        // Floor 5 of 10 split into three phases logs phase 2 on the first frame.
        Assert.Contains("Log: Phase: 2", Host.Logs);
        // The expected phases match rounding floor × phases / maxFloor up: 10·3/10 = 3, 5·3/10 =
        // 1.5 → 2, and 1·3/10 = 0.3 → 1.
        Assert.Equal(3, calc.GetFloorPhase(10, 10, 3));
        Assert.Equal(1, calc.GetFloorPhase(1, 10, 3));
        // Floor 0 is out of range: the result is -1 and an error is logged.
        Assert.Equal(-1, calc.GetFloorPhase(0, 10, 3));
        Assert.Contains("Error: Invalid input values.", Host.Logs);
    }
}
