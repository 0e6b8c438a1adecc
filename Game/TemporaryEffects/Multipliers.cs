namespace TemporaryEffects {
    /// <summary>
    /// The kinds of thing a TemporaryMultiplier can multiply; no value is named by the code yet.
    /// </summary>
    public enum Multipliers {
    }
}
