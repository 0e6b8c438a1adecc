// Stand-in for UnityEngine's MeshFilter and Mesh: a mesh holder and the mesh's bounds (Roll_Wheels).
namespace UnityEngine
{
    public partial class MeshFilter : Component
    {
        // Serialized, so a clone shares the mesh as a copied prefab does.
        [SerializeField] private Mesh m_Mesh;

        public Mesh mesh
        {
            get { return m_Mesh; }
            set { m_Mesh = value; }
        }
    }

    public partial class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }
}
