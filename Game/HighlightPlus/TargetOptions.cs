namespace HighlightPlus {

    /// <summary>
    /// Serialized by index, so reordering changes what saved effects target.
    /// </summary>
    public enum TargetOptions {
        /// <summary>
        /// Renders the object and its children
        /// </summary>
        Children, 
        /// <summary>
        /// Only renders this object
        /// </summary>
        OnlyThisObject, 
        /// <summary>
        /// Renders only new created children objects under this root object (child submeshes)
        /// </summary>
        RootToChildren,
        /// <summary>
        /// Only renders objects in a given layer
        /// </summary>
        LayerInScene,
        /// <summary>
        /// Only renders objects in a given layer under this gameobject
        /// </summary>
        LayerInChildren,
        /// <summary>
        /// Doesn't select any of the above. Highlight Plus will be completely driven by the user via scripting.
        /// </summary>
        Scripting
    }
}
