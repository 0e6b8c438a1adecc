namespace PeldaVik {
    /// <summary>
    /// Whether or not settings are interactable
    /// </summary>
    public enum SettingsUsedState {
        /// <summary>
        /// Settings that use this value can be adjusted
        /// </summary>
        used,
        /// <summary>
        /// Settings that use this value cannot be adjusted
        /// </summary>
        notUsed }
}
