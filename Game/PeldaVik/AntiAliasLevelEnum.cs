using UnityEngine;

namespace PeldaVik {
    /// <summary>
    /// Anti Alias level for Video Settings
    /// </summary>
    public enum AntiAliasLevelEnum {
        /// <summary>
        /// Stored by index, so off is 0 and x2 is 1.
        /// </summary>
        off,
        x2,
        x4,
        x8
    }
}
