namespace HighlightPlus
{
    /// <summary>
    /// Determines how outline/glow will be rendered when occluded by other models
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Serialized by index; keep the order.
        /// </summary>
        Normal,        
        AlwaysOnTop,
        OnlyWhenOccluded,               
    }
}
