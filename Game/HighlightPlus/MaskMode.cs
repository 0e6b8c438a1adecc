namespace HighlightPlus {

    /// <summary>
    /// Defines how should highlight fx be rendered if it has a mask
    /// </summary>
    public enum MaskMode {
        /// <summary>
        /// FX will be only rendered on the area limited by the mask
        /// </summary>
        Stencil, 

        /// <summary>
        /// FX is applied ignoring any mask 
        /// </summary>
        IgnoreMask,

        /// <summary>
        /// Combines group stencil with material cutout 
        /// </summary>
        StencilAndCutout
    }

}
