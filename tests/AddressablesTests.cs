/*
 * Checks four Addressables loader components against prefabs registered per test. Each test
 * registers prefabs under string keys with Asset, builds a loader through Scene.Make, calls its
 * load methods and advances frames with Host.Frame or Host.Run. It then finds the resulting
 * "(Clone)" instances by name. Loads finish asynchronously, so every assertion on an instance
 * comes after frames have run, and the first test shows that one frame after the call is not
 * enough. Handle reads a loader's private operation handle so the tests can check when the loader
 * releases it.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.ResourceManagement.AsyncOperations;
using Xunit;

/// <summary>
/// xUnit runs classes in the same collection one after another, so tests here never touch the
/// static Host state at the same time as another "Host" class.
/// </summary>
[Collection("Host")]
public class AddressablesTests
{
    public AddressablesTests() { Host.Reset(); }

    /// <summary>
    /// Registers the prefab under key so an AssetReference with the same key resolves to it; the
    /// given position becomes the prefab's own, which the V2 and V3 tests use to see whether a
    /// loader keeps it.
    /// </summary>
    private static GameObject Asset(string key, Vector3 position = default(Vector3))
    {
        GameObject prefab = Host.Prefab(key);
        prefab.transform.position = position;
        Catalog.Add(key, prefab);
        return prefab;
    }

    /// <summary>
    /// Unity names an instantiated copy after its source with "(Clone)" appended, so searching for
    /// "Crate(Clone)" counts the loader's instances.
    /// </summary>
    private static GameObject[] Named(string name) => Object.FindObjectsOfType<GameObject>().Where(g => g.name == name).ToArray();

    private static AsyncOperationHandle<GameObject> Handle(object loader)
    {
        // The field is read by name through reflection; if the loader has no private instance
        // field "operationHandle", GetField returns null and the GetValue call throws, failing the
        // test.
        object value = loader.GetType().GetField("operationHandle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(loader);
        return (AsyncOperationHandle<GameObject>)value;
    }

    [Fact]
    public void AddressableLoader()
    {
        Asset("Crate");
        AddressableLoader loader = Scene.Make<AddressableLoader>("Loader", l =>
        {
            l.prefabReference = new AssetReference("Crate");
            l.transform.position = new Vector3(1, 2, 3);
            l.transform.rotation = Quaternion.Euler(0, 90, 0);
        });
        // The first frame after the call shows no instance and the second does, so the load
        // completes on the second frame after the request.
        loader.LoadAndInstantiatePrefab();
        Host.Frame();
        Assert.Empty(Named("Crate(Clone)"));
        Host.Frame();
        GameObject clone = Assert.Single(Named("Crate(Clone)"));
        Assert.Equal(new Vector3(1, 2, 3), clone.transform.position);
        // The yaw is compared to three decimal places because it comes back through a quaternion
        // and may not be exactly 90.
        Assert.Equal(90f, clone.transform.eulerAngles.y, 3);

        loader.LoadAndInstantiatePrefab(); // still loaded: the held load gives another instance
        Host.Run(0.04f);
        Assert.Equal(2, Named("Crate(Clone)").Length);

        loader.UnloadPrefab(clone);
        Host.Frame();
        Assert.True(clone == null);
        // One clone remains after the unload, so each of the two back-to-back calls must add an
        // instance for the count to reach three.
        loader.LoadAndInstantiatePrefab();
        loader.LoadAndInstantiatePrefab(); // while the load is under way
        Host.Run(0.04f);
        Assert.Equal(3, Named("Crate(Clone)").Length);
        Assert.DoesNotContain(Host.Logs, l => l.StartsWith("Error: "));

        // Pointing the reference at an unregistered key makes the load fail and log the error line
        // asserted below.
        loader.prefabReference = new AssetReference("Missing");
        loader.LoadAndInstantiatePrefab();
        Host.Run(0.04f);
        Assert.Contains("Error: Failed to load the prefab from Addressables.", Host.Logs);
        Asset("Missing");
        loader.LoadAndInstantiatePrefab(); // a failed load is not kept
        Host.Run(0.04f);
        Assert.Single(Named("Missing(Clone)"));
    }

    [Fact]
    public void AddressableLoaderV2()
    {
        Asset("Orb", new Vector3(0, 5, 0));
        AddressableLoaderV2 loader = Scene.Make<AddressableLoaderV2>("Loader", l =>
        {
            l.prefabReference = new AssetReference("Orb");
            l.transform.position = new Vector3(3, 0, 0);
        });
        // The prefab sits at (0, 5, 0), yet the child lands exactly on the loader's (3, 0, 0), so
        // this loader places the instance at its own position rather than adding the prefab's
        // offset.
        loader.LoadAndInstantiatePrefabAsChild();
        Host.Run(0.04f);
        GameObject first = loader.transform.GetChild(0).gameObject;
        Assert.Equal(new Vector3(3, 0, 0), first.transform.position);
        AsyncOperationHandle<GameObject> handle = Handle(loader);

        // A second call releases the previous handle at once, before any frame runs, and the
        // earlier child is destroyed once the new load finishes, leaving a single Orb instance.
        loader.LoadAndInstantiatePrefabAsChild();
        Assert.False(handle.IsValid());
        Host.Run(0.04f);
        Assert.True(first == null);
        Assert.Single(Named("Orb(Clone)"));

        loader.UnloadPrefab();
        Host.Frame();
        Assert.Empty(Named("Orb(Clone)"));
        // With nothing instantiated, a second UnloadPrefab only logs a warning.
        loader.UnloadPrefab();
        Assert.Contains("Warning: No instantiated prefab to unload.", Host.Logs);
    }

    [Fact]
    public void AddressableLoaderV3()
    {
        Asset("Lamp", new Vector3(0, 1, 0));
        GameObject parent = Scene.Object("Parent", new Vector3(5, 0, 0));
        AddressableLoaderV3 loader = Scene.Make<AddressableLoaderV3>("Loader", l => l.prefabReference = new AssetReference("Lamp"));
        // Here the prefab's (0, 1, 0) is kept relative to the parent at (5, 0, 0), giving (5, 1,
        // 0), unlike V2 above.
        loader.LoadAndInstantiatePrefabAsChild(parent.transform);
        Host.Run(0.04f);
        GameObject clone = parent.transform.GetChild(0).gameObject;
        Assert.Equal(new Vector3(5, 1, 0), clone.transform.position);

        // While the asset is held, a plain load call only logs the warning and the instance count
        // stays at one.
        loader.LoadAndInstantiatePrefab();
        Host.Run(0.04f);
        Assert.Contains("Warning: Asset is already loaded, skipping reload.", Host.Logs);
        Assert.Single(Named("Lamp(Clone)"));

        AsyncOperationHandle<GameObject> handle = Handle(loader);
        // Deactivating the loader releases its handle immediately, but the clone already in the
        // scene still exists a frame later.
        loader.gameObject.SetActive(false);
        Assert.False(handle.IsValid());
        Host.Frame();
        Assert.True(clone != null);
    }

    [Fact]
    public void AddressableLoaderAnimHumanoid()
    {
        Avatar knightAvatar = new Avatar(), mageAvatar = new Avatar();
        Asset("Knight").AddComponent<Animator>().avatar = knightAvatar;
        Asset("Mage").AddComponent<Animator>().avatar = mageAvatar;
        RuntimeAnimatorController controller = new RuntimeAnimatorController();
        GameObject player = Scene.Object("Player", new Vector3(1, 0, 0));
        player.transform.rotation = Quaternion.Euler(0, 45, 0);
        Animator main = player.AddComponent<Animator>();
        AddressableLoaderAnimHumanoid loader = Scene.Make<AddressableLoaderAnimHumanoid>("Loader", l =>
        {
            // The loader's fields are filled through Host.Set with their names; the single
            // controller in the list is expected for both index 0 and index 1 below.
            Host.Set(l, "characterReferences", new List<AssetReference> { new AssetReference("Knight"), new AssetReference("Mage") });
            Host.Set(l, "animatorControllers", new List<RuntimeAnimatorController> { controller });
            Host.Set(l, "mainAnimator", main);
            Host.Set(l, "playerTransform", player.transform);
        });

        // Loading index 0 parents the Knight instance to the player at local zero with the
        // player's world rotation, gives the main animator the controller and the Knight prefab's
        // avatar, and logs the rebind.
        loader.LoadCharacterByIndex(0);
        Host.Run(0.04f);
        GameObject knight = player.transform.GetChild(0).gameObject;
        Assert.Equal("Knight(Clone)", knight.name);
        Assert.Equal(Vector3.zero, knight.transform.localPosition);
        Assert.Equal(player.transform.rotation, knight.transform.rotation);
        Assert.Same(controller, main.runtimeAnimatorController);
        Assert.Same(knightAvatar, main.avatar);
        Assert.Contains("Log: Animator rebind completed with new character model.", Host.Logs);

        // Switching to index 1 destroys the Knight instance and swaps in the Mage avatar while the
        // controller stays the same.
        loader.LoadCharacterByIndex(1);
        Host.Run(0.04f);
        Assert.True(knight == null);
        Assert.Equal("Mage(Clone)", player.transform.GetChild(0).name);
        Assert.Same(mageAvatar, main.avatar);
        Assert.Same(controller, main.runtimeAnimatorController);
    }
}
