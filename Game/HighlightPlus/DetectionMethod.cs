namespace HighlightPlus {

    /// <summary>
    /// Specifies how the detection (mouse over / click) is made
    /// </summary>
    public enum DetectionMethod {
        /// <summary>
        /// Uses the stenil buffer to detect meshes & skinned meshes (requires adding the Stencil component to the objects to be detected)
        /// </summary>
        Stencil, 
        /// <summary>
        /// Uses raycast to detect collider / terrains
        /// </summary>
        RayCast
    }
}
