// Stand-in for UnityEngine.AnimationCurve and Keyframe: a Hermite curve through its keys, with the wrap modes outside them.
using System;

namespace UnityEngine
{
    public enum WrapMode { Default = 0, Once = 1, Loop = 2, PingPong = 4, ClampForever = 8 }

    [Serializable]
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;
        public float inWeight;
        public float outWeight;

        public Keyframe(float time, float value) : this(time, value, 0f, 0f) { }

        public Keyframe(float time, float value, float inTangent, float outTangent) : this(time, value, inTangent, outTangent, 1f / 3f, 1f / 3f) { }

        /// <summary>The weights are kept; as in Unity, they only bend the curve in weighted mode, which is not used here.</summary>
        public Keyframe(float time, float value, float inTangent, float outTangent, float inWeight, float outWeight)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
            this.inWeight = inWeight;
            this.outWeight = outWeight;
        }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        public Keyframe[] keys;
        public WrapMode preWrapMode = WrapMode.ClampForever;
        public WrapMode postWrapMode = WrapMode.ClampForever;

        public AnimationCurve() : this(new Keyframe[0]) { }
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }

        public float Evaluate(float time)
        {
            if (keys.Length == 0) return 0f;
            float start = keys[0].time, end = keys[keys.Length - 1].time, span = end - start;
            WrapMode wrap = time < start ? preWrapMode : time > end ? postWrapMode : WrapMode.Once;
            if (span > 0f && wrap == WrapMode.Loop) time = start + Mathf.Repeat(time - start, span);
            else if (span > 0f && wrap == WrapMode.PingPong) time = start + Mathf.PingPong(time - start, span);
            if (time <= start) return keys[0].value;
            if (time >= end) return keys[keys.Length - 1].value;

            int i = 1;
            while (keys[i].time < time) i++;
            Keyframe a = keys[i - 1], b = keys[i];
            float dt = b.time - a.time, s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
            // An infinite tangent makes this infinite or NaN here. Unity holds the left key's
            // value instead, as a stepped key.
            return (2f * s3 - 3f * s2 + 1f) * a.value + (s3 - 2f * s2 + s) * dt * a.outTangent
                + (-2f * s3 + 3f * s2) * b.value + (s3 - s2) * dt * b.inTangent;
        }
    }
}
