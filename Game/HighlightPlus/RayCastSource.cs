namespace HighlightPlus {

    /// <summary>
    /// Defines the raycast method used by Highlight Plus
    /// </summary>
    public enum RayCastSource
    {
        /// <summary>
        /// Raycast using the mouse position as source -Camera.ScreenPointToRay-
        /// </summary>
        MousePosition,
        /// <summary>
        /// Raycast using this camera position as source and mouse position to determine the direction (aimed direction)
        /// </summary>
        CameraDirection
    }
}
