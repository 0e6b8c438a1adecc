// Does Unity's part for a small scene: a pool with a prefab, a spawner that takes from it as a button
// press would, and a rotating object; runs it for a few seconds and prints what they did.
using System;
using StandIn;
using UnityEngine;

static class Program
{
    static void Main()
    {
        Host.Reset();

        GameObject pools = new GameObject("Pools");
        pools.SetActive(false);
        PoolManagerv2024 pool = pools.AddComponent<PoolManagerv2024>();
        pool.pools.Add(new PoolManagerv2024.Pool { tag = "Bullet", prefab = Host.Prefab("Bullet"), size = 2, returnToPoolDelay = 1f });
        pools.SetActive(true);

        GameObject gun = new GameObject("Gun");
        gun.SetActive(false);
        gun.transform.position = new Vector3(0, 1, 0);
        ObjectSpawnerv2024v2Inspector spawner = gun.AddComponent<ObjectSpawnerv2024v2Inspector>();
        spawner.objectTag = "Bullet";
        spawner.spawnOffset = new Vector3(0, 0, 1);
        spawner.SpawnEvent.AddListener(() => Console.WriteLine($"  t={Time.time:F2}s spawned a bullet"));
        gun.AddComponent<YAxisRotation>().rotationSpeed = 90f;
        gun.SetActive(true);

        Console.WriteLine("Running the scene for 3 seconds; the button is pressed every 0.5 s.");
        for (int frame = 0; frame < 150; frame++)
        {
            if (frame > 0 && frame % 25 == 0)
            {
                spawner.SpawnObject();
            }
            Host.Frame();
        }

        int active = GameObject.FindGameObjectsWithTag("Untagged").Length - 2;
        Console.WriteLine($"Gun turned to {gun.transform.eulerAngles.y:F1} degrees about Y.");
        Console.WriteLine($"Bullets still out: {active}; the pool reused the rest after 1 s each.");
    }
}
