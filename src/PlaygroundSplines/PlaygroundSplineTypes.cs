/*
 * Bezier control point modes and the two spline point kinds.
 */
namespace PlaygroundSplines
{
    public enum BezierControlPointMode
    {
        Aligned,
        Mirrored,
        Free
    }

    public enum SplineMode
    {
        Vector3,
        Transform
    }
}
