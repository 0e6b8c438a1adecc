using UnityEngine;

namespace HighlightPlus {
    /// <summary>
    /// Serializable so that arrays of glow layers can be edited in the inspector.
    /// </summary>
    [System.Serializable]
    public struct GlowPassData {
        /// <summary>
        /// Offset (scale) for each additional glow layer. 1.01 = each layer will be 1% bigger than the one behind.
        /// </summary>
        public float offset;

        /// <summary>
        /// Layer alpha
        /// </summary>
        public float alpha;

        /// <summary>
        /// Layer color
        /// </summary>
        public Color color;
    }

}
