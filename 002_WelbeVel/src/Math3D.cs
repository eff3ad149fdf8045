using UnityEngine;

/// <summary>
/// Vector maths beyond what Vector3 offers.
/// </summary>
public static class Math3D
{
	/// <summary>
	/// The point at t (0 to 1) on the cubic curve from y1 to y2, shaped by y0 before it and y3
	/// after it; with y0 = y1 and y2 = y3 it is the straight line from y1 to y2.
	/// </summary>
	public static Vector3 CubicInterpolate(Vector3 y0, Vector3 y1, Vector3 y2, Vector3 y3, float t)
	{
		float t2 = t * t;
		Vector3 a0 = y3 - y2 - y0 + y1;
		Vector3 a1 = y0 - y1 - a0;
		Vector3 a2 = y2 - y0;
		return a0 * t * t2 + a1 * t2 + a2 * t + y1;
	}
}
