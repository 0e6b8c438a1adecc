/*
 * Declares five enums for shape, polygon preset, fill and gradient options. Each counts from zero,
 * so Custom is 0 and Dodecagon is 10.
 */
namespace Shapes2D {
    public enum ShapeType { Ellipse, Polygon, Rectangle, Triangle, Path }
    public enum PolygonPreset { Custom, Triangle, Diamond, Pentagon, Hexagon, Heptagon, Octagon, Nonagon, Decagon, Hendecagon, Dodecagon, Star, Arrow }
    public enum FillType { None, MatchOutlineColor, SolidColor, Gradient, Grid, CheckerBoard, Stripes, Texture }
    public enum GradientType { Linear, Cylindrical, Radial }
    public enum GradientAxis { Horizontal, Vertical }
}
