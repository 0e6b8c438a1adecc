// Stand-in for UnityEngine's core services (Time, Debug, Application, coroutine yields, inspector attributes, Camera, Gizmos, bare asset types): only the members the project calls.
using System;
using System.Collections;
using StandIn;

namespace UnityEngine
{
    public static partial class Time
    {
        public static float timeScale = 1f;
        public static float fixedDeltaTime = 0.02f;

        // Inside FixedUpdate deltaTime is fixedDeltaTime, as in Unity.
        public static float deltaTime => Host.InFixedUpdate ? fixedDeltaTime : Host.deltaTime;
        public static float unscaledDeltaTime => Host.unscaledDeltaTime;
        public static float time => (float)Host.time;
        public static int frameCount => Host.frameCount;
    }

    public static partial class Debug
    {
        public static void Log(object message) => Write("Log", message);
        public static void LogWarning(object message) => Write("Warning", message);
        public static void LogError(object message) => Write("Error", message);

        private static void Write(string level, object message)
        {
            string line = level + ": " + message;
            Host.Logs.Add(line);
            Console.WriteLine(line);
        }
    }

    public static partial class Application
    {
        public static string persistentDataPath = "";
        public static bool isPlaying = true;
    }

    public partial class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal object wait;
        internal int frame;
        internal double until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }
    }

    public partial class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator, IWait
    {
        public abstract bool keepWaiting { get; }

        bool IWait.KeepWaiting => keepWaiting;
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime;

        /// <summary>
        /// keepWaiting below is always true, so polling it alone never ends the wait. Unity's own
        /// turns false once waitTime unscaled seconds have passed.
        /// </summary>
        public WaitForSecondsRealtime(float time) { waitTime = time; }

        // The host times it on unscaled time.
        public override bool keepWaiting => true;
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        private readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }

        public override bool keepWaiting => predicate();
    }

    // ---- inspector attributes: no run-time behaviour ----

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public abstract class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class HeaderAttribute : PropertyAttribute
    {
        public readonly string header;

        public HeaderAttribute(string header) { this.header = header; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class TooltipAttribute : PropertyAttribute
    {
        public readonly string tooltip;

        public TooltipAttribute(string tooltip) { this.tooltip = tooltip; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class RangeAttribute : PropertyAttribute
    {
        public readonly float min;
        public readonly float max;

        public RangeAttribute(float min, float max) { this.min = min; this.max = max; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0;
        public Type m_Type1;

        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
        public int order { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    // ---- scene types ----

    public partial class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
                {
                    Camera c = go.GetComponent<Camera>();
                    if (c != null && c.enabled) return c;
                }
                return null;
            }
        }
    }

    /// <summary>Nothing is drawn here; colour is kept.</summary>
    public static partial class Gizmos
    {
        public static Color color = Color.white;

        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public partial class Renderer : Component
    {
    }

    public partial class Texture : Object
    {
    }

    public partial class Texture2D : Texture
    {
    }
}

namespace UnityEngine.Serialization
{
    // An empty namespace is not emitted, so it holds this one type for `using UnityEngine.Serialization;` to bind.
    [System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : System.Attribute
    {
        public FormerlySerializedAsAttribute(string oldName) { }
    }
}

namespace UnityEngine.Rendering
{
    public partial class VolumeProfile : ScriptableObject
    {
    }
}

/// <summary>Marks a string field as a tag chooser in the inspector; no run-time behaviour.</summary>
public class TagAttribute : UnityEngine.PropertyAttribute
{
}
