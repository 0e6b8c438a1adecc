namespace HighlightPlus {
    // Gaussian blur method
    public enum BlurMethod
    {
        /// <summary>
        /// Stored as ints in saved settings; append new methods.
        /// </summary>
        Gaussian, Kawase
    }
}
