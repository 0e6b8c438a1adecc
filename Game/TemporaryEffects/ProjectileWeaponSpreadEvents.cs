namespace TemporaryEffects {
    /// <summary>
    /// The spread events a TemporarySpread applies to; no value is named by the code yet.
    /// </summary>
    public enum ProjectileWeaponSpreadEvents {
    }
}
