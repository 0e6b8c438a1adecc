namespace HighlightPlus {
    /// <summary>
    /// Defines the way highlights can be occluded by other models
    /// </summary>
    public enum OccluderMode
    {
        /// <summary>
        /// Occluded object will be rendered with a wireframe effect only
        /// </summary>
        BlocksSeeThrough,
        /// <summary>
        /// Will always detect the rear object under the mouse
        /// </summary>
        TriggersSeeThrough
    }
}
