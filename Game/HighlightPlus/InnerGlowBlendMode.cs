namespace HighlightPlus {
    // How the inner glow is blended into the final color
    public enum InnerGlowBlendMode {
        Additive,
        AlphaBlending
    }
}
