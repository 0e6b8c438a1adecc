namespace HighlightPlus {
    // How the glow layers are blended
    public enum GlowBlendMode {
        /// <summary>
        /// Serialized by index; keep the order.
        /// </summary>
        Additive,
        AlphaBlending
    }
}
