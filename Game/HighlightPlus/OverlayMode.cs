/*
 * Two overlay modes with the explicit values 0 and 10.
 */
namespace HighlightPlus {

    public enum OverlayMode {
        WhenHighlighted = 0,
        Always = 10,
    }

}
