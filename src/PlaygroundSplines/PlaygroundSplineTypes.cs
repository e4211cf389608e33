/*
 * Options for pairing Bezier control points and for what a spline point is built from.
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
