using UnityEngine;

namespace TemporaryEffects {
    /// <summary>
    /// Serializable so that spreads can be authored in the inspector.
    /// </summary>
    [System.Serializable]
    public struct TemporarySpread {
        /// <summary>
        /// The multiplier used when applying the effect
        /// </summary>
        public ProjectileWeaponSpreadEvents ProjectileWeaponSpreadEvents;

        /// <summary>
        /// The spread vector to apply to the weapon 
        /// </summary>
        public Vector3 Spread;

        /// <summary>
        /// The duration while the effect is applied
        /// </summary>
        public float DurationInSeconds;
    }


    /// <summary>
    /// A struct used to describe what kind of multiplier we want, how much we want to add, and for how long
    /// </summary>
    [System.Serializable]
    public struct TemporaryMultiplier {
        /// <summary>
        /// The kind of thing we want to multiply
        /// </summary>
        public Multipliers Multipliers;

        /// <summary>
        /// The multiplier to apply
        /// </summary>
        public float Multiplier;

        /// <summary>
        /// The amount of time for which to apply this multiplier
        /// </summary>
        public float DurationInSeconds;
    }
}
