using UnityEngine;

namespace FIMSpace.Basics
{
    /// <summary>
    /// Which clock should be choosen to step the update for animation
    /// </summary>
    public enum EFUpdateClock
    {
        /// <summary>
        /// Chooses which Unity loop drives the animation step.
        /// </summary>
        Update, LateUpdate, FixedUpdate
    }
}
