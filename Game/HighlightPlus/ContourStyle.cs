namespace HighlightPlus {
    // Specific behaviour of the Contour Pass
    public enum ContourStyle
    {
        /// <summary>
        /// Serialized by index; keep the order.
        /// </summary>
        AroundVisibleParts, AroundObjectShape
    }
}
