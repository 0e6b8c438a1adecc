namespace HighlightPlus {
    // Texture UV space to be used for all effects (Surface / External)
    public enum TextureUVSpace {
        /// <summary>
        /// Serialized by index; keep the order.
        /// </summary>
        Triplanar, ObjectSpace, ScreenSpace
    }
}
