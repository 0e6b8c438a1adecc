namespace HighlightPlus {

    /// <summary>
    /// Serialized by index; keep the order.
    /// </summary>
    public enum SeeThroughMode {
        /// <summary>
        /// Only show see-through when this object is highlighted.
        /// </summary>
        WhenHighlighted,
        /// <summary>
        /// Will always show this Highlight Effect through any occluder objects, in the main camera only. Consumes more resources.
        /// </summary>
        AlwaysWhenOccluded,
        /// <summary>
        /// This Highlight Effect will be rendered as the standard effect only.
        /// </summary>
        Never
    }

    /// <summary>
    /// Chooses the draw order of see-through passes between materials.
    /// </summary>
    public enum SeeThroughSortingMode {
        Default,
        SortByMaterialsRenderQueue,
        SortByMaterialsRenderQueueInverted
    }

}
