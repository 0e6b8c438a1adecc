// Stand-in for Addressables' UnityEngine.ResourceManagement.AsyncOperations: the handle of a load or instantiation and its status.
// A handle completes on a later frame than the one it was asked in (StandIn.Catalog does it in the host's tick), never inside the call;
// a Completed handler added after completion runs at once; adding one to an invalid (default) handle throws. Release makes the handle
// invalid (IsValid false) for every copy of it.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public enum AsyncOperationStatus
    {
        None,
        Succeeded,
        Failed
    }

    /// <summary>A load or instantiation under way; the handles of it are views of one operation.</summary>
    internal class Operation
    {
        internal AsyncOperationStatus status;
        internal Object result;
        internal bool valid = true;
        internal int frame;
        internal Func<Object> make;
        internal bool instantiates;
        internal GameObject instance;
        private readonly List<(Delegate key, Action call)> completed = new List<(Delegate, Action)>();

        internal void Listen(Delegate key, Action call)
        {
            if (status != AsyncOperationStatus.None) call();
            else completed.Add((key, call));
        }

        internal void Unlisten(Delegate key) { completed.RemoveAll(c => c.key == key); }

        internal void Complete()
        {
            result = make();
            status = result != null ? AsyncOperationStatus.Succeeded : AsyncOperationStatus.Failed;
            if (instantiates && result is GameObject go)
            {
                instance = go;
                Catalog.made[go] = this;
            }
            foreach (var c in completed.ToArray()) c.call();
            completed.Clear();
        }

        /// <summary>The handle goes invalid; an instantiation's instance is destroyed with it.</summary>
        internal void Release()
        {
            if (!valid) return;
            valid = false;
            if (ReferenceEquals(instance, null)) return;
            Catalog.made.Remove(instance);
            Object.Destroy(instance);
        }
    }

    public struct AsyncOperationHandle
    {
        internal readonly Operation op;

        internal AsyncOperationHandle(Operation op) { this.op = op; }

        public AsyncOperationHandle<TObject> Convert<TObject>() => new AsyncOperationHandle<TObject>(op);
    }

    public struct AsyncOperationHandle<TObject>
    {
        internal readonly Operation op;

        internal AsyncOperationHandle(Operation op) { this.op = op; }

        public event Action<AsyncOperationHandle<TObject>> Completed
        {
            add
            {
                if (op == null) throw new Exception("Attempting to use an invalid operation handle");
                AsyncOperationHandle<TObject> self = this;
                op.Listen(value, () => value(self));
            }
            remove { op.Unlisten(value); }
        }

        public AsyncOperationStatus Status => op == null ? AsyncOperationStatus.None : op.status;
        public TObject Result => op != null && op.result is TObject r ? r : default(TObject);
        public bool IsValid() => op != null && op.valid;
    }
}
