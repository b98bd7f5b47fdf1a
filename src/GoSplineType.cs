/// <summary>
/// Path kinds: straight line, quadratic or cubic Bezier, or Catmull-Rom spline.
/// </summary>
public enum GoSplineType
{
    StraightLine,
    QuadraticBezier,
    CubicBezier,
    CatmullRom
}
