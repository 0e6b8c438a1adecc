namespace HighlightPlus {
    // The way the transparency of glow elements is done (pattern or screen dithering)
    public enum GlowDitheringStyle {
        /// <summary>
        /// Serialized by index; keep the order.
        /// </summary>
        Pattern,
        Noise
    }
}
