// Stand-in for Addressables' UnityEngine.AddressableAssets (AssetReference, Addressables) and the content catalogue it loads from (StandIn.Catalog).
// An AssetReference names a key that a test or the example registers with Catalog.Add, as building the catalogue does; a key with no
// asset of the asked type gives a Failed handle. An AssetReference loads once: LoadAssetAsync while its handle is valid logs an error and
// returns an invalid handle, until ReleaseAsset (or Addressables.Release of that handle) releases it. ReleaseInstance releases and
// destroys only an instance that InstantiateAsync made, and returns false for any other object, destroying nothing; releasing an
// InstantiateAsync handle destroys its instance.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using StandIn;
using UnityEngine.ResourceManagement.AsyncOperations;
using Object = UnityEngine.Object;

namespace UnityEngine.AddressableAssets
{
    [Serializable]
    public class AssetReference
    {
        [SerializeField] private string assetKey = "";
        private Operation operation;

        public AssetReference() { }

        public AssetReference(string key) { assetKey = key; }

        public AsyncOperationHandle<TObject> LoadAssetAsync<TObject>()
        {
            if (operation != null && operation.valid)
            {
                Debug.LogError("Attempting to load AssetReference that has already been loaded.");
                return default(AsyncOperationHandle<TObject>);
            }
            string key = assetKey;
            operation = Catalog.Start(() =>
            {
                Object asset = Catalog.Find(key);
                return asset is TObject ? asset : null;
            });
            return new AsyncOperationHandle<TObject>(operation);
        }

        public bool IsValid() => operation != null && operation.valid;

        public AsyncOperationHandle OperationHandle => new AsyncOperationHandle(operation);

        public void ReleaseAsset()
        {
            if (operation == null || !operation.valid)
            {
                Debug.LogWarning("Cannot release a null or unloaded asset.");
                return;
            }
            operation.Release();
            operation = null;
        }

        public AsyncOperationHandle<GameObject> InstantiateAsync(Vector3 position, Quaternion rotation, Transform parent = null)
        {
            string key = assetKey;
            return new AsyncOperationHandle<GameObject>(Catalog.Start(() =>
                Catalog.Find(key) is GameObject asset ? Object.Instantiate(asset, position, rotation, parent) : null, true));
        }
    }

    public static class Addressables
    {
        public static void Release<TObject>(AsyncOperationHandle<TObject> handle) => handle.op?.Release();

        public static bool ReleaseInstance(GameObject instance)
        {
            if (instance == null || !Catalog.made.TryGetValue(instance, out Operation op)) return false;
            op.Release();
            return true;
        }
    }
}

namespace StandIn
{
    /// <summary>The host's content catalogue: the assets AssetReferences load, by key; completes the handles on a later frame.</summary>
    public static class Catalog
    {
        private static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        private static readonly List<Operation> pending = new List<Operation>();
        internal static readonly Dictionary<GameObject, Operation> made = new Dictionary<GameObject, Operation>(ReferenceEqualityComparer.Instance);

        static Catalog() { Host.Tick += CompleteDue; }

        /// <summary>Registers an asset (a prefab from Host.Prefab...) under a key.</summary>
        public static void Add(string key, Object asset) { assets[key] = asset; }

        internal static Object Find(string key) => assets.TryGetValue(key, out Object asset) && asset != null ? asset : null;

        internal static void Reset()
        {
            assets.Clear();
            pending.Clear();
            made.Clear();
        }

        internal static Operation Start(Func<Object> make, bool instantiates = false)
        {
            Operation op = new Operation { make = make, instantiates = instantiates, frame = Host.frameCount };
            pending.Add(op);
            return op;
        }

        private static void CompleteDue()
        {
            foreach (Operation op in pending.Where(o => o.frame < Host.frameCount).ToList())
            {
                pending.Remove(op);
                if (op.valid) op.Complete();
            }
        }
    }
}
