using UnityEngine;

namespace PeldaVik {
    /// <summary>
    /// Anisotropic level for Video Settings
    /// </summary>
    public enum AnisotropicLevelEnum {
        /// <summary>
        /// Stored by index, so x2 is 0, not 2.
        /// </summary>
        x2,
        x4,
        x8,
        x16
    }
}
