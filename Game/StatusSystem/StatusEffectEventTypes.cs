namespace StatusSystem
{
    /// <summary>
    /// Stored as ints; keep the order for saved listeners.
    /// </summary>
    public enum StatusEffectEventTypes
    {
	    /// Triggered every time a status effect is applied to an object
        Apply,
	    /// Triggered every time a status effect is unapplied from an object
        Unapply,
	    /// Triggered every time a status effect effect lifetime starts (aka, every time a new effect is created for that status effect object)
        Start,
	    /// Triggered every time a status effect effect lifetime ends (aka, when effect is destroyed)
        Stop
    }
}
