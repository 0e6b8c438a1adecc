/*
 * Two action kinds, an animation sequence and a break, numbered 0 and 1.
 */
namespace TextFx {
    public enum ACTION_TYPE
    {
        ANIM_SEQUENCE,
        BREAK
    }
}
