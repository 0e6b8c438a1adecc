// Stand-in for UnityEngine.AnimationCurve and Keyframe: a curve evaluated over its keys (flat tangents, clamped at the ends).
using System;

namespace UnityEngine
{
    [Serializable]
    public partial struct Keyframe
    {
        public float time;
        public float value;

        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    [Serializable]
    public partial class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve = new Keyframe[0];

        public AnimationCurve() { }
        public AnimationCurve(params Keyframe[] keys) { m_Curve = keys; }

        /// <summary>0 with no keys; between two keys a Hermite step with the flat tangents of Keyframe(time, value).</summary>
        public float Evaluate(float time)
        {
            if (m_Curve.Length == 0) return 0f;
            if (time <= m_Curve[0].time) return m_Curve[0].value;
            for (int i = 1; i < m_Curve.Length; i++)
            {
                Keyframe a = m_Curve[i - 1], b = m_Curve[i];
                if (time <= b.time) return Mathf.SmoothStep(a.value, b.value, (time - a.time) / (b.time - a.time));
            }
            return m_Curve[m_Curve.Length - 1].value;
        }
    }
}
