using UnityEngine;

namespace PeldaVik {
    /// <summary>
    /// Texture Quality for Video Settings
    /// </summary>
    public enum TextureQualityEnum {
        /// <summary>
        /// Stored by index; each step halves the resolution.
        /// </summary>
        FullRes,
        HalfRes,
        QuarterRes,
        EighthRes
    }
}
