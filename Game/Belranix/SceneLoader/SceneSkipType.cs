using UnityEngine;

namespace Belranix.SceneLoader {
    public enum SceneSkipType {
        /// <summary>
        /// None means the loader never skips on its own.
        /// </summary>
        None,
        /// <summary>
        /// Skip on button pressed
        /// </summary>
        Button,
        /// <summary>
        /// Skip instant without waiting for delay time
        /// </summary>
        Instant,
        /// <summary>
        /// Complete the progress and skip after the delay
        /// </summary>
        InstantComplete,
        /// <summary>
        /// Skip it with any keys
        /// </summary>
        AnyKey
    }
}
