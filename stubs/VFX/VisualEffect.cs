// Stand-in for the Visual Effect Graph component (UnityEngine.VFX.VisualEffect): keeps the properties set on it; nothing is simulated.
using System.Collections.Generic;

namespace UnityEngine.VFX
{
    public partial class VisualEffect : Behaviour
    {
        private readonly Dictionary<string, Vector3> vectors = new Dictionary<string, Vector3>();

        public void SetVector3(string name, Vector3 value) => vectors[name] = value;
        public Vector3 GetVector3(string name) => vectors.TryGetValue(name, out Vector3 v) ? v : Vector3.zero;
    }
}
