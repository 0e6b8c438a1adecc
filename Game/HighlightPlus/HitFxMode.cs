namespace HighlightPlus {

    /// <summary>
    /// Defines the way the hit spot highlight is overlayed over the object
    /// </summary>
    public enum HitFxMode
    {
        /// <summary>
        /// Overlay operation is done over the entire object
        /// </summary>
        Overlay, 
        /// <summary>
        /// Hit point effect will be overlayed as an inner glow
        /// </summary>
        InnerGlow,
        /// <summary>
        /// Overlay operation is done locally in the hit spot only
        /// </summary>
        LocalHit,
    }

}
