// Stand-in for the render pipeline's volume system (UnityEngine.Rendering): Volume, VolumeProfile, VolumeComponent, the parameter kinds, and VolumeStack, which blends the scene's active volumes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine.Rendering
{
    public interface IPostProcessComponent
    {
        bool IsActive();
        bool IsTileCompatible();
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class VolumeComponentMenuAttribute : Attribute
    {
        public readonly string menu;

        public VolumeComponentMenuAttribute(string menu) { this.menu = menu; }
    }

    public partial class Volume : MonoBehaviour
    {
        public float weight = 1f;
        public VolumeProfile sharedProfile;

        private VolumeProfile instance;

        /// <summary>This volume's own copy of sharedProfile, made on first read, so play-time edits leave the asset alone.</summary>
        public VolumeProfile profile
        {
            get
            {
                if (instance == null)
                {
                    instance = ScriptableObject.CreateInstance<VolumeProfile>();
                    if (sharedProfile != null)
                    {
                        instance.name = sharedProfile.name + " (Instance)";
                        foreach (VolumeComponent c in sharedProfile.components) instance.components.Add(c.Copy());
                    }
                }
                return instance;
            }
            set { instance = value; }
        }

        /// <summary>What the stack reads: the copy once made, else the shared asset.</summary>
        internal VolumeProfile profileRef => instance ?? sharedProfile;
    }

    public partial class VolumeProfile
    {
        public List<VolumeComponent> components = new List<VolumeComponent>();

        public bool TryGet<T>(out T component) where T : VolumeComponent
        {
            // OfType also matches subclasses of T; Unity's TryGet matches the exact component type
            // only.
            component = components.OfType<T>().FirstOrDefault();
            return component != null;
        }

        /// <summary>Adds a component of type T, its parameters' overrideState set to overrides.</summary>
        public T Add<T>(bool overrides = false) where T : VolumeComponent
        {
            // Unity throws InvalidOperationException when the profile already holds a component of
            // that type; here a second one is added, and TryGet then returns the first.
            T component = ScriptableObject.CreateInstance<T>();
            foreach (VolumeParameter p in component.parameters) p.overrideState = overrides;
            components.Add(component);
            return component;
        }
    }

    public partial class VolumeComponent : ScriptableObject
    {
        public bool active = true;

        private List<VolumeParameter> parameterList;

        /// <summary>The parameter fields, in declaration order.</summary>
        internal List<VolumeParameter> parameters => parameterList ??= ParameterFields().Select(f => (VolumeParameter)f.GetValue(this)).ToList();

        /// <summary>
        /// Gathers public fields only; Unity also collects non-public parameter fields.
        /// </summary>
        private IEnumerable<FieldInfo> ParameterFields() =>
            GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => typeof(VolumeParameter).IsAssignableFrom(f.FieldType));

        internal VolumeComponent Copy()
        {
            VolumeComponent copy = (VolumeComponent)MemberwiseClone();
            foreach (FieldInfo f in ParameterFields()) f.SetValue(copy, ((VolumeParameter)f.GetValue(this)).Copy());
            copy.parameterList = null;
            return copy;
        }
    }

    public abstract class VolumeParameter
    {
        public bool overrideState;

        internal VolumeParameter Copy() => (VolumeParameter)MemberwiseClone();
        internal abstract void SetValue(VolumeParameter from);
        internal abstract void BlendTo(VolumeParameter to, float t);
    }

    public class VolumeParameter<T> : VolumeParameter
    {
        protected T m_Value;

        public VolumeParameter() { }

        public VolumeParameter(T value, bool overrideState = false)
        {
            m_Value = value;
            this.overrideState = overrideState;
        }

        public virtual T value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>Values that can't be mixed switch over as soon as the weight is above 0.</summary>
        public virtual void Interp(T from, T to, float t) { m_Value = t > 0f ? to : from; }

        internal override void SetValue(VolumeParameter from) { m_Value = ((VolumeParameter<T>)from).m_Value; }
        internal override void BlendTo(VolumeParameter to, float t) { Interp(m_Value, ((VolumeParameter<T>)to).m_Value, t); }
    }

    public class BoolParameter : VolumeParameter<bool>
    {
        public BoolParameter(bool value, bool overrideState = false) : base(value, overrideState) { }
    }

    public class IntParameter : VolumeParameter<int>
    {
        public IntParameter(int value, bool overrideState = false) : base(value, overrideState) { }

        public override void Interp(int from, int to, float t) { m_Value = (int)(from + (to - from) * t); }
    }

    public class FloatParameter : VolumeParameter<float>
    {
        public FloatParameter(float value, bool overrideState = false) : base(value, overrideState) { }

        public override void Interp(float from, float to, float t) { m_Value = from + (to - from) * t; }
    }

    public class ClampedFloatParameter : FloatParameter
    {
        public float min;
        public float max;

        public ClampedFloatParameter(float value, float min, float max, bool overrideState = false) : base(value, overrideState)
        {
            this.min = min;
            this.max = max;
        }

        public override float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp(value, min, max); }
        }
    }

    public class ColorParameter : VolumeParameter<Color>
    {
        public ColorParameter(Color value, bool overrideState = false) : base(value, overrideState) { }

        public override void Interp(Color from, Color to, float t) { m_Value = from + (to + from * -1f) * t; }
    }

    public class Vector3Parameter : VolumeParameter<Vector3>
    {
        public Vector3Parameter(Vector3 value, bool overrideState = false) : base(value, overrideState) { }

        public override void Interp(Vector3 from, Vector3 to, float t) { m_Value = from + (to - from) * t; }
    }

    public class Vector4Parameter : VolumeParameter<Vector4>
    {
        public Vector4Parameter(Vector4 value, bool overrideState = false) : base(value, overrideState) { }

        public override void Interp(Vector4 from, Vector4 to, float t) { m_Value = from + (to + from * -1f) * t; }
    }

    public class TextureParameter : VolumeParameter<Texture>
    {
        public TextureParameter(Texture value, bool overrideState = false) : base(value, overrideState) { }
    }

    /// <summary>
    /// The blended settings a camera renders with: one component of each type asked for, reset to its
    /// defaults, then overridden by every active scene Volume whose profile holds an active component of
    /// that type (each overridden parameter blended by the volume's weight, in scene order).
    /// </summary>
    public partial class VolumeStack
    {
        private readonly Dictionary<Type, VolumeComponent> components = new Dictionary<Type, VolumeComponent>();
        private readonly Dictionary<Type, VolumeComponent> defaults = new Dictionary<Type, VolumeComponent>();

        public T GetComponent<T>() where T : VolumeComponent
        {
            if (!components.TryGetValue(typeof(T), out VolumeComponent c))
            {
                components[typeof(T)] = c = ScriptableObject.CreateInstance<T>();
                defaults[typeof(T)] = ScriptableObject.CreateInstance<T>();
                Blend(c);
            }
            return (T)c;
        }

        /// <summary>Blends again from the scene's volumes as they are now (once a frame).</summary>
        public void Update()
        {
            // Unity's VolumeStack has no such method; there VolumeManager.instance.Update blends a
            // stack for a trigger transform and layer mask.
            foreach (VolumeComponent c in components.Values) Blend(c);
        }

        private void Blend(VolumeComponent state)
        {
            List<VolumeParameter> own = state.parameters, initial = defaults[state.GetType()].parameters;
            for (int i = 0; i < own.Count; i++)
            {
                own[i].SetValue(initial[i]);
                own[i].overrideState = false;
            }
            // Unlike Unity's VolumeManager, volumes come in FindObjectsOfType order with no
            // priority sort or layer mask. Every volume counts as global, so blend distance and
            // colliders play no part: a volume of weight 0.5 gives t = 0.5 wherever the camera is.
            foreach (Volume volume in Object.FindObjectsOfType<Volume>())
            {
                if (volume.weight <= 0f || volume.profileRef == null) continue;
                foreach (VolumeComponent c in volume.profileRef.components)
                {
                    if (c.GetType() != state.GetType() || !c.active) continue;
                    for (int i = 0; i < own.Count; i++)
                    {
                        if (!c.parameters[i].overrideState) continue;
                        own[i].overrideState = true;
                        own[i].BlendTo(c.parameters[i], Mathf.Clamp01(volume.weight));
                    }
                }
            }
        }
    }
}
