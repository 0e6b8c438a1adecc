/*
 * Pairs a renderer with its submesh count.
 */
using UnityEngine;

namespace HighlightPlus {
    public struct MeshData {
        public Renderer renderer;
        public int subMeshCount;
    }

}
