using UnityEngine;

namespace Belranix.SceneLoader {
    /// <summary>
    /// Stored as ints; keep the order.
    /// </summary>
    public enum LoadingType {

        /// <summary>
        /// Real async operation, uses Unity Async [Recommended]
        /// </summary>
        Async,
        /// <summary>
        /// Fake load progress, uses a Coroutine
        /// </summary>
        Fake

    }
}
