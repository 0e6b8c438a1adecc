using UnityEngine;

namespace HighlightPlus {
    /// <summary>
    /// An event which is called in a Update() phase if the effect is being animated
    /// </summary>
    public delegate void OnTargetAnimatesEvent(ref Vector3 center, ref Quaternion rotation, ref Vector3 scale, float t);

    /// <summary>
    /// Event to dynamically control renderer individual effect stettings
    /// </summary>
    /// <param name="renderer">Renderer that is about to be rendered</param>
    /// <returns>Return false to skip processing this renderer</returns>
    public delegate bool OnRendererHighlightEvent(Renderer renderer);

    /// <summary>
    /// Event triggered when the mouse is over a target
    /// </summary>
    /// <param name="obj">The hovered object</param>
    /// <returns>Return false to skip highlighting this object</returns>
    public delegate bool OnObjectHighlightEvent(GameObject obj);

    /// <summary>
    /// This is the old OnObjectHighlightEvent similar event but it returns the state (true/false) when having to highlight
    /// </summary>
    /// <param name="obj"></param>
    public delegate bool OnObjectHighlightStateEvent(GameObject obj, bool state);

    /// <summary>
    /// This event is triggered when an object is going to be selected
    /// </summary>
    public delegate bool OnObjectSelectionEvent(GameObject obj);
}
