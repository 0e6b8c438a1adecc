namespace HighlightPlus {

    /// <summary>
    /// Specifies way normals are computed for the outline effect.
    /// </summary>
    public enum NormalsOption {
        /// <summary>
        /// Assumes the geometry is smooth. If a normal is found, the outline is drawn at that angle; otherwise, outline normal is computed.
        /// </summary>
        Smooth,
        /// <summary>
        /// Assumes a hard surface. The outline is always computed at the half of the angle between the two faces.
        /// </summary>
        PreserveOriginal,
        /// <summary>
        /// Assumes the geometry has overlapping parts. The outline is always computed at the half of the angle of mesh center to current normal vertex position.
        /// Ideal for lowpoly, overlapping models.
        /// </summary>
        Reorient 
    }
}
