// Stand-in for MoreMountains.Tools' event bus (MMEventListener, EventRegister, MMEventManager): a triggered event reaches every listener of its type.
using System;
using System.Collections.Generic;

namespace MoreMountains.Tools
{
    public interface MMEventListener<T>
    {
        void OnMMEvent(T eventType);
    }

    public static class MMEventManager
    {
        private static readonly Dictionary<Type, List<object>> listeners = new Dictionary<Type, List<object>>();

        public static void AddListener<T>(MMEventListener<T> listener)
        {
            if (!listeners.TryGetValue(typeof(T), out List<object> list))
            {
                list = new List<object>();
                listeners[typeof(T)] = list;
            }
            if (!list.Contains(listener)) list.Add(listener);
        }

        public static void RemoveListener<T>(MMEventListener<T> listener)
        {
            if (listeners.TryGetValue(typeof(T), out List<object> list)) list.Remove(listener);
        }

        /// <summary>Delivers the event to every listener of its type, in the order they started listening.</summary>
        public static void TriggerEvent<T>(T newEvent)
        {
            if (!listeners.TryGetValue(typeof(T), out List<object> list)) return;
            foreach (MMEventListener<T> listener in list.ToArray()) listener.OnMMEvent(newEvent);
        }

        internal static void Reset()
        {
            listeners.Clear();
        }
    }

    public static class EventRegister
    {
        /// <summary>
        /// Unlike MoreMountains.Tools, where this and MMEventStopListening are extension methods
        /// called as this.MMEventStartListening&lt;T&gt;(), only the plain static call compiles
        /// against this stub.
        /// </summary>
        public static void MMEventStartListening<T>(MMEventListener<T> caller)
        {
            MMEventManager.AddListener(caller);
        }

        public static void MMEventStopListening<T>(MMEventListener<T> caller)
        {
            MMEventManager.RemoveListener(caller);
        }
    }
}
