namespace HighlightPlus {
    // The way colors are evaluated for any effect (Fill / Outline)
    public enum ColorStyle
    {
        /// <summary>
        /// Use the specified color directly
        /// </summary>
        SingleColor,
        /// <summary>
        /// Gradient evaluation
        /// </summary>
        Gradient
    }
}
