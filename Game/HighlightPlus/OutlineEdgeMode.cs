namespace HighlightPlus {

    /// <summary>
    /// Serialized by index; keep the order.
    /// </summary>
    public enum OutlineEdgeMode {
        /// <summary>
        /// Only outline vertices located in the exterior of the object
        /// </summary>
        Exterior,
        /// <summary>
        /// Outline vertices shared by all smoothing groups
        /// </summary>
        Any
    }
}
