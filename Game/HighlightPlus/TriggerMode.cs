/*
 * Three trigger modes, numbered 0 to 2 in declaration order.
 */
namespace HighlightPlus {

    public enum TriggerMode {
        ColliderEventsOnlyOnThisObject, 
        RaycastOnThisObjectAndChildren,
        Volume
    }
}
