using UnityEngine;

namespace PeldaVik {
    /// <summary>
    /// VSYNC values for Video Settings
    /// </summary>
    public enum VSyncEnum {
        /// <summary>
        /// Stored by index; keep the order.
        /// </summary>
        off,
        full,
        half
    }
}
