namespace HighlightPlus {

    // Quality factor for outline / glow
    public enum QualityLevel {
        /// <summary>
        /// Medium is last, so it keeps the value saved before it was added; don't sort.
        /// </summary>
        Fastest,
        High,
        Highest,
        Medium
    }
}
