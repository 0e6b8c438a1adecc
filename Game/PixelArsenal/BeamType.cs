/*
 * Three beam variants, numbered 0 to 2 in declaration order.
 */
namespace PixelArsenal
{
    public enum BeamType
    {
        Type1,
        Type2,
        Type3
    }
}
