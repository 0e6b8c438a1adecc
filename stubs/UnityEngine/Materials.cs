// Stand-in for UnityEngine's material side (Material, Shader, Renderer.material, MeshRenderer, SkinnedMeshRenderer, Resources.Load): a material is a real property store; nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public partial class Shader : Object
    {
        private static readonly Dictionary<string, int> ids = new Dictionary<string, int>();

        internal Shader(string name) { this.name = name; }

        /// <summary>The same id for the same name, for the whole run.</summary>
        public static int PropertyToID(string name)
        {
            if (!ids.TryGetValue(name, out int id)) ids[name] = id = ids.Count + 1;
            return id;
        }

        internal static string IDToName(int id) => ids.FirstOrDefault(p => p.Value == id).Key ?? "#" + id;
    }

    /// <summary>Keeps the values set on it by name; colours and vectors share one store, as in Unity.</summary>
    public partial class Material : Object
    {
        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();
        private readonly HashSet<string> keywords = new HashSet<string>();

        public Shader shader;

        public Material(Shader shader)
        {
            if (shader == null) throw new ArgumentNullException(nameof(shader));
            this.shader = shader;
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (KeyValuePair<string, object> p in source.properties) properties[p.Key] = p.Value;
            keywords.UnionWith(source.keywords);
        }

        private T Get<T>(string property, T fallback) => properties.TryGetValue(property, out object v) && v is T t ? t : fallback;

        public void SetFloat(string property, float value) => properties[property] = value;
        public float GetFloat(string property) => Get(property, 0f);
        public void SetVector(string property, Vector4 value) => properties[property] = value;
        public Vector4 GetVector(string property) => Get(property, Vector4.zero);
        public void SetColor(string property, Color value) => properties[property] = (Vector4)value;
        public Color GetColor(string property) { Vector4 v = GetVector(property); return new Color(v.x, v.y, v.z, v.w); }
        public void SetTexture(string property, Texture value) => properties[property] = value;
        public void SetMatrixArray(string property, Matrix4x4[] values) => properties[property] = values.ToArray();

        public void EnableKeyword(string keyword) => keywords.Add(keyword);
        public void DisableKeyword(string keyword) => keywords.Remove(keyword);
    }

    public partial class Renderer : Component
    {
        private Material current;
        private Material instance;

        public Material sharedMaterial
        {
            get { return current; }
            set { current = value; }
        }

        /// <summary>Reading it gives this renderer its own copy of the material (made once), as in Unity.</summary>
        public Material material
        {
            get
            {
                if (current != null && !ReferenceEquals(current, instance))
                {
                    instance = new Material(current) { name = current.name + " (Instance)" };
                    current = instance;
                }
                return current;
            }
            set { current = value; }
        }
    }

    public partial class MeshRenderer : Renderer
    {
    }

    public partial class SkinnedMeshRenderer : Renderer
    {
    }

    public partial class ComputeShader : Object
    {
    }

    public partial class ComputeBuffer
    {
    }

    /// <summary>
    /// Loads from the game's Resources folders: every folder named Resources under the Game folder of the
    /// checkout the program runs from (found by walking up from the output folder). A .mat file gives a
    /// Material, a .shader file a Shader, both named after the file; absent → null.
    /// </summary>
    public static partial class Resources
    {
        private static List<string> folders;

        public static T Load<T>(string path) where T : Object
        {
            foreach (string folder in Folders())
            {
                string dir = Path.Combine(folder, Path.GetDirectoryName(path) ?? "");
                if (!Directory.Exists(dir)) continue;
                foreach (string file in Directory.GetFiles(dir, Path.GetFileName(path) + ".*"))
                {
                    string ext = Path.GetExtension(file);
                    Object asset = ext == ".shader" ? new Shader(Path.GetFileName(path))
                        : ext == ".mat" ? new Material(new Shader(Path.GetFileName(path))) { name = Path.GetFileName(path) }
                        : null;
                    if (asset is T t) return t;
                }
            }
            return null;
        }

        private static List<string> Folders()
        {
            if (folders != null) return folders;
            folders = new List<string>();
            for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
            {
                string game = Path.Combine(dir.FullName, "Game");
                if (!File.Exists(Path.Combine(game, "Game.csproj"))) continue;
                folders.AddRange(Directory.GetDirectories(game, "Resources", SearchOption.AllDirectories));
                break;
            }
            return folders;
        }
    }
}
